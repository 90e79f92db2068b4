/*
 * Spawns copies of a prefab under ParentTrans at random intervals. Four independent coroutine
 * timers run at the same time, each with its own random wait range. Each timer calls ShowAction,
 * which places a new instance at a randomly chosen entry of Pos, scaled by scale.
 */
using Com.Selreria.Game.Support;
using System.Collections;
using UnityEngine;

public class FireflyControl : MonoBehaviour
{
    public GameObject prefab;
    public Transform ParentTrans;
    private int index;
    public Vector2[] Pos;
    public float scale;
    void OnEnable()
    {
        StartCoroutine("ControlFirefly1");
        StartCoroutine("ControlFirefly2");
        StartCoroutine("ControlFirefly3");
        StartCoroutine("ControlFirefly4");
    }

    IEnumerator ControlFirefly1()
    {
        while(true)
        {
            yield return new WaitForSeconds(Random.Range(1f, 3f));
            ShowAction();
        }
    }
    IEnumerator ControlFirefly2()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(2f, 5f));
            ShowAction();
        }
    }
    IEnumerator ControlFirefly3()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(2f, 6f));
            ShowAction();
        }
    }
    IEnumerator ControlFirefly4()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(1f, 4f));
            ShowAction();
        }
    }

    void ShowAction()
    {
        // The integer Random.Range excludes its upper bound, so index falls in 0..Pos.Length−1.
        // Pos must therefore contain at least one entry for the lookup below to succeed.
        index = Random.Range(0, Pos.Length);
        GameObject GO = Instantiate(prefab);
        // The instance is parented before its scale and anchoredPosition are set, so those values
        // apply in the parent's local space.
        GO.transform.SetParent(ParentTrans);
        GO.transform.localScale = Vector3.one * scale;
        SelreriaChain.rectTransform(GO).anchoredPosition = Pos[index];
    }
}
