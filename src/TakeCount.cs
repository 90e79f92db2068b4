/*
 * Holds parallel arrays of count, view and cover UI elements; InitTakeCount resets only the count
 * texts to "0", leaving the others unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;

public class TakeCount : MonoBehaviour
{
    public Text[] CountText;
    public GameObject[] ViewObject;

    public Text[] ViewText;
    public GameObject[] CoverObject;
    public Text[] CoverText;

    public void InitTakeCount()
    {
        for (int i = 0; i < CountText.Length; i++)
        {
            CountText[i].text = "0";
        }
    }
}
