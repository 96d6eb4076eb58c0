/*
 * Drives a boss that grows into view and then makes balls at a steady rate. InitLevel sets its
 * scale, interval, lap and ball count and shrinks it; Update, while the ball group reports the
 * boss stop, first starts the scale-up and then calls ProductBall every `time` seconds.
 * ProductBall asks GameLogic for empty cells, hands the result to the ball group and plays a
 * limb-and-light animation. IE_BossDisappear stops the production and fades the boss out.
 */
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour {

    public BossType bossType;
    public Transform productPoint;
    public tk2dSpriteAnimator[] spriteAnimator;
    public GameObject[] fishSpot;

    public Animator animator;

    public tk2dSpriteAnimator Smile;
    public GameObject LeftHand;
    public GameObject RightHand;
    public GameObject LeftHorn;
    public GameObject RightHorn;
    public GameObject Tile;
    public GameObject Light;

    public BallGroupManager ballGroupManager;
    public ParticleControl particleControl;

    public GameManager manager;
    public AudioControl _audio;
    public Transform screenTopTran;

    public float time;
    public int ballCount, level;
    public int lap;
    /// <summary>
    /// Countdown to the next production; it starts at 0.5, so the first batch comes half a second
    /// after activation.
    /// </summary>
    float _deltaTime;
    bool _bossActive;
    float bossScaleFactor;
    public bool isBossBGMusicPlay;
    public bool isStopProductBall;
	void Start () {
        ballGroupManager = GameObject.Find("tk2dCamera").GetComponent<BallGroupManager>();
        particleControl = GameObject.Find("tk2dCamera").GetComponent<ParticleControl>();
        manager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        _audio = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();

        _deltaTime = 0.5f;
        screenTopTran = GameObject.Find("Screen Top Point").transform;

        //双 帽子上下动作
        iTween.MoveBy(gameObject,iTween.Hash("y",1f,"time",0.5f,"looptype","pingPong","easetype","linear"));
	}

    /// <summary>
    /// Nothing happens until ballGroupManager.isBossStop is true. Until ActiveBoss sets _bossActive
    /// 0.2 s later, each frame starts another ActiveBoss coroutine.
    /// </summary>
    void Update()
    {
        if (ballGroupManager.isBossStop)
        {
            if (_bossActive)
            {
                _deltaTime -= Time.deltaTime;
                if (_deltaTime <= 0)
                {
                    // Reset to the interval from InitLevel; a batch is still skipped while
                    // isStopProductBall is set, but the timer keeps cycling.
                    _deltaTime = time;
                    
                    if (!isStopProductBall)
                    {
                        StartCoroutine(ProductBall());
                    }
                    
                }
            }
            else
            {
                StartCoroutine(ActiveBoss());
            }

            if (!isBossBGMusicPlay)
            {
                isBossBGMusicPlay = true;
            }
        }
    }

    /// <summary>
    /// Only levels 1 to 4 set values; any other level leaves the earlier or default values. Level
    /// 3, for example, gives a batch every 7 s with ballCount 3, lap 4 and a final scale of 0.8.
    /// </summary>
    public void InitLevel(int level)
    {
        this.level = level;

        if (this.level == 4) 
        {
            bossScaleFactor = 0.9f;
            time = 8;
            lap = 5;
            ballCount = 4;
        } 
        else if (this.level == 3) {
            bossScaleFactor = 0.8f;
            time = 7;
            lap = 4;
            ballCount = 3;
        } 
        else if (this.level == 2) {
            bossScaleFactor = 0.6f;
            time = 8;
            lap = 3;
            ballCount = 3;
        } 
        else if (this.level == 1) {
            bossScaleFactor = 0.4f;
            time = 6;
            lap = 3;
            ballCount = 2;
        }

        // Shrinks the parent to 0.1; ActiveBoss later grows it to bossScaleFactor.
        transform.parent.localScale = Vector3.one * 0.1f;
    }

    IEnumerator ProductBall()
    {
        Debug.LogWarning("in");
        // Runs only while the game state is START; GetEmptyPos is expected to fill
        // GameLogic.instance.productBall, which is read right after.
        if (manager.gameState == GameState.START)
        {
            GameLogic.instance.GetEmptyPos(ballCount, lap);
            
            if (GameLogic.instance.productBall.Count > 0)
            {
                Animator bossAnimator = GetComponent<Animator>();
                bossAnimator.SetTrigger("Hit");
            }
            yield return new WaitForSeconds(0.8f);
		    // GetEmptyPos is called again after the 0.8 s wait, and this second result is the one
		    // handed to BossProductBall.
		    GameLogic.instance.GetEmptyPos(ballCount,lap);
            if (manager.gameState != GameState.SUCCESS)
            {
                ballGroupManager.BossProductBall(GameLogic.instance.productBall);
                ballGroupManager.GetBottomBall();
                //red bikini bottom
                iTween.RotateTo(LeftHand, iTween.Hash("z", -50f, "time", 0.3f,"easetype","linear"));
                //blue bikini bottom
                iTween.RotateTo(RightHand, iTween.Hash("z", 50f, "time", 0.3f, "easetype", "linear"));
                //hat
                iTween.RotateTo(Tile, iTween.Hash("z", 9f, "time", 0.3f, "easetype", "linear"));
                //red horn
                iTween.RotateTo(LeftHorn, iTween.Hash("z", -20f, "time", 0.3f, "easetype", "linear"));
                //blue horn
                iTween.RotateTo(RightHorn, iTween.Hash("z", 20f, "time", 0.3f, "easetype", "linear"));
                Smile.Play();
                // A copy of the Light template is placed under Smile at the template's own local
                // position, grows to 20x while fading over 1 s, and is destroyed after the 0.3 s
                // and 0.6 s waits.
                GameObject light = Instantiate(Light, Vector3.zero, Quaternion.identity) as GameObject;
                light.transform.parent = Smile.gameObject.transform;
                light.transform.localPosition = Light.transform.localPosition;
                light.SetActive(true);
                iTween.ScaleTo(light, Vector3.one * 20, 1.0f);
                iTween.FadeTo(light, 0, 1.0f);
                yield return new WaitForSeconds(0.3f);
                iTween.RotateTo(LeftHand, iTween.Hash("z", 0f, "time", 0.3f, "easetype", "linear"));
                iTween.RotateTo(RightHand, iTween.Hash("z", 0f, "time", 0.3f, "easetype", "linear"));
                iTween.RotateTo(Tile, iTween.Hash("z", 0f, "time", 0.3f, "easetype", "linear"));
                iTween.RotateTo(LeftHorn, iTween.Hash("z", 0f, "time", 0.3f, "easetype", "linear"));
                iTween.RotateTo(RightHorn, iTween.Hash("z", 0f, "time", 0.3f, "easetype", "linear"));
                yield return new WaitForSeconds(0.6f);
                Destroy(light);
            }
        }
    }

    /// <summary>
    /// Disables the Animator and stops further batches, flashes the parent's alpha between 0 and
    /// 0.8 twice in 0.08 s steps, and then fades it out over 1.2 s; it does not destroy the boss.
    /// </summary>
    public IEnumerator IE_BossDisappear()
    {
        if (animator)
        {
            animator.enabled = false;
        }
        isStopProductBall = true;
        float seconds = 0.08f;
        iTween.FadeTo(gameObject.transform.parent.gameObject, iTween.Hash("alpha", 0f, "time", seconds));

        yield return new WaitForSeconds(seconds);
        iTween.FadeTo(gameObject.transform.parent.gameObject, iTween.Hash("alpha", .8f, "time", seconds));

        yield return new WaitForSeconds(seconds);
        iTween.FadeTo(gameObject.transform.parent.gameObject, iTween.Hash("alpha",0f, "time",seconds));

        yield return new WaitForSeconds(seconds);
        iTween.FadeTo(gameObject.transform.parent.gameObject, iTween.Hash("alpha", .8f, "time", seconds));

        yield return new WaitForSeconds(seconds);
        iTween.FadeTo(gameObject.transform.parent.gameObject, iTween.Hash("alpha", 0f, "time", 1.2f));
    }

    
	IEnumerator ActiveBoss()
	{
        iTween.ScaleTo(gameObject.transform.parent.gameObject, iTween.Hash("scale", Vector3.one * bossScaleFactor, "time", 0.2f , "easetype", "linear"));
		yield return new WaitForSeconds(0.2f);
		_bossActive = true;
	}

    void Boss_1_AttackAudio()
    {
        _audio.boss_1_attack.Play();
    }

    void Boss_2_AttackAudio()
    {
        _audio.boss_2_attack.Play();
    }

    void Boss_3_AttackAudio()
    {
        _audio.boss_3_attack.Play();
    }

}
