/*
 * Scrolls queued server notices across a banner one at a time and destroys the banner once the
 * queue is empty. Each notice is dequeued from MasterAgent's ServerNoticeQueue, placed at x 601
 * and moved left until it has fully left the banner.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Com.Selreria.Game.Support;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class NoticePrefab : MonoBehaviour
{
    public RectTransform NoticeRect;
    public RectTransform NoticeTextRect;
    public Text NoticeText;

    void OnEnable()
    {
        // The Login scene plays and dequeues nothing. Notices are only dequeued in the Lobby
        // scene, so in any other scene the banner stays still.
        if (SceneManager.GetActiveScene().name.Equals("Login"))
        {
            return;
        }
        else if (SceneManager.GetActiveScene().name.Equals("Lobby"))
        {
            NoticeRect.DOAnchorPosY(-180, 0f);
        }

        MasterAgent.Instance.PlaySound("serverNotice");
        NoticeInit();
    }

    void NoticeInit()
    {
        NoticeTextRect.DOAnchorPosX(601f, 0f);
        if (MasterAgent.Instance.ServerNoticeQueue.Count > 0)
        {
            if (SceneManager.GetActiveScene().name.Equals("Lobby"))
            {
                NoticeText.text = MasterAgent.Instance.ServerNoticeQueue.Dequeue().description;
                NoticeTextRect.sizeDelta = new Vector2(NoticeText.preferredWidth + 10f, 63f);
                StartCoroutine("NoticeMove");
            }
        }
    }

    IEnumerator NoticeMove()
    {
        // Runs until the text's right edge has passed x 0. At 150 units per second, a 400-wide
        // text starting at x 601 takes about 6.7 seconds.
        while (NoticeTextRect.anchoredPosition.x > NoticeText.preferredWidth * -1f)
        {
            NoticeTextRect.anchoredPosition = new Vector2(NoticeTextRect.anchoredPosition.x - Time.deltaTime * 150, NoticeTextRect.anchoredPosition.y);
            yield return 0;
        }

        if (MasterAgent.Instance.ServerNoticeQueue.Count > 0)
        {
            NoticeInit();
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
