/*
 * Implements a launched ball that stops the group from falling for a while through
 * BallGroupManager.FreezeFall. It also plays a freeze effect at its position, loaded from
 * Resources. When destroyed, it leaves a bomb particle above itself for 0.77 s.
 */
using UnityEngine;

// 冰冻泡
public class FreezeBall : MoveBall
{
    #region Facets
    private AudioControl audios;
	private ParticleControl particle;
	
    // Use this for initialization
    void Start()
    {
        audios = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
		particle = GameObject.Find("tk2dCamera").GetComponent<ParticleControl>();
    }
	
    // Update is called once per frame
    void Update()
    {
		
    }
	
    public void DoFreeze()
    {
        _ballGroupManager.FreezeFall();
		PlayEffect();
    }
	
    public override void shootDestory()
    {
		// The burst is placed 3.9 units up and 0.2 lower in z than the ball, and removed after
		// 0.77 s.
		Destroy(Instantiate(particle.Pt_Bomb, transform.position + new Vector3(0,3.9f,-0.2f), Quaternion.identity), 0.77f);
		Destroy(gameObject);
    }
    #endregion

    private void PlayEffect() {
        // The prefab is loaded on each call, and the freeze sound plays only when it was found.
        FreezeBallEffect freezeBallEffectPrefab = Resources.Load<FreezeBallEffect>(Constants.freezeBallEffectPrefabName);
        if (freezeBallEffectPrefab != null)
        {
            FreezeBallEffect freezeBallEffect = Instantiate(freezeBallEffectPrefab) as FreezeBallEffect;
            freezeBallEffect.PlayEffect(transform.position);
            _audios.Freeze.Play();
        }
    }
}
