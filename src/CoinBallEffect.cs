/*
 * Waits for the Animator's current clip to finish, then spawns a CoinFlyEffect, starts its flight
 * and removes itself.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 岩浆溶解钻石后[炸弹]动画类
/// </summary>
public class CoinBallEffect : MonoBehaviour
{
    public CoinFlyEffect treasureCoin;

    void Start()
    {

        StartCoroutine(DestroySelf());
    }

    void Update()
    {
    
    }

    IEnumerator DestroySelf() {
        // Waiting one frame lets the Animator enter its state, so that the length read from layer
        // 0 is the clip that is actually playing.
        yield return new WaitForEndOfFrame();
        Animator animator = GetComponent<Animator>();
        AnimatorStateInfo currentState = animator.GetCurrentAnimatorStateInfo(0);
        yield return new WaitForSeconds(currentState.length);
        animator.enabled = false;
        // The copy is placed at the prefab's own position, not at this object.
        CoinFlyEffect coin = Instantiate(treasureCoin, treasureCoin.transform.position, Quaternion.identity) as CoinFlyEffect;
        coin.CoinIconMove();
        Destroy(gameObject);
    }
}
