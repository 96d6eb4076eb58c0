/*
 * Destroys its own GameObject when a one-shot tk2d animation finishes and playFinishDestroy is
 * set. Start subscribes only if the default clip's wrap mode is Once.
 */
using UnityEngine;

public class Tk2dAnimatorAutoPlay : MonoBehaviour {
    public tk2dSpriteAnimator anim;
    public bool playFinishDestroy;

	// Use this for initialization
	void Start () {
        if(anim.DefaultClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
        {
            anim.AnimationCompleted+=OnPlayFinish;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDestroy()
    {
        
    }

    void OnPlayFinish(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip)
    {
        if(playFinishDestroy)
        {
            Destroy(gameObject);
        }
    }
}
