/*
 * Toggles a settings panel by scaling it between 0 and 1 with a DOTween animation, shows a blocker
 * while it is open, and closes it when CanvasBlocker reports a click. Every state change raises
 * OnSettingsShown with the new state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour 
{
	public delegate void Callback(bool is_shown);
	public static event Callback OnSettingsShown;

	private bool pannel_shown = false;
	public RectTransform pannel;
	public GameObject blocker;
	public float anim_duration = 0.2f;
	public Ease easing = Ease.InCubic;

	void Awake()
	{
		// Kept active; hiding relies on zero scale instead.
		pannel.gameObject.SetActive(true);
	}
	public void OnEnable()
	{
		// Every enable starts hidden without animation and raises OnSettingsShown(false).
		ShowPannel(false, false);
		CanvasBlocker.OnClick += OnBlockerClick;
	}
	public void OnDisable()
	{
		CanvasBlocker.OnClick -= OnBlockerClick;
	}
	private void OnBlockerClick()
	{
		ShowPannel(false);
	}
	private void ShowPannel(bool param, bool use_tween = true)
	{
		pannel_shown = param;
		if (use_tween)
		{
			pannel.DOScale(pannel_shown ? 1 : 0, anim_duration).SetEase(easing);
		}
		else
		{
			pannel.localScale = pannel_shown ? Vector3.one : Vector3.zero;
		}
		blocker.SetActive(pannel_shown);
		if (OnSettingsShown != null){
			OnSettingsShown(pannel_shown);
		}
	}

	public void OpenSettingsPannel()
	{
		ShowPannel(!pannel_shown, true);
	}
}
