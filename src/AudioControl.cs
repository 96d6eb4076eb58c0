/*
 * Central sound board. Awake binds each AudioSource field to the AudioSource on a scene object
 * found by name, and loads that source's clip from Resources/Audio. Start then applies the saved
 * music and sound volumes, and the public methods swap, pause or restart the background track.
 * Every field is overwritten in Awake, so values set in the Inspector are replaced. Each named
 * object must exist and be active when this component wakes; otherwise GameObject.Find returns
 * null, GetComponent throws, and the sources after it stay unbound.
 */
using UnityEngine;
using System.Collections;

public class AudioControl : MonoBehaviour {

	public AudioSource shoot;
	public AudioSource windFireShoot;
	public AudioSource flyBombShoot;
	public AudioSource collide;
	public AudioSource destroy_3to8;
	public AudioSource destroy_above_9;
	public AudioSource destroyEmptyBall;
	public AudioSource dye;
	public AudioSource slipt;
	public AudioSource vortex;
	public AudioSource gameOver;
	public AudioSource rebirth;
	public AudioSource success;
	public AudioSource readyGo;
	public AudioSource BGMusic;
	
	/// <summary>
	/// All combo sources play the same clip, and only the pitch set in Awake tells the combo levels
	/// apart.
	/// </summary>
	public AudioSource comb_2;
	public AudioSource comb_3;
	public AudioSource comb_4;
	public AudioSource comb_5;
	public AudioSource comb_6;
	public AudioSource comb_7;
	public AudioSource comb_8;
	public AudioSource comb_9;
	public AudioSource comb_10;
	public AudioSource comb_11;
	public AudioSource comb_12;
	public AudioSource comb_13;
	public AudioSource comb_14;
	public AudioSource comb_15;
	public AudioSource comb_above_15;
	
	/// <summary>
	/// Pickup sounds.
	/// </summary>
	public AudioSource pearl;
	public AudioSource fish;
	public AudioSource beautifulFish;
	
	public AudioSource dangerous;
	public AudioSource lighting;
	
	/// <summary>
	/// These sources are only bound to clips here; they never play inside this class.
	/// </summary>
	public AudioSource flyBombBomb;
	public AudioSource bubble;
	public AudioSource beam;
	public AudioSource changeLaunchBall;
	public AudioSource useProp;
	
	public AudioSource boss_1_attack;
	public AudioSource boss_2_attack;
	public AudioSource boss_3_attack;
	public AudioSource getFlyBomb;
	public AudioSource CDRunning;
	
	public AudioSource Reflect;
	public AudioSource Freeze;
	public AudioSource Pet;
	
