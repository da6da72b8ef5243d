/*
 * Controls the playable hero through LeanTouch taps and 2D physics. Each tap is a point test. On a
 * close-hit obstacle the hero strikes it if the obstacle is marked near, and otherwise shoots at
 * it. On any other obstacle a successful far shot makes the obstacle react after FarHitDuration. A
 * tap on empty space shoots at a helper object moved to the touch point. Colliding with a hazard
 * makes the hero fall, and Update turns changes of isMoving into the static Go and Stop events,
 * which the playground and boss listen to.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Lean;

public class PersonageHero : MonoBehaviour {

	public delegate void Callback();
	public static event Callback Stop;
	public static event Callback Go;
	public static event Callback Initialized;

	public enum HeroType {
		super,
		spider,
		bat,
		hulk,
		iron
	}

	public enum state {
		Standing,
		Running,
		CloseHit,
		FarHit,
		Falling
	}

	void Awake () {
		// Empty is the shot target for taps that hit no obstacle.
		Empty = new GameObject ("Target Touch FarHit");
		HeroAnim = GetComponent<Animator> ();
	}
	Animator HeroAnim;
	/// <summary>
	/// Every layer except layer 2, Ignore Raycast.
	/// </summary>
	public LayerMask LayerMask = Physics2D.DefaultRaycastLayers;
	public LaserGun Laser;
	public ParticleWeapon HeroParticleWeapons;
	public float FarHitDuration = 0.5f;
	public ParticleSystem CloseShotParticles;
	public HeroType Type;
	public state State;

	private bool isStanding, initialized, isMoving, isWinner;

	protected virtual void OnEnable(){
		PlaygroundController.LevelWon += WinAct;
		LeanTouch.OnFingerDown += OnFingerDown;
	}

	protected virtual void OnDisable(){
		PlaygroundController.LevelWon -= WinAct;
		LeanTouch.OnFingerDown -= OnFingerDown;
	}

	GameObject Empty;
	void OnFingerDown(LeanFinger finger){
		if (State == state.Falling)
			return;
		// A zero direction makes the raycast a point test, so it returns a collider lying under
		// the finger.
		RaycastHit2D ray = Physics2D.Raycast (finger.GetWorldPosition (0), Vector2.zero, 20f, LayerMask);
		Vector3 vec = finger.GetWorldPosition (0);
		vec.z = -2;
		if (Empty != null)
			Empty.transform.position = vec;
		if (ray.collider != null) {
			Obsticle Obst = ray.collider.gameObject.GetComponent<Obsticle> ();
			if (Obst != null) {
				if (Obst.CloseHit) {
					// IsHeroNear depends on SetNearMark, which OnTriggerEnter2D calls when the
					// hero's trigger reaches the obstacle.
					if (Obst.IsHeroNear) {
						Obst.CloseHitAction ();
						CloseHitAct ();
					} else {
						FarHit (Obst);
						Check4ObjectsAhead ();
					}
				} else if (FarHit (Obst)) {
					Obst.FarHitActionPrepare ();
					// The far-hit obstacle reacts only when the shot fires, and after
					// FarHitDuration, giving the shot time to travel.
					DOVirtual.DelayedCall (FarHitDuration, delegate {
						Obst.FarHitAction ();
						Check4ObjectsAhead ();
					});
				}
			}
		} else if (Empty != null) {
			FarHit (null);
		}
	}

	public void ShowUp(){
		if (Empty == null)
			Empty = new GameObject ("TouchTarget");
		// initialized turns true only after this 2 s walk-in, so FarHit refuses every shot until
		// then.
		transform.DOLocalMoveX (-6, 2).OnComplete (delegate {
			initialized = true;
			if (Initialized != null)
				Initialized ();
		});
		if (HeroAnim == null)
			HeroAnim = GetComponent<Animator> ();
		Run ();
	}
	void OnTriggerEnter2D(Collider2D coll){
		Obsticle Obst = coll.gameObject.GetComponent<Obsticle> ();
		if (Obst != null) {
			Obst.SetNearMark ();
		}
	}

	void OnCollisionEnter2D(Collision2D coll){
		bool isCollided = false;
		// Only these four tags, plus a Spider-tagged object that carries SpiderScr, make the hero
		// fall; a Meteor is also crashed on contact.
		if (coll.gameObject.tag.Equals ("Luk") || coll.gameObject.tag.Equals ("Kran") || coll.gameObject.tag.Equals ("Krater") || coll.gameObject.tag.Equals ("Meteor"))
			isCollided = true;
		Debug.Log ("coll.tag = " + coll.gameObject.tag + "\ntrig = " + isCollided);
		if (coll.gameObject.tag.Equals ("Meteor")) {
			Metor Meteor = coll.gameObject.GetComponent<Metor> ();
			if (Meteor != null) {
				Meteor.CrashMeteor (false);
			}
		}
		if (coll.gameObject.tag.Equals ("Spider")) {
			SpiderScr Spider = coll.gameObject.GetComponent<SpiderScr> ();
			if (Spider != null) {
				isCollided = true;
			}
		}

		if (isCollided) {
			Fall ();
		}
	}

	public void SetMoovingState(){
		// Falling is kept here, but Run and SetIdleState overwrite State unconditionally.
		if (State == state.Falling) {
			//DO nothing
		} else {
			isMoving = true;
			State = state.Running;
		}
	}

	public void SetIdleState(){
		State = state.Standing;
	}

	bool IsObsticleAhead(){
		for (int i = 0, count = 5; i < count; i++) {
			Vector3 start = transform.position + Vector3.up * i;
			Vector3 end = transform.position + Vector3.right * 4.5f + Vector3.up * i;
			Debug.DrawLine (start, end, Color.red, 2f);
			RaycastHit2D ray = Physics2D.Linecast (start, end, LayerMask);
			if (ray.collider != null && ray.collider.gameObject.GetComponent<Obsticle> () != null && !ray.collider.isTrigger) {
				return true;
			}
		}
		return false;
	}

	public void Check4ObjectsAhead(){
		// After a win the hero always stands; otherwise it stands exactly while an obstacle blocks
		// the lines ahead.
		if (!isWinner) {
			if (IsObsticleAhead ()) {
				isStanding = true;
			} else {
				isStanding = false;
			}
		} else {
			isStanding = true;
		}

		HeroAnim.SetBool ("isStanding", isStanding);
	}
		
	void Run(){
		HeroAnim.SetBool ("isStanding", false);
		isMoving = true;
		State = state.Running;
	}

	void Fall(){
		State = state.Falling;
		if (Stop != null)
			Stop ();
		isMoving = false;
		HeroAnim.SetTrigger ("Fall");
		Check4ObjectsAhead ();
	}

	void PlayEffect(bool isFarhit = true){
		string name = string.Empty;
		// The suffix picks the sound: for example, bat with isFarhit false plays "bt_1", and a far
		// hit plays "bt_2".
		switch (Type) {
		case HeroType.super:
			name = "su_2";
			if (!isFarhit)
				name = "su_1";
			break;
		case HeroType.bat:
			name = "bt_2";
			if (!isFarhit)
				name = "bt_1";
			break;
		case HeroType.spider:
			name = "sp_2";
			if (!isFarhit)
				name = "sp_1";
			break;
		case HeroType.hulk:
			name = "hk_2";
			if (!isFarhit)
				name = "hk_1";
			break;
		case HeroType.iron:
			name = "im_2";
			if (!isFarhit)
				name = "im_1";
			break;
		}
		AudioController.PlaySound (name);
	}

	void CloseHitAct(){
		if (State != state.Falling) {
			HeroAnim.SetTrigger ("Hit");// Hit
			State = state.CloseHit;
			CloseShotParticles.Play ();
			PlayEffect (false);
		}
	}

	bool FarHit(Obsticle obj){
		float AnimDuration = 0;
		if (Empty == null)
			Empty = new GameObject ("Target Touch FarHit");
		Transform target = Empty.transform;
		if (obj != null)
			target = obj.GetPositionForAFarShot ();
		// A shot needs an idle or running, walked-in hero and a target more than 1 unit to its
		// right: with the hero at x = -6, a target at x = -5.5 fails because it is not above -5.
		if (State == state.Running || State == state.Standing) {
			if (initialized) {
				if (target.transform.position.x > transform.position.x + 1f) {
					HeroAnim.SetTrigger ("FarHit");
					State = state.FarHit;
					PlayEffect (true);
					// Per-type timing handed to the particle weapon: iron 0.2, super 0.4, the rest
					// 0.5.
					switch (Type) {
					case HeroType.super:
						AnimDuration = 0.4f;
						break;
					case HeroType.bat:
						AnimDuration = 0.5f;
						break;
					case HeroType.spider:
						AnimDuration = 0.5f;
						break;
					case HeroType.hulk:
						AnimDuration = 0.5f;
						break;
					case HeroType.iron:
						AnimDuration = 0.2f;
						break;
					}
					HeroParticleWeapons.Activate (target, AnimDuration);
					return true;
				}
			}
		}
		return false;
	}

	void WinAct(){
		// Deactivating the object runs OnDisable, which unsubscribes from taps and from LevelWon;
		// isWinner also silences Update's events.
		this.gameObject.SetActive (false);
		isWinner = true;
		isMoving = false;
		State = state.Standing;
		if (Stop != null)
			Stop ();
	}

	bool prewMoving;

	void Update () {
		// Events fire only on the frame in which isMoving differs from the previous frame, so
		// repeated Run calls raise Go just once.
		if (prewMoving != isMoving) {
			if (!isWinner) {
				if (isMoving) {
					if (Go != null)
						Go ();
				} else {
					if (Stop != null)
						Stop ();
				}
			}
		}
		prewMoving = isMoving;
	}
}
