/*
 * Blinks ShowObject by toggling it every ShowSpeed seconds while this component is enabled.
 */
using UnityEngine;
using System.Collections;
using Com.Selreria.Game.Support;

public class ShopBottomLight : MonoBehaviour {
    public bool FirstState;
    public float ShowSpeed;
    public GameObject ShowObject;


    private bool isShow;
	void OnEnable () {
        // The toggle runs before the first SetActive, so the first visible state is the opposite
        // of FirstState.
        isShow = FirstState;
        StartCoroutine("ObjectSet");
	}

    void OnDisable()
    {
        StopCoroutine("ObjectSet");
    }

    IEnumerator ObjectSet () {
        while(true) {
            isShow = !isShow;
            ShowObject.SetActive(isShow);
            yield return new WaitForSeconds(ShowSpeed);
        }
	}
}
