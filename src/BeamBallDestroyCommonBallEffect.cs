/*
 * Plays a halo-and-burst effect on one common ball and then makes that ball fall. The effect is
 * placed at the ball and tinted by its type; after a delay the halo gives way to the burst
 * animation. The effect object destroys itself half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 直线球［火箭］消除同色球效果挂载类
/// </summary>
public class BeamBallDestroyCommonBallEffect : MonoBehaviour {
    public tk2dSprite haloSprite;
    public tk2dSpriteAnimator destroyCommonBallAnim;
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}

	void OnDestroy () {
	}

    public void PlayEffect(CommonBall ball, BallGroupManager ballGroupManager, float delay, int index) {
        StartCoroutine(DoPlayEffect(ball, ballGroupManager, delay, index));
    }

	/// <summary>
	/// Parented to the ball group transform so that it follows the group while it waits. The z
	/// offset of 0.1 keeps it from sharing the ball's depth.
	/// </summary>
	IEnumerator DoPlayEffect (CommonBall ball, BallGroupManager ballGroupManager, float delay, int index) {
        Vector3 pos = ball.transform.position;
        pos.z -= 0.1f;
        transform.position = pos;
        transform.parent = ballGroupManager.ballGroupTran;

        haloSprite.color = Constants.CommonBallColor[(int)ball.type];

        // The burst stays hidden until the delay is over, so effects started with growing delays
        // go off one after another.
        destroyCommonBallAnim.gameObject.SetActive(false);
        yield return new WaitForSeconds(delay);
        destroyCommonBallAnim.gameObject.SetActive(true);
        Destroy(haloSprite.gameObject);
        destroyCommonBallAnim.Play();
        ball.fallDestory(ballGroupManager.ballGroup, index);

        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
	}
}
