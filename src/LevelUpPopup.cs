/*
 * Plays a level-up banner each time the object is enabled. OnEnable collapses the background and
 * ribbon to zero width, lowers the text image, plays a sound and starts LevelUpAnimation, which
 * widens them again, starts an endless light spin, refreshes the level display, shows the vitamin
 * recovery and then deactivates the object about 2.3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LevelUpPopup : MonoBehaviour
{
    public LevelPrefab UserLevelPrefab;

    public GameObject LevelRibon;
    public GameObject LevelBG;
    public GameObject LevelUpTextImage;
    public GameObject LevelRecoveryVitamin;
    public GameObject LevelLightBG;

    private void OnEnable()
    {
        // Reset on every enable so the later tweens always grow from zero width to 768 and 91.
        Com.Selreria.Game.Support.SelreriaChain.rectTransform(LevelBG).sizeDelta = new Vector2(0, 167);
        Com.Selreria.Game.Support.SelreriaChain.rectTransform(LevelRibon).sizeDelta = new Vector2(0, 91);
        Com.Selreria.Game.Support.SelreriaChain.rectTransform(LevelUpTextImage).anchoredPosition = new Vector2(0, -100);
        MasterAgent.Instance.audioAgent.PlayAudio("levelUp", 1);
        StartCoroutine("LevelUpAnimation");
    }

    private void DisEnable()
    {
        StopCoroutine("LevelUpAnimation");
    }

    private IEnumerator LevelUpAnimation()
    {
        Com.Selreria.Game.Support.SelreriaChain.rectTransform(LevelBG).DOSizeDelta(new Vector2(768, 167), 0.1f);
        Com.Selreria.Game.Support.SelreriaChain.rectTransform(LevelRibon).DOSizeDelta(new Vector2(470, 91), 0.05f);
        yield return new WaitForSeconds(0.3f);
        Com.Selreria.Game.Support.SelreriaChain.rectTransform(LevelUpTextImage).DOAnchorPosY(-5, 0.3f);
        LevelLightBG.SetActive(true);
        // One full turn every 5 seconds with linear easing; SetLoops(-1) repeats it without end.
        Com.Selreria.Game.Support.SelreriaChain.rectTransform(LevelLightBG).DORotate(new Vector3(0, 0, 360), 5,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        UserLevelPrefab.SetLevel(true, true);
        LevelRecoveryVitamin.SetActive(true);
        yield return new WaitForSeconds(2f);
        // Deactivating lets a later SetActive(true) replay the whole sequence from OnEnable.
        gameObject.SetActive(false);
    }
}
