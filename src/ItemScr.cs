/*
 * Makes a sprite item tappable: while enabled it hears LeanTouch finger-downs, raycasts each one,
 * and raises the static TappedObject event with its Name and itself when its own collider is hit.
 * Listeners can then swap its sprite, show a timed hint finger, or make it the winner, which ends
 * tap reporting and plays a rise, spin and grow animation.
 */
using UnityEngine;
using DG.Tweening;
using Lean;

public class ItemScr : MonoBehaviour {

    private SpriteRenderer Rend;
    public bool winner;
    public LayerMask LayerMask = Physics.DefaultRaycastLayers;
    public GameObject  Finger;
    public string Name = "777";
    /// <summary>
    /// Stops repeated ShowFinger calls from starting overlapping hide timers during the 1.5 s
    /// display.
    /// </summary>
    private bool isFingerShown;
    private Vector3 NewPos;

    // #region DELEGATE && EVENTS

    public delegate void CallBack(string str,ItemScr Scr);
    public static event CallBack TappedObject;

    public delegate void CallBackWin();
    public static event CallBackWin FinishedAnimations;

    // #endregion

    private void Awake() {
        Rend = GetComponent<SpriteRenderer>();
    }

    public Transform GetTransform(){
        return transform;
    }

    public void ChangeTo(Sprite Sp) {
        // The sprite is swapped only after the half-second fade-out, so the new sprite never shows
        // at full opacity; the item also returns to its parent's origin at 1.5x scale.
        Rend.DOFade(0,0.5f).OnComplete(() =>{
            Rend.sprite = Sp;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one * 1.5f;
            Name = Sp.name;
            Rend.DOFade(1,0.5f);
        });
    }

    public void SetSprite(Sprite Sp) {
        Rend.sprite = Sp;
        Name = Sp.name;
    }

    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerDown += OnFingerDown;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerDown -= OnFingerDown;
    }

    public void ShowFinger() {
        if (!isFingerShown) {
            isFingerShown = true;
            Finger.SetActive(true);
            // The final true makes the delay ignore Time.timeScale, so the hint still hides while
            // the game is paused.
            DOVirtual.DelayedCall(1.5f,() =>{
                Finger.SetActive(false);
                isFingerShown = false;
            },true);
        }
    }

    public void OnFingerDown(LeanFinger finger){
        if (!winner) {
            Ray ray = finger.GetRay();
            RaycastHit hit = new RaycastHit();
            // Only the first collider on LayerMask along the ray counts, so an item behind another
            // collider is not reported.
            if(Physics.Raycast(ray,out hit, Mathf.Infinity,LayerMask)) {
                if(hit.collider.gameObject == this.gameObject){
                    TappedObject(Name,this);
                }
            }
        }
    }

    public void Winner(float time) {
        winner = true;
        // Spin and grow start with the rise; FastBeyond360 plays a full turn, and the bounce scale
        // ends halfway through.
        transform.DOLocalMoveY(transform.localPosition.y + 2,time).OnStart(() => {
            transform.DORotate(Vector3.forward * 360, time,RotateMode.FastBeyond360);
            transform.DOScale(2f,time * 0.5f).SetEase(Ease.OutBounce);
        });
    }

}
