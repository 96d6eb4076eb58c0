using UnityEngine;

/// <summary>
/// 冰冻球特效: PlayEffect shows the frost at the ball for the freeze time (Constants.FreezeTime
/// seconds), then removes it.
/// </summary>
public class FreezeBallEffect : MonoBehaviour
{
    public void PlayEffect(Vector3 position)
    {
        transform.position = position;
        Destroy(gameObject, Code.EasyDecode(Constants.FreezeTime));
    }
}
