/*
 * Recycles a fixed pool of smog images into a continuous stream of puffs. Each object in turn gets
 * the sprite, opaque white, a random uniform scale and a random position. It then grows toward
 * SmogMaxSize over SmogLifeTime and fades out after a random delay, and InActiveSmog hides it once
 * SmogLifeTime has passed. A new puff starts every SmogDuration seconds, so with 5 objects and 0.5
 * seconds each object is reused every 2.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class SmogEffect : MonoBehaviour
{
    public GameObject[] SmogList;
    public Sprite SmogSprite;

    public float SmogStartMinSize;
    public float SmogStartMaxSize;

    public float SmogMinPosX;
    public float SmogMaxPosX;

    public float SmogMinPosY;
    public float SmogMaxPosY;

    public Vector3 SmogMaxSize;

    public float SmogFadeMinDelay;
    public float SmogFadeMaxDelay;

    public float SmogLifeTime;
    public float SmogDuration;

    private void OnEnable()
    {
        StartCoroutine("SmogAnimation");
    }
    private void OnDisable()
    {
    }
    IEnumerator SmogAnimation()
    {
        // All puffs start hidden so none shows a stale state before its turn.
        for (int i = 0; i < SmogList.Length; i++)
        {
            SmogList[i].SetActive(false);
        }
        while (true)
        {
            for (int i = 0; i < SmogList.Length; i++)
            {
                SmogList[i].GetComponent<Image>().sprite = SmogSprite;
                // Restores full opacity because the previous fade left the image transparent.
                SmogList[i].GetComponent<Image>().color = new Color(1F, 1F, 1F, 1F);
                float randomSize = Random.Range(SmogStartMinSize, SmogStartMaxSize);
                SmogList[i].localScale(new Vector2(randomSize, randomSize));
                SmogList[i].localPosition(Random.Range(SmogMinPosX, SmogMaxPosX), Random.Range(SmogMinPosY, SmogMaxPosY), 0F);
                SmogList[i].SetActive(true);
                (SmogList[i].rectTransform() as Transform).DOScale(SmogMaxSize, SmogLifeTime);
                (SmogList[i].GetComponent<Image>().DOFade(0F, SmogLifeTime) as Tweener)
                    .SetDelay(Random.Range(SmogFadeMinDelay, SmogFadeMaxDelay));
                // Hiding runs in its own coroutine so the spawn loop doesn't wait for a puff's
                // lifetime.
                StartCoroutine(InActiveSmog(i));
                yield return new WaitForSeconds(SmogDuration);
            }
        }
    }

    IEnumerator InActiveSmog(int i)
    {
        // The fade begins after its random delay, so a puff can be hidden here before it is fully
        // transparent.
        yield return new WaitForSeconds(SmogLifeTime);
        SmogList[i].SetActive(false);
    }
}
