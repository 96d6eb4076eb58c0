using UnityEngine;

/// <summary>
/// 闪电球特效: SetPosition stretches one bolt from one point to the other under the parent, then
/// removes it.
/// </summary>
public class LightningBallEffect : MonoBehaviour
{
    public float lifeTime = 0.5f;

    public void SetPosition(Vector3 from, Vector3 to, Transform parent)
    {
        transform.parent = parent;
        transform.position = (from + to) / 2;
        Vector3 scale = transform.localScale;
        scale.x = Vector3.Distance(from, to);
        transform.localScale = scale;
        Destroy(gameObject, lifeTime);
    }
}
