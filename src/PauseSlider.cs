/*
 * Drives a sliding pause menu. KeyListener events and OnEsc call ShowMenu, which flips the shown
 * state, toggles the fade, raises PauseButtonPressed and tweens the slider to sliderOffset or back
 * to zero. A slide in progress is killed before a new one starts. OnSliderMoveComplete clears
 * isMoving, disables the fade collider once the menu is hidden and raises PauseSliderFinished.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public partial class PauseSlider : MonoBehaviour {

	public Vector2 sliderOffset = new Vector2 (-8.5f, 0);
	public float sliderDeuration = 0.5f;
	private bool sliderShown = false;
	private bool isMoving = false;
	public Image Fade;
	public Collider FadeColl;
	public RectTransform Slider;
	private Sequence seq;

    public delegate void CallBack();
    public static event CallBack PauseButtonPressed;
    public static event CallBack PauseSliderFinished;

	void Start () {
		isMoving = sliderShown = false;
		if (Slider != null)
			Slider.localPosition = Vector3.zero;
	}

	protected virtual void OnEnable ()	
    {
		KeyListener.OnKeyPressed += EscPressed;
	}

	protected virtual void OnDisable ()	
    {
		KeyListener.OnKeyPressed -= EscPressed;
	}
    /// <summary>
    /// Ignores which key was pressed, so every OnKeyPressed event toggles the menu.
    /// </summary>
    private void EscPressed(KeyCode k)
    {
        ShowMenu();
    }

	/// <summary>
	/// Closes the menu only when it is shown, and reports whether it did.
	/// </summary>
	public bool OnEsc () {
        if (sliderShown)
        {
            ShowMenu();
            return true;
        }
        return false;
	}

	/// <summary>
	/// Slides the menu in or out and toggles the pause; the tweens run while the time scale is 0.
	/// </summary>
	public void ShowMenu () {
		if (seq != null && isMoving)
			seq.Kill ();

		sliderShown = !sliderShown;
		isMoving = true;
		Fade.enabled = sliderShown;
		// The collider turns on at once when opening, but turns off only after the slide-out
		// finishes.
		if (sliderShown)
			FadeColl.enabled = true;
		// Raised before the slide starts, on both opening and closing.
		if (PauseButtonPressed != null)
			PauseButtonPressed ();
		seq = DOTween.Sequence ().SetUpdate (true);
		if (Slider != null)
			seq.Join (Slider.DOLocalMove (sliderShown ? (Vector3)sliderOffset : Vector3.zero, sliderDeuration).SetEase (Ease.OutSine).SetUpdate (true));
		seq.AppendCallback (OnSliderMoveComplete);
	}

	void OnSliderMoveComplete(){
		isMoving = false;
		if (!sliderShown)
			FadeColl.enabled = false;
        if (PauseSliderFinished != null)
            PauseSliderFinished();
	}
}
