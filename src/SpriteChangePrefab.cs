/*
 * Flip-book animation that cycles an Image through Sprites, changing frame every 0.2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpriteChangePrefab : MonoBehaviour
{
    public Image ChangeImage;

    public Sprite[] Sprites;

    private int index;

    void OnEnable()
    {
        index = 0;
        // Sprites must have at least one entry, since frame 0 is shown immediately.
        ChangeImage.sprite = Sprites[0];
        StartCoroutine("SpriteChange");
    }

    IEnumerator SpriteChange()
    {
        while(true)
        {
            index++;
            // The index wraps, so 4 sprites play as 0, 1, 2, 3, 0, and so on.
            if(Sprites.Length <= index)
            {
                index = 0;
            }
            ChangeImage.sprite = Sprites[index];
            yield return new WaitForSeconds(0.2f);
        }
    }
}
