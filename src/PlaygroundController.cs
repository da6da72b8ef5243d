/*
 * Runs one level as a singleton. It spawns the hero chosen in BufferManager (iron if none), starts
 * the parallax and music, and counts a 45 s timer shown as a draining image. The timer pauses
 * while the hero's Stop event holds the background. When it runs out, BossTime is raised and
 * victory is scheduled unless a boss is present. A Boss or WaterBoss death also schedules victory.
 * WinLevel raises LevelWon, spawns a family and a win hero, and shows the win screen.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlaygroundController : MonoBehaviour {
	
	public delegate void CallBack();
	public static event CallBack LevelWon;
	public static event CallBack Promazav;
	public static event CallBack Release;
	public static event CallBack BossTime;

	public delegate void CallBack1(string str, ItemScr Scr);
	public static event CallBack1 TappedOnRightObject;

	public static PlaygroundController Instance;
	void Awake(){
		Instance = this;
	}
	public ParalaxBackground ParalaxBack;
	public Camera MainCam;
	public UIController UIManager;
	private bool isPopal;
	private bool isGamePaused;
	private bool changeInProcess;
	private int PopavPidryat;
	private int PromazavPidryat;
	float DefaultSpeed = 4.5f;
	float timercurrent = 0;
	float timeforlevel = 45;
	public GameObject CurrentHero;
	public Image Timer;
	bool initialized = false;
	bool winned;
	bool hero_idle;
	bool stop_timer;
	public bool boss_here;
	void Start(){
		initialized = true; 
		SpawnHero ();
		ParalaxBack.Movespeed = DefaultSpeed;

		// Random.Range on ints excludes the max, giving "Loop 1 song" to "Loop 3 song".
		string PathForMusic = "Loop " + Random.Range (1, 4).ToString () + " song";
		GameSettings.SetMusicVol (1f,0.8f);
		AudioController.PlayMusic (PathForMusic);

	}
		

	void StopBack(){
		ParalaxBack.Movespeed = 0;
		// hero_idle also pauses the level timer in Update.
		hero_idle = true;
	}

	void KeepGoing(){
		hero_idle = false;
		// Before Start the speed is left alone, since Start sets it itself.
		if (initialized)
			ParalaxBack.Movespeed = DefaultSpeed;
	}

	protected virtual void OnEnable(){
		PersonageHero.Stop += StopBack;
		PersonageHero.Go += KeepGoing;
		Boss.OnDie += DelayedVictory;
		WaterBoss.OnDie += DelayedVictory;
	}

	protected virtual void OnDisable(){
		PersonageHero.Stop -= StopBack;
		PersonageHero.Go -= KeepGoing;
		Boss.OnDie -= DelayedVictory;
		WaterBoss.OnDie -= DelayedVictory;
		GameSettings.SetMusicVol (1f,1f);
	}

    private void OnDestroy() {
		if(Release != null) Release();
	}

    void SpawnHero(){
		GD.Powers Hero = GD.Powers.super;
		object v = BufferManager.GetVar (BufferManager.Vars.PersonageType);
		if (v == null) {
			Hero = GD.Powers.iron;
		} else
			Hero = (GD.Powers)v;
		CurrentHero = GD.Instance.GetHero (Hero);
		// Placed 3.5 units left of the screen's left edge; ShowUp then walks it in.
		CurrentHero.transform.position = new Vector3 (PNGetScreen.left - 3.5f, -4.23f, 0);
		CurrentHero.SetActive (true);
		CurrentHero.GetComponent<PersonageHero> ().ShowUp ();
	}

	void WinLevel(){
        winned = true;
        if (LevelWon != null) LevelWon();

        string SoundName = "hp - ";
		// Picks a sound numbered 21 to 25.
		SoundName += Random.Range (21, 26).ToString ();
		AudioController.PlaySound(SoundName);

		GameSettings.SetMusicVol (1f,0.5f);

		GameObject Family = GD.Instance.GetFamily (Utils.GetRandomEnum<GD.Animal> ());
		Family.transform.position = Vector3.right * 4;

		object v = BufferManager.GetVar (BufferManager.Vars.PersonageType);
			if (v != null) {
				GD.Powers Type = (GD.Powers)v;
				GameObject WinHero = GD.Instance.GetWinHero (Type);
				WinHero.transform.position = Vector3.left * 5;
			} else {
				GD.Powers Type = GD.Powers.iron;
				GameObject WinHero = GD.Instance.GetWinHero (Type);
				WinHero.transform.position = Vector3.left * 5;
			}
			UIManager.ShowWinScreen (true);
	}

	void Update () {
		if (!hero_idle && !stop_timer && !winned) {
			timercurrent += Time.deltaTime;
			// For example, after 9 s the fill is (45 - 9) / 45 = 0.8.
			Timer.fillAmount = (timeforlevel - timercurrent) / timeforlevel;
			if (timercurrent > timeforlevel) {
                if (!winned) {
                    // stop_timer keeps this expiry branch from running again on later frames.
                    stop_timer = true;
                    if (BossTime != null) BossTime();
                    // With no boss, nothing would raise OnDie, so victory is scheduled here.
                    if (!boss_here) {
                        DelayedVictory();
                    }
                }
			}
		}
	}

    void DelayedVictory()
    {
        // WinLevel runs 4 s after the call, unless the scene was left meanwhile.
        DOVirtual.DelayedCall(4, delegate
        {
            // Unity's overloaded null check is true once this component is destroyed.
            if (this != null)
                WinLevel();
        });
    }
}
