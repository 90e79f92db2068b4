/*
 * Blinks ColonObject on and off every Helper.waitSecond while active, restarting the blink on each
 * enable.
 */
using UnityEngine;
using System.Collections;
using Com.Selreria.Game.Support;

public class ColonPrefab : MonoBehaviour {

	public GameObject ColonObject;

	void OnEnable()
	{
		// Stopping first keeps repeated enables from running two blink loops.
		StopCoroutine("ColonEffect");
		StartCoroutine("ColonEffect");
	}

	IEnumerator ColonEffect () {
		while(this.gameObject.activeSelf)
		{
			ColonObject.SetActive(false);
			yield return Helper.waitSecond;
			ColonObject.SetActive(true);
			yield return Helper.waitSecond;
		}
	}
}
