/*
 * A hanging spider obstacle whose size sets its behaviour: an x scale above 0.6 makes it big. Fall
 * drops it from its rope as a dynamic body pushed right. A small spider spins and crashes on its
 * next collision or second Fall. A big one gains mass, plays its fall animation and, on landing on
 * Ground, becomes a close-hit obstacle. CrashSpider raises Crash with the spider's transform and
 * scale, then removes the spider.
 */
using UnityEngine;
using DG.Tweening;

public class SpiderScr : MonoBehaviour {
	public delegate void Callback(Transform tra, float scale);
	public static event Callback Crash;
	public bool isLanded;
	Animator SpiderAnim;

	public GameObject Rope, Farhit;
	public BoxCollider2D ColliderFall, ColliderSit;
	public Rigidbody2D RBSpider;

	public bool isBig, isFalling;

	void Start(){
		SpiderAnim = GetComponent<Animator>();
		if (transform.localScale.x > 0.6f) {
			isBig = true;
			AudioController.PlaySound ("sp_big");
		} else {
			AudioController.PlaySound ("sp_small");
		}
	}

	public void Fall(){
		if (!isFalling) {
			isFalling = true;
			ColliderFall.enabled = false;
			Rope.SetActive (false);
			// The body may be unset in the inspector, so it is fetched on first use.
			if(RBSpider == null)
				RBSpider = gameObject.GetComponent<Rigidbody2D> ();
			RBSpider.isKinematic = false;
			AudioController.PlaySound ("sp_fight_big");
			RBSpider.AddForce (Vector2.right*100, ForceMode2D.Impulse);
			if (!isBig) {
				RBSpider.AddTorque (800);
			} else {
				RBSpider.mass = 60;
				SpiderAnim.SetTrigger ("Fall");
			}
		} else {
			if (!isBig) {
				CrashSpider ();
			}
		}
	}

	public Transform GetFarShootPos(){
		return Farhit.transform;
	}

	public void CrashSpider(){
		if (Crash != null)
			Crash (transform, transform.localScale.x);
		// A big spider shrinks to zero over 0.5 s before being destroyed; a small one is hidden at
		// once and destroyed 0.5 s later.
		if (isBig) {
			ColliderSit.enabled = false;
			RBSpider.isKinematic = true;
			AudioController.PlaySound ("sp_kill_big");
			transform.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InOutBounce).OnComplete (
				delegate {
					gameObject.SetActive (false);
					Destroy (gameObject);
				});
		} else {
			gameObject.SetActive (false);
			DOVirtual.DelayedCall (0.5f, delegate {
				Destroy (gameObject);
			});
			AudioController.PlaySound ("sp_kill");
		}
	}

	public void OnCollisionEnter2D(Collision2D collision){
		if (isBig) {
			if (collision.gameObject.tag.Equals ("Ground")) {
				isFalling = false;
				// Landing lets a tap strike the big spider once the hero is near.
				GetComponent<Obsticle> ().CloseHit = true;
            }
		} else {
			CrashSpider ();
		}
		if (collision.gameObject.tag.Equals ("Finish")) {
			gameObject.SetActive (false);
		}
		Vibration.Vibrate (30);
	}
}
