/*
 * Drives a hatch. Open, which Start runs, makes Collider solid, slides Krushka to local x −2.5 and
 * loops the water clip on Source; Close disables Collider, slides Krushka back and stops both the
 * water and the loop.
 */
using DG.Tweening;
using UnityEngine;

public class LukScript : MonoBehaviour {
    public Collider2D Collider;
    public Transform Krushka;
    public ParticleSystem Water;
    public AudioSource Source;
    public void Open() {
        Collider.isTrigger = false;
       
        // The water starts only when the slide finishes, 0.5 s later.
        Krushka.DOLocalMoveX(-2.5f, 0.5f).OnComplete(delegate{ Water.Play(); });
       
        
        AudioController.PlaySound("wt_hatch_open");
        AudioClip WaterLoop = LanguageAudio.GetSoundByName("wt_water_loop");
        if (WaterLoop != null) {
            AudioController.PlayStream(Source, WaterLoop, true);
        }
    }

    void Start() {
        Open();
    }

    public void Close() {
        Collider.enabled = false;
        Water.Stop();
        Krushka.DOLocalMoveX(0,0.5f).OnComplete(delegate {});
        AudioController.PlaySound("wt_hatch_close");
        AudioController.StopStream(Source);
    }

    void FixedUpdate() {
        if (transform.position.x < PNGetScreen.left - 2.0f) {
            Destroy(this.gameObject);
        }
    }
}
