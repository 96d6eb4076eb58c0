using UnityEngine;

/// <summary>
/// 鱼球爆炸特效: shows where the fish ball burst, then removes itself.
/// </summary>
public class FishBallEffect : MonoBehaviour
{
    public float lifeTime = 1f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }
}
