using UnityEngine;
using UnityEngine.UI;

/**
 * 런어웨이 보드 칸의 보상 표시 (Move, Gem, Gold, Vitamin)
 */
public class BonusPrefab : MonoBehaviour
{
    public Text ValueText;      // 보상 값
}
