using UnityEngine;

/// <summary>
/// 宝箱球特效: PlayEffect opens the box where the ball was, floats it up, fades it and removes it.
/// </summary>
public class TreasureBoxEffect : MonoBehaviour
{
    public float lifeTime = 1f;

    public void PlayEffect(GameObject ball, TreasureBallAward award)
    {
        transform.position = ball.transform.position + new Vector3(0, 0, -0.2f);
        iTween.MoveBy(gameObject, iTween.Hash("y", 3f, "time", lifeTime, "easetype", "linear"));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", lifeTime, "easetype", "linear"));
        Destroy(gameObject, lifeTime);
    }
}
