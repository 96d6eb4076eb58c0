/*
 * Implements a launched ball that, on hitting a common ball, clears every on-screen common ball of
 * that same colour. DoBeam walks the on-screen fixed balls in the groups returned by
 * GameLogic.SortFixedBall. It starts one destroy effect per match, with a delay that grows for
 * each group holding a match, and unlinks the matches. It then blocks shooting, adds score, and
 * schedules a fall check and its own removal after that same delay. The two effect prefabs are
 * static, so they are loaded once and shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

//光束球
public class BeamBall : MoveBall
{
	private const string _beamBallBombFxPrefabName = "Particle/Beam Ball Bomb Fx";
	private const string _beamBallDestroyCommonBallFxPrefabName = "Particle/Beam Destroy Common Ball";

	private AudioControl audios;

    private static BeamBallDestroyCommonBallEffect destroyCommonBallPrefab;
	private static tk2dSpriteAnimator beamBallBombFxPrefab;

	void Awake()
    {
        audios = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
        // Each prefab is loaded only while its field is still null, so later instances reuse the
        // first load. If the resource is missing, the field stays null and DoBeam or DestroySelf
        // skips that effect.
        if (destroyCommonBallPrefab == null)
        {
			destroyCommonBallPrefab = Resources.Load<BeamBallDestroyCommonBallEffect>(_beamBallDestroyCommonBallFxPrefabName);
		}

		if (beamBallBombFxPrefab == null) {
			beamBallBombFxPrefab = Resources.Load<tk2dSpriteAnimator>(_beamBallBombFxPrefabName);
		}
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {

    }

	public void shootDestory()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Returns the total delay in seconds before the beam finishes. When the target is not a
	/// CommonBall, it returns 0 and the ball only removes itself, without blocking shooting or
	/// scoring.
	/// </summary>
	public float DoBeam(FixedBall targetBall) {
		CommonBall tarBall = targetBall as CommonBall;
		if (tarBall == null)
		{
			StartCoroutine(DestroySelf(0));
			return 0f;
		}

		GameLogic.instance.CanShot = false;

		int destroyCount = 0;
		List<FixedBall> allFixBallList = _ballGroupManager.GetInTheScreenBalls();
		List<List<FixedBall>> allFixBallListSortedByLevel = GameLogic.SortFixedBall(allFixBallList);
		int maxLevel = 0;
		// Each group with at least one match adds 0.3 s. With matches only in the first and third
		// groups, the effects start at 0 and 0.3 s, maxLevel ends at 2, and the returned delay is
		// 0.6 s.
		float levelDis = 0.3f;
		for (int i = 0; i < allFixBallListSortedByLevel.Count; i++)
		{
			bool removeLevel = true;
			for (int j = 0; j < allFixBallListSortedByLevel[i].Count; j++)
			{
				CommonBall curBall = allFixBallListSortedByLevel[i] [j] as CommonBall;
				if (curBall != null)
				{
					if (curBall.type == tarBall.type)
					{
						if (destroyCommonBallPrefab != null) {
							BeamBallDestroyCommonBallEffect beamBallDestroyCommonBallEffect = Instantiate(destroyCommonBallPrefab) as BeamBallDestroyCommonBallEffect;
							beamBallDestroyCommonBallEffect.PlayEffect(curBall, _ballGroupManager, maxLevel * levelDis, destroyCount);
						}
						// Matches are only unlinked here; this method does not destroy them.
						curBall.linked = false;
						removeLevel = false;
						destroyCount++;
					}
				}
			}
			if (!removeLevel) {
				maxLevel++;
			}
		}

		BallGroupManager obj = GameObject.Find("tk2dCamera").GetComponent<BallGroupManager>();
		obj.GetBottomBall();
		
		// A beam that clears something adds one to the hit streak, and one that clears nothing
		// resets it to 0 before scoring reads it.
		GameLogic.instance.MaxHits = destroyCount > 0 ? GameLogic.instance.MaxHits + 1 : 0;
		ScoreManager.instance.AddScore(destroyCount, GameLogic.instance.MaxHits, 1);
		StartCoroutine(CheckFall(maxLevel * levelDis));
		StartCoroutine(DestroySelf(maxLevel * levelDis));
		
		audios.beam.Play();
		return maxLevel * levelDis;
	}
	private IEnumerator CheckFall(float delay) {
		yield return new WaitForSeconds(delay);
		GameLogic.instance.CheckFall();
	}
	/// <summary>
	/// Shooting is re-enabled only after 0.6 s plus delay, so the player cannot shoot until the
	/// last delayed effect group has started.
	/// </summary>
	private IEnumerator DestroySelf(float delay) {
		if (beamBallBombFxPrefab != null) {
			tk2dSpriteAnimator beamBallBombFx = Instantiate(beamBallBombFxPrefab, transform.position + new Vector3(0, 0, -0.1f), Quaternion.identity) as tk2dSpriteAnimator;
			beamBallBombFx.transform.parent = transform;
			Destroy(beamBallBombFx.gameObject, 1f);
		}
		yield return new WaitForSeconds(0.6f);
		renderer.enabled = false;
		foreach (Transform t in transform) {
			Destroy(t.gameObject);
		}
		yield return new WaitForSeconds(delay);
		GameLogic.instance.CanShot = true;
		Destroy(gameObject);
	}
}
