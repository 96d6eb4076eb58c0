using UnityEngine;

/// <summary>
/// 反击光波特效: ShowShockWave sweeps the wave up the screen, fades it and removes it.
/// </summary>
public class ShockWaveBallEffect : MonoBehaviour
{
    public float lifeTime = 1f;

    public void ShowShockWave()
    {
        iTween.MoveBy(gameObject, iTween.Hash("y", 40f, "time", lifeTime, "easetype", "linear"));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", lifeTime, "easetype", "linear"));
        Destroy(gameObject, lifeTime);
    }
}
