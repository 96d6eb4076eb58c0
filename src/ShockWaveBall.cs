/*
 * Ball that triggers a shock wave. DoShockWave loads an effect prefab and shows it, tells the
 * BallGroupManager found on the "tk2dCamera" object to run ShockWave, and plays a sound.
 */
using UnityEngine;

public class ShockWaveBall : MoveBall
{
    /// <summary>
    /// 大招球OBJ
    /// </summary>
    private BallGroupManager ballGroupManager;

    void Awake()
    {
        // This is its own lookup, separate from the inherited _ballGroupManager that Shoot sets.
        ballGroupManager = GameObject.Find("tk2dCamera").GetComponent<BallGroupManager>();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public override void shootDestory()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// 执行大招效果
    /// </summary>
    public void DoShockWave()
    {
        PlayEffect();
    }
    /// <summary>
    /// 大招特效
    /// </summary>
    private void PlayEffect()
    {
        // The prefab is loaded on each call; if loading fails nothing happens, not even the
        // group's ShockWave.
        GameObject target = Resources.Load(Constants.ShockWaveBallEffectPrefabName) as GameObject;
        if (target != null)
        {
            GameObject go = Instantiate(target, transform.position, Quaternion.identity) as GameObject;
            if (go != null)
            {
                // The effect has no parent, so localPosition is its world position and it lands at
                // (0, -20) whatever the ball's x and y.
                go.transform.localPosition = new Vector3(0, -20, transform.localPosition.z);
                go.GetComponent<ShockWaveBallEffect>().ShowShockWave();
                ballGroupManager.ShockWave();
                if (_audios == null)
                {
                    _audios = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
                }
                _audios.rebirth.Play();
            }
        }
    }
}
