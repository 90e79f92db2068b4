/*
 * Makes a fish image leap along a ballistic arc every 3–6 seconds. MoveFish picks random start and
 * end points, then derives launch velocities so the arc peaks at y = 10 and lands at the end
 * height. It then steps simulated time in three phases, each with its own speed multiplier. The
 * trajectory state lives in instance fields rather than locals.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FishMove : MonoBehaviour
{
    public Image FishImage;
    public RectTransform FishRect;

    public float duration = 0.29f;
    public int virato = 30;
    public float randomless = 120f;
    public Vector3 MoveVec = new Vector3(20f, 0, 70f);

    public float startTime;
    public float endTime;
    public float endTime1;

    void Awake()
    {
        // Gravity is read from the 2D physics settings and used in canvas units.
        fG = -Physics2D.gravity.y;          // 중력 가속도
    }
    void OnEnable()
    {
        FishImage.enabled = false;
        StartCoroutine("FishAction");
    }

    IEnumerator FishAction()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(3f, 6f));
            // MoveFish is started again on each timer tick whether or not the previous leap has
            // finished.
            StartCoroutine("MoveFish");
        }
    }

    private RectTransform TargetRect;
    private int moveCount;

    private Vector2 vStartPos;      // 리스트 시작위치
    private Vector2 vEndPos;        // 목표의 y좌표
    private Vector2 vPos;
    private float fG;               // 중력가속도
    private float fV_x;             // x축 속도
    private float fV_y;             // y축 속도
    private float fEndTime;         // 목표의 높이에 도달하기 위한 시간
    private float fMaxHeight;       // 도달하고자 하는 y최대높이
    private float fHeight;
    private float fEndHeight;
    private float fTime;

    private float startPosition;
    private float position;


    IEnumerator MoveFish()
    {
        fTime = 0;        // 진행시간 초기화
        vStartPos = new Vector2(Random.Range(-120f, -105f), Random.Range(-140f, -125f));       // 캐릭터 시작위치
        vEndPos = new Vector2(vStartPos.x + Random.Range(200f, 220f), Random.Range(-140f, -125f));
        FishRect.anchoredPosition = vStartPos;
        fMaxHeight = 10;
        fEndHeight = vEndPos.y - vStartPos.y;
        // Worked example with g = 9.81: for start y = −130, the height is 140 and fV_y =
        // √(2·9.81·140) ≈ 52.4.
        fHeight = fMaxHeight - vStartPos.y;
        fV_y = Mathf.Sqrt(2.0f * fG * fHeight);                            // y축 속도 최대치
        float a = (0.5f * fG), b = (-2.0f * fV_y), c = (2.0f * fEndHeight);
        // This is the larger root of 0.5g·t² − fV_y·t + fEndHeight = 0, the descending crossing of
        // the end height. With equal start and end heights it gives 2·52.4/9.81 ≈ 10.7 simulated
        // seconds.
        fEndTime = (-b + Mathf.Sqrt(b * b - (4.0f * fG * c))) / (2 * fG);  // 목표와 동일한 높이에 도달하기 위한 시간
        // For a 210-unit horizontal gap, this gives fV_x ≈ 210 / 10.7 ≈ 19.6 units per simulated
        // second.
        fV_x = -((vStartPos.x - vEndPos.x) / fEndTime);                    // 목표지점과 현재위치의 x좌표의 차이를 통해 x축 속도 계산

        FishImage.enabled = true;

        // The fish starts pointing straight up and levels out within 0.2 s.
        FishRect.localRotation = Quaternion.Euler(0, 0, 90);
        FishRect.DORotateQuaternion(Quaternion.Euler(0, 0, 0), 0.2f);

        while (fTime < (fEndTime * 0.5f))
        {
            // startTime scales how fast simulated time runs, up to half of fEndTime. That is the
            // apex when the start and end heights match.
            fTime += Time.deltaTime * startTime;
            FishRect.anchoredPosition = new Vector2(vStartPos.x + (fV_x * fTime), vStartPos.y + (fV_y * fTime - (0.5f * fG * fTime * fTime)));          // 도착지점까지 이동 (x축 구간 / y축 포물선의 운동)
            yield return 0;
        }

        // The fish tilts nose-down for the descent. The 0.5–0.8 segment runs at endTime and the
        // rest at endTime1.
        FishRect.DORotateQuaternion(Quaternion.Euler(0, 0, -45), 0.5f);
        while (fTime < (fEndTime * 0.8f))
        {
            fTime += Time.deltaTime * endTime;
            FishRect.anchoredPosition = new Vector2(vStartPos.x + (fV_x * fTime), vStartPos.y + (fV_y * fTime - (0.5f * fG * fTime * fTime)));          // 도착지점까지 이동 (x축 구간 / y축 포물선의 운동)
            yield return 0;
        }

        while (fTime < fEndTime)
        {
            fTime += Time.deltaTime * endTime1;
            FishRect.anchoredPosition = new Vector2(vStartPos.x + (fV_x * fTime), vStartPos.y + (fV_y * fTime - (0.5f * fG * fTime * fTime)));          // 도착지점까지 이동 (x축 구간 / y축 포물선의 운동)
            yield return 0;
        }

        FishImage.enabled = false;
    }
}