	void Awake()
	{
		// The bindings run in sequence, so a failed lookup leaves this source and every source
		// after it unbound.
		Pet = GameObject.Find("Pet").GetComponent<AudioSource>();
		Pet.clip = Resources.Load("Audio/PetSound") as AudioClip;
		
		Freeze = GameObject.Find("Freeze").GetComponent<AudioSource>();
		Freeze.clip = Resources.Load("Audio/FreezeSound1") as AudioClip;
		
		Reflect = GameObject.Find("Reflect").GetComponent<AudioSource>();
		Reflect.clip = Resources.Load("Audio/ReflectSound") as AudioClip;
		
		shoot = GameObject.Find("Shoot").GetComponent<AudioSource>();
		shoot.clip = Resources.Load("Audio/ShootSound") as AudioClip;
		
		windFireShoot = GameObject.Find("WindFireShoot").GetComponent<AudioSource>();
		windFireShoot.clip = Resources.Load("Audio/ArrowSound") as AudioClip;
		
		flyBombShoot = GameObject.Find("FlyBombShoot").GetComponent<AudioSource>();
		flyBombShoot.clip = Resources.Load("Audio/BombSound2") as AudioClip;
		
		collide = GameObject.Find("Collide").GetComponent<AudioSource>();
		collide.clip = Resources.Load("Audio/ColliderSound") as AudioClip;
		
		// These two sources load the same explosion clip but sit on separate sources, so both can
		// sound at the same time.
		destroy_3to8 = GameObject.Find("Destroy_3-8").GetComponent<AudioSource>();
		destroy_3to8.clip = Resources.Load("Audio/ExplodeSound") as AudioClip;
		
		destroy_above_9 = GameObject.Find("Destroy_above_9").GetComponent<AudioSource>();
		destroy_above_9.clip = Resources.Load("Audio/ExplodeSound") as AudioClip;
		
		destroyEmptyBall = GameObject.Find("DestroyEmptyBall").GetComponent<AudioSource>();
		destroyEmptyBall.clip = Resources.Load("Audio/bobble") as AudioClip;
		
		dye = GameObject.Find("Dye").GetComponent<AudioSource>();
		dye.clip = Resources.Load("Audio/DyeSound") as AudioClip;
		
		slipt = GameObject.Find("Slipt").GetComponent<AudioSource>();
		slipt.clip = Resources.Load("Audio/SplitSound") as AudioClip;
		
		vortex = GameObject.Find("Vortex").GetComponent<AudioSource>();
		vortex.clip = Resources.Load("Audio/vortex") as AudioClip;
		
		gameOver = GameObject.Find("GameOver").GetComponent<AudioSource>();
		gameOver.clip = Resources.Load("Audio/LoseSound") as AudioClip;
		
		rebirth = GameObject.Find("Rebirth").GetComponent<AudioSource>();
		rebirth.clip = Resources.Load("Audio/WaveSound2") as AudioClip;
		
		success = GameObject.Find("Success").GetComponent<AudioSource>();
		success.clip = Resources.Load("Audio/WinSound") as AudioClip;
		
		readyGo = GameObject.Find("readyGo").GetComponent<AudioSource>();
		readyGo.clip = Resources.Load("Audio/here we go") as AudioClip;
		
		BGMusic = GameObject.Find("BG Music").GetComponent<AudioSource>();
		BGMusic.clip = Resources.Load("Audio/BgSound") as AudioClip;
		// The music ignores AudioListener.volume, which ResetSound uses for the sound toggle.
		// Muting sound effects therefore leaves the music at its own volume.
		BGMusic.ignoreListenerVolume = true;
		
		comb_2 = GameObject.Find("Comb_2").GetComponent<AudioSource>();
		comb_2.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		// Pitch climbs with the combo count. It is 0.7 for 2 and 3 and 0.75 for 4 and 5, then
		// rises 0.05 per step from 0.8 at 6 to 1.2 at 14, and stays at 1.2 for 15 and above. For
		// example, a pitch of 1.1 plays the clip 10% faster and higher.
		comb_2.pitch = 0.7f;

		comb_3 = GameObject.Find("Comb_3").GetComponent<AudioSource>();
		comb_3.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_3.pitch = 0.7f;

		comb_4 = GameObject.Find("Comb_4").GetComponent<AudioSource>();
		comb_4.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_4.pitch = 0.75f;
		
		comb_5 = GameObject.Find("Comb_5").GetComponent<AudioSource>();
		comb_5.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_5.pitch = 0.75f;

		comb_6 = GameObject.Find("Comb_6").GetComponent<AudioSource>();
		comb_6.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_6.pitch = 0.8f;

		comb_7 = GameObject.Find("Comb_7").GetComponent<AudioSource>();
		comb_7.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_7.pitch = 0.85f;

		comb_8 = GameObject.Find("Comb_8").GetComponent<AudioSource>();
		comb_8.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_8.pitch = 0.9f;
		
		comb_9 = GameObject.Find("Comb_9").GetComponent<AudioSource>();
		comb_9.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_9.pitch = 0.95f;
		
		comb_10 = GameObject.Find("Comb_10").GetComponent<AudioSource>();
		comb_10.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_10.pitch = 1f;

		comb_11 = GameObject.Find("Comb_11").GetComponent<AudioSource>();
		comb_11.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_11.pitch = 1.05f;

		comb_12 = GameObject.Find("Comb_12").GetComponent<AudioSource>();
		comb_12.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_12.pitch = 1.1f;

		comb_13 = GameObject.Find("Comb_13").GetComponent<AudioSource>();
		comb_13.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_13.pitch = 1.15f;

		comb_14 = GameObject.Find("Comb_14").GetComponent<AudioSource>();
		comb_14.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_14.pitch = 1.2f;

		comb_15 = GameObject.Find("Comb_15").GetComponent<AudioSource>();
		comb_15.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_15.pitch = 1.2f;
		
		comb_above_15 = GameObject.Find("Comb_above_15").GetComponent<AudioSource>();
		comb_above_15.clip = Resources.Load("Audio/ComboSound") as AudioClip;
		comb_above_15.pitch = 1.2f;
		
		pearl = GameObject.Find("Pearl").GetComponent<AudioSource>();
		pearl.clip = Resources.Load("Audio/CoinSound2") as AudioClip;
		
		fish = GameObject.Find("Fish").GetComponent<AudioSource>();
		fish.clip = Resources.Load("Audio/sfx043") as AudioClip;
		
		beautifulFish = GameObject.Find("BeautifulFish").GetComponent<AudioSource>();
		beautifulFish.clip = Resources.Load("Audio/sfx023") as AudioClip;
		
		dangerous = GameObject.Find("Dangerous").GetComponent<AudioSource>();
		dangerous.clip = Resources.Load("Audio/DeadlineSound") as AudioClip;
		// The warning loop keeps playing until OutOfDanger stops it.
		dangerous.loop = true;
		

		lighting = GameObject.Find("Lighting").GetComponent<AudioSource>();
		lighting.clip = Resources.Load("Audio/LightnningSound2") as AudioClip;
		
		flyBombBomb = GameObject.Find("FlyBombBomb").GetComponent<AudioSource>();	
		flyBombBomb.clip = Resources.Load("Audio/BombSound2") as AudioClip;
		
		beam = GameObject.Find("Beam").GetComponent<AudioSource>();	
		beam.clip = Resources.Load("Audio/BeamSound") as AudioClip;
		
		changeLaunchBall = GameObject.Find("ChangeLaunchBall").GetComponent<AudioSource>();	
		changeLaunchBall.clip = Resources.Load("Audio/ChangeBallSound") as AudioClip;
		
		useProp = GameObject.Find("UseProp").GetComponent<AudioSource>();	
		useProp.clip = Resources.Load("Audio/sfx008") as AudioClip;
		
		boss_1_attack = GameObject.Find("Boss 1 Attack").GetComponent<AudioSource>();	
		boss_1_attack.clip = Resources.Load("Audio/sfx040") as AudioClip;
		
		boss_2_attack = GameObject.Find("Boss 2 Attack").GetComponent<AudioSource>();	
		boss_2_attack.clip = Resources.Load("Audio/sfx041") as AudioClip;
		
		boss_3_attack = GameObject.Find("Boss 3 Attack").GetComponent<AudioSource>();	
		boss_3_attack.clip = Resources.Load("Audio/sfx042") as AudioClip;
		
		getFlyBomb = GameObject.Find("GetFlyBomb").GetComponent<AudioSource>();	
		getFlyBomb.clip = Resources.Load("Audio/sfx045") as AudioClip;
		
		CDRunning = GameObject.Find("CDRunning").GetComponent<AudioSource>();	
		CDRunning.clip = Resources.Load("Audio/sfx046") as AudioClip;
	}

