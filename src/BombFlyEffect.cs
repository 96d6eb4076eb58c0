/*
 * Flies a bomb sprite in a straight line to the named on-screen icon, then flashes it and removes
 * it. The icon is looked up once in Awake, and if it is missing the flight is skipped and the
 * object is destroyed.
 */
using UnityEngine;

/// <summary>
/// 岩浆溶解炸弹后[炸弹]移动类
/// </summary>
public class BombFlyEffect : MonoBehaviour
{
    //炸弹icon目标点
    private const string _bombPointName = "Bomb Icon Point";
    private Transform _bombPoint;

    void Awake()
    {
        GameObject bombPoint = GameObject.Find(_bombPointName);
        if (bombPoint != null)
        {
            _bombPoint = bombPoint.transform;
        }
    }

    void Update()
    {
    
    }

    public void BombIconMove()
    {
        if (_bombPoint == null)
        {
            Debug.LogWarning("--Toto-- BombFlyEffect::BombIconMove->bomb point is null.");
            DestroySelf();
            return;
        }
        // Detached first so that the world-space tween is not moved by a parent.
        transform.parent = null;
        Vector3 posDiff = _bombPoint.position - transform.position;
        float dis = posDiff.magnitude;
        // Constant speed of 75 units per second: a distance of 150 takes 2 s.
        float time = dis / 75f;
        // The sprite turns by its angle from straight up; the sign of -x makes a target to the
        // right give a negative z rotation.
        transform.eulerAngles = new Vector3(0, 0, Vector3.Angle(posDiff, Vector3.up) * Mathf.Sign(-1.0f * posDiff.x));
        iTween.MoveTo(gameObject, iTween.Hash("position",_bombPoint,"time", time, "easetype", "linear"));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", time, "easetype", "linear"));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.0f, "time", time, "easetype", "linear"));
        Invoke("HighLightBomb", time + 0.05f);
    }

    /// <summary>
    /// Runs 0.05 s after the flight. It resets the rotation, restores full white opacity after the
    /// fade, grows the sprite to double size, and destroys it 0.5 s later.
    /// </summary>
    private void HighLightBomb()
    {
        transform.rotation = Quaternion.identity;
        renderer.material.color = Color.white;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2, 2, 1), "time", 0.36f, "easetype", "linear"));
        Invoke("DestroySelf", 0.5f);
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
