using UnityEngine;

/// <summary>
/// 钥匙球过关特效: PlayEffect grows the effect, fades it out and removes it.
/// </summary>
public class KeyBallEffect : MonoBehaviour
{
    public float lifeTime = 1.5f;

    public void PlayEffect()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", transform.localScale * 1.5f, "time", lifeTime, "easetype", "linear"));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", lifeTime, "easetype", "linear"));
        Destroy(gameObject, lifeTime);
    }
}
