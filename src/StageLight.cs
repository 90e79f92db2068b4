/*
 * Sweeps one or two spotlight images back and forth between two Euler rotations, dimming to Alpha
 * on the outward swing and brightening to full on the return. Each light runs its own coroutine,
 * and the right light is optional.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StageLight : MonoBehaviour
{
    public Image Light_L;
    public Image Light_R;

    public Vector3 Light_L_From_Pos = new Vector3(0, 0, 0);
    public Vector3 Light_R_From_Pos = new Vector3(0, 0, -4);

    public Vector3 Light_L_To_Pos = new Vector3(0, 0, 38);
    public Vector3 Light_R_To_Pos = new Vector3(0, 0, -30);

    public float Light_L_Speed = 4f;
    public float Light_R_Speed = 3.0f;

    public float Light_L_WaitTime = 1f;
    public float Light_R_WaitTime = 1f;

    public float Alpha = 0.5f;
    void OnEnable()
    {
        // The world rotation is set directly, matching the world-space DORotate tweens used in the
        // loops.
        Light_L.rectTransform.rotation = Quaternion.Euler(Light_L_From_Pos);
        StartCoroutine("Light_L_Animation");

        // Light_R may be left unassigned; then only the left light animates.
        if (Light_R != null)
        {
            Light_R.rectTransform.rotation = Quaternion.Euler(Light_R_From_Pos);
            StartCoroutine("Light_R_Animation");
        }
    }

    void DisEnable()
    {
        StopCoroutine("Light_L_Animation");
        if (Light_R != null)
            StopCoroutine("Light_R_Animation");
    }

    IEnumerator Light_L_Animation()
    {
        while(true)
        {
            // The rotation and the fade share one duration, so the dimmest point coincides with
            // the far end of the swing.
            Light_L.rectTransform.DORotate(Light_L_To_Pos, Light_L_Speed);
            Light_L.DOFade(Alpha, Light_L_Speed);
            yield return new WaitForSeconds(Light_L_Speed);
            Light_L.rectTransform.DORotate(Light_L_From_Pos, Light_L_Speed);
            Light_L.DOFade(1f, Light_L_Speed);
            yield return new WaitForSeconds(Light_L_Speed);
            // With the defaults, the left cycle is 2·4 + 1 = 9 s and the right cycle is 2·3 + 1 =
            // 7 s. The two lights drift out of phase and line up again every 63 s.
            yield return new WaitForSeconds(Light_L_WaitTime);
        }
    }
    IEnumerator Light_R_Animation()
    {
        while (true)
        {
            Light_R.rectTransform.DORotate(Light_R_To_Pos, Light_R_Speed);
            Light_R.DOFade(Alpha, Light_R_Speed);
            yield return new WaitForSeconds(Light_R_Speed);
            Light_R.rectTransform.DORotate(Light_R_From_Pos, Light_R_Speed);
            Light_R.DOFade(1f, Light_R_Speed);
            yield return new WaitForSeconds(Light_R_Speed);
            yield return new WaitForSeconds(Light_R_WaitTime);
        }
    }
}
