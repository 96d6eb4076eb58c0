using UnityEngine;

/// <summary>
/// 珍珠飞向金币栏: CoinIconMove flies the coin to the pearl counter ("Text Pearl") and removes it.
/// </summary>
public class CoinFlyEffect : MonoBehaviour
{
    public float flyTime = 0.8f;

    public void CoinIconMove()
    {
        GameObject counter = GameObject.Find("Text Pearl");
        if (counter != null)
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", counter.transform.position, "time", flyTime, "easetype", "linear"));
        }
        Destroy(gameObject, flyTime);
    }
}