	// Use this for initialization
	void Start () {	
		// Start runs after every Awake in the scene, so BGMusic is already bound when the saved
		// volumes are applied.
		ResetSound();
	}
	
	/// <summary>
	/// This method re-finds the music source and only swaps its clip without playing it. The match
	/// is an exact, case-sensitive comparison with "Game", so any other value, including null,
	/// selects the menu track.
	/// </summary>
	public void SetBgSound(string scene){
		BGMusic = GameObject.Find("BG Music").GetComponent<AudioSource>();
		if(scene =="Game"){
			BGMusic.clip = Resources.Load("Audio/BgSound") as AudioClip;
		}else{
			BGMusic.clip = Resources.Load("Audio/MenuBg") as AudioClip;	
		}
	}
	
	public void ResetSound()
	{
		// If a key was never saved, the matching volume is left unchanged.
		if(PlayerPrefs.HasKey("IsMusicOn")){
			if(PlayerPrefs.GetInt("IsMusicOn") == 0){
				BGMusic.volume = 0;
			}else{
				// Music and effects share one saved level. For example, IsMusicOn 1 with
				// soundvalue 0.5 gives music volume 0.5. If IsSoundOn is 0, the listener volume
				// drops to 0 while the music stays at 0.5.
				BGMusic.volume = PlayerPrefs.GetFloat("soundvalue", 1);
			}
		}
		if(PlayerPrefs.HasKey("IsSoundOn")){
			if(PlayerPrefs.GetInt("IsSoundOn") == 0){
				AudioListener.volume = 0;
			}else{
				AudioListener.volume = PlayerPrefs.GetFloat("soundvalue", 1);
			}
		}
	}
	
	public void GetIntoDander()
	{
		// The looping danger track replaces the music rather than playing over it.
		BGMusic.Stop();
		dangerous.Play();
	}
	
	public void OutOfDanger()
	{
		// Play after a Stop starts the background track from its beginning.
		BGMusic.Play();
		dangerous.Stop();
	}
	
	/// <summary>
	/// This is a coroutine, so it must be started with StartCoroutine. It plays the boss intro
	/// once, then loops into the boss track on the same source.
	/// </summary>
	public IEnumerator PlayBGMusic_Boss()
	{
		BGMusic.clip =  Resources.Load("Audio/sfx039") as AudioClip;
		BGMusic.Play();
		// WaitForSeconds uses scaled time, so a Time.timeScale of 0 delays the switch to the
		// second clip.
		yield return new WaitForSeconds(BGMusic.clip.length);
		BGMusic.clip =  Resources.Load("Audio/MU02") as AudioClip;
		BGMusic.Play();
	}
}
