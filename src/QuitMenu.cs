/*
 * Escape or Cancel toggles a quit dialog and OK quits the application. Showing fades a black
 * backdrop to 0.8 alpha while the panel slides from MenuShift to the centre, and hiding reverses
 * this. Start sets the hidden state first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class QuitMenu : MonoBehaviour
{
	bool                isMoving;
	bool                menuShown;
	public GraphicRaycaster PanelRaycaster;
	public RectTransform QuitMenuPanel;
	public Image        BackPanel;

	/// <summary>
	/// Offset of the hidden panel, 1000 units above its shown position at zero.
	/// </summary>
	Vector2             MenuShift     = new Vector2(0f, 1000);
	float				TargetAlpha = 0.8f;
	float                AnimationDuration = 0.25f;
	Sequence seq;

	public void ProcessKey(KeyCode key)
	{
		if (key == KeyCode.Escape)
		{
			ShowMenu();
		}
	}

	// Use this for initialization
	void Start()
	{
		BackPanel.gameObject.SetActive(false);
		PanelRaycaster.enabled = false;
		BackPanel.color = new Color(0f, 0f, 0f, 0f);
		QuitMenuPanel.localPosition = MenuShift;   
		isMoving = menuShown = false;
	}

	void OnEnable()
	{
		KeyListener.OnKeyPressed += ProcessKey;
	}

	void OnDisable()
	{
		KeyListener.OnKeyPressed -= ProcessKey;
	}

	public void OkPressed()
	{
		Application.Quit();
	}

	public void CancelPressed()
	{
		ShowMenu();
	}

	public void ShowMenu()
	{
		// A call during the animation is ignored; the sequence runs while the time scale is 0.
		if (isMoving)
			return;
		isMoving = true;
		// The flag flips before the animation, so it gives the direction: true means sliding in.
		menuShown = !menuShown;
		seq = DOTween.Sequence().SetUpdate(true);
		if (menuShown)
		{
			BackPanel.gameObject.SetActive(true);
			PanelRaycaster.enabled = true;
			seq.Append(BackPanel.DOFade(TargetAlpha, AnimationDuration).SetUpdate(true));
			seq.Join(QuitMenuPanel.DOLocalMove(Vector3.zero, AnimationDuration).SetUpdate(true));
		}
		else
		{
			// Clicks are blocked as soon as hiding starts, while the backdrop stays active until
			// its fade ends.
			PanelRaycaster.enabled = false;
			seq.Append(BackPanel.DOFade(0f, AnimationDuration).SetUpdate(true));
			seq.Join(QuitMenuPanel.DOLocalMove(MenuShift, AnimationDuration).SetUpdate(true));
			seq.AppendCallback(() => BackPanel.gameObject.SetActive(false));
		}
		// Runs last, after both tweens and any deactivation, and releases the isMoving lock.
		seq.AppendCallback(OnMenuMoveComplete);
	}

	void OnMenuMoveComplete()
	{
		isMoving = false;
	}
}
