// Stand-in for 2D Toolkit, the sprite library: sprites keep their id and colour, text meshes their text,
// the progress bar its value; the sprite animator plays its clip for the clip's length in game time, then
// fires AnimationCompleted. Nothing is drawn.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public int spriteId { get; set; }
}
public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
}

public class tk2dUIProgressBar : MonoBehaviour
{
    public float Value { get; set; }
}

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }
    public WrapMode wrapMode = WrapMode.Once;
    public float length = 0.5f;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public bool playAutomatically = true;
    float playing = -1;
    public tk2dSpriteAnimationClip DefaultClip { get { return clip; } }

    void Start() { if (playAutomatically && playing < 0) Play(); }
    public void Play() { playing = 0; }
    public void Stop() { playing = -1; }
    void Update()
    {
        if (playing < 0) return;
        playing += Time.deltaTime;
        if (playing < clip.length) return;
        if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop) { playing = 0; return; }
        playing = -1;
        if (AnimationCompleted != null) AnimationCompleted(this, clip);
    }
}
