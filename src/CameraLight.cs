/*
 * Makes a set of UI images flash like a camera shutter. Start turns them on and begins a loop that
 * picks a random burst length, toggles every image that many times, then blanks them all and
 * pauses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraLight : MonoBehaviour
{
	public Image[] LightList;
	public int[] ShutterCount;
	public float ShutterSpeed;
	public float WaitTime;

	void Start()
	{
		for(int i =0; i < LightList.Length; i++)
		{
            LightList[i].enabled = true;
		}

		StartCoroutine("Animation");
	}

	void OnDisable()
	{
		StopCoroutine("Animation");
	}

	IEnumerator Animation()
	{
		while(true)
		{
            int idx = Random.Range(0, ShutterCount.Length);
			// With a count of 3 and images starting on, they go off, on, off, and then the loop
			// below forces them all off.
			for(int i = 0; i < ShutterCount[idx]; i++)
			{
                for (int j = 0; j < LightList.Length; j++)
				{
                    LightList[j].enabled = !LightList[j].enabled;
				}

				yield return new WaitForSeconds(ShutterSpeed);
			}

            for (int j = 0; j < LightList.Length; j++)
            {
                LightList[j].enabled = false;
            }

			yield return new WaitForSeconds(WaitTime);
		}
	}
}
