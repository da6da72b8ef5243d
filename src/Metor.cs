/*
 * Runs a falling hazard that physics drops once Fall is called. On its first collision it reports
 * itself through the static Crash event, plays a sound and a short vibration, then destroys its
 * object after a delay. Init must run before Fall, because the scale it sets decides mass, gravity
 * and whether a ground hit leaves a crater.
 */
using UnityEngine;
using System;
using DG.Tweening;
public class Metor : MonoBehaviour {

	public Collider2D Coll;
	public SpriteRenderer MeteorSprite;
	private float Y1, Y2;
	private float MaxScale=0.9f;
	private bool isCrashed;
	public static event Callback Crash;
	public delegate void Callback(Transform tr,float scale,bool crater);
	public delegate void Callback1(Metor Meteor);
	/// <summary>
	/// Mass is doubled and multiplied by the scale, e.g. mass 1 with scale 0.5 stays 1. Scales of
	/// 0.8 or less also get gravity scale 1.
	/// </summary>
	public void Init(float _Y1,float _Y2,float _MaxScale){
		Y1 = _Y1;	Y2 = _Y2;	MaxScale = _MaxScale;
		if (MaxScale <= 0.8f) {
			gameObject.GetComponent<Rigidbody2D> ().gravityScale = 1f;
		}
		GetComponent<Rigidbody2D> ().mass = (GetComponent<Rigidbody2D> ().mass * 2)*MaxScale;
		transform.localScale = Vector3.one * MaxScale;
	}
	public void Fall(){
		gameObject.SetActive (true);
		gameObject.GetComponent<Rigidbody2D>().isKinematic=false;
		gameObject.GetComponent<Rigidbody2D>().AddTorque(UnityEngine.Random.Range(30,120));
		gameObject.GetComponent<Rigidbody2D>().angularVelocity=UnityEngine.Random.Range(-800,-300);
	}

	/// <summary>
	/// Turning the collider off first stops a second contact from crashing again. A ground hit at
	/// scale 0.6 or more reports a crater; any other hit never does.
	/// </summary>
	public void CrashMeteor(bool grounded=false){
		isCrashed = true;Coll.enabled = false;
		Vibration.Vibrate (30);
		if (grounded) {
			bool crater = MaxScale >= 0.6f;
			if (Crash != null) {
				Crash (transform, MaxScale,crater);
			}
			if (crater) {
				AudioController.PlaySound ("mt_boom_big");
			} else {
				AudioController.PlaySound ("mt_boom_small");
			}
			// The sprite fades over 0.1 s, and LateDestroy then waits another 0.3 s.
			MeteorSprite.DOFade (0, 0.1f).SetEase (Ease.Linear).OnComplete(delegate {
				LateDestroy();
			});
		} else {
			if (Crash != null) {
				Crash (transform, MaxScale,false);
			}
			AudioController.PlaySound ("mt_fight");
			gameObject.SetActive (false);
			LateDestroy ();
		}
	}
	private void LateDestroy(){
		// Destruction waits 0.3 s on a DOTween delayed call.
		DOVirtual.DelayedCall (0.3f, delegate {
			Destroy(gameObject);
		});
	}
	public void OnCollisionEnter2D(Collision2D collision){
		// Only objects tagged "Ground" count as a grounded crash.
		if (collision.gameObject.tag.Equals ("Ground")) {
			CrashMeteor(true);	
		} else {
			CrashMeteor(false);
		}
	}
	private void dz(){
		LateDestroy ();
	}
}
