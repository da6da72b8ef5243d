/*
 * Drives a water outlet. Open, which Start runs, makes Collider solid, starts the water particles,
 * turns Kran to 270° and loops the water clip on Source; Close undoes each of these steps.
 */
using UnityEngine;
using DG.Tweening;
using FenveFen;

public class KranScript : MonoBehaviour{

	public Collider2D Collider;
    public ParticleSystem Water;
	public Transform Kran;

	public AudioSource Source;

	public void Open(){
		Collider.isTrigger = false;
		Water.Play();
		Kran.DORotate(Vector3.forward*270, 1.0f);
        AudioController.PlaySound("wt_valve");
        AudioClip WaterLoop = LanguageAudio.GetSoundByName("wt_water_loop");
        if (WaterLoop != null)
        {
            AudioController.PlayStream(Source, WaterLoop, true);
        }
	}

	void Start(){
		Open();
	}

	public Transform GetFarShootPos(){
		return Kran;
	}

	public void Prepare(){
		Collider.enabled = false;
	}

	public void Close() {
		Collider.isTrigger = true;
		Water.Stop();
		Kran.DORotate(Vector3.zero, 1.0f);
        AudioController.PlaySound("wt_valve");
        AudioController.StopStream(Source);
    }

	/// <summary>
	/// The object is destroyed once it is more than 2 units left of PNGetScreen.left.
	/// </summary>
	void FixedUpdate() {
        if (transform.position.x < PNGetScreen.left - 2.0f)
        {
            Destroy(this.gameObject);
        }
	}
}
