/*
 * Animates a boss from other objects' events. On Start it is parented to the base holder and
 * tweened over 2 s to 3 units left of the screen's right edge; after that it copies the hero's
 * Stop and Go with Idle and Run triggers. At boss time it shows its child obstacle, goes idle and
 * moves under the parallax holder. A hit on that obstacle plays Death once and raises OnDie, and
 * the dead flag then blocks every later trigger.
 */
using UnityEngine;
using DG.Tweening;

public class Boss : MonoBehaviour {

	public delegate void CallBack();
	public static event CallBack OutOfScreen;
	public static event CallBack OnDie;

	public Transform BossTr;

	private Animator BossAnim;
	bool isRunning;
	float speed = 4;
	bool dead;
	void Awake(){
		try {
			// With no child Obsticle, reading .gameObject on null throws, and the catch leaves
			// obstacle null.
			obstacle = GetComponentInChildren<Obsticle> (true).gameObject;
		} catch (System.NullReferenceException) {
			Debug.Log ("No obstacle in children");
		}
		BossAnim = gameObject.GetComponent<Animator>();
	}
	[SerializeField]
	public Transform base_holder, paralax_holder;
	GameObject obstacle;
	void SetHolder(bool is_base){
		transform.SetParent (is_base ? base_holder : paralax_holder);
	}
	void Start () {
		SetHolder (true);
		StartRunning ();
	}

	void OnEnable(){
		PersonageHero.Go += Go;
		PersonageHero.Stop += Stop;
		PlaygroundController.BossTime += ShowTime;
		Obsticle.OnBossHit += Die;
	}

	void OnDisable(){
		PersonageHero.Go -= Go;
		PersonageHero.Stop -= Stop;
		PlaygroundController.BossTime -= ShowTime;
		Obsticle.OnBossHit -= Die;
	}

	public void StartRunning(){
		if (!dead) {
			BossAnim.SetTrigger ("Run");
			transform.DOMoveX (PNGetScreen.right - 3, 2f, false).OnComplete (delegate {
			});
		}
	}

	void Stop(){
		if(!dead)
		BossAnim.SetTrigger ("Idle");
	}

	void Go(){
		if(!dead)
		BossAnim.SetTrigger ("Run");
	}

	void Die(){
		if (!dead) {
			BossAnim.SetTrigger ("Death");
			dead = true;
			if (OnDie != null)
				OnDie ();
		}
	}

	void ShowTime(){
		obstacle.SetActive (true);
		Stop ();
		SetHolder (false);
	}
}
