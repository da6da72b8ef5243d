using UnityEngine;
using DG.Tweening;

public class GoToGameScript : MonoBehaviour
{

    private bool isMoving = false;
    public RectTransform Slider;
    public RectTransform Rotator;
    Sequence seq;
    bool sliderShown = true;
    public Vector2 sliderOffset = new Vector2(-8.5f, 0);
    public float sliderDeuration = 0.5f; 

    /// <summary>
    /// The menu starts counted as shown but placed one width to the right; the first ShowMenu
    /// toggles that flag.
    /// </summary>
    private void Start()
    {
        isMoving = false;
        sliderShown = true;
        if (Rotator != null)
        {
            Rotator.localRotation = Quaternion.identity;
        }
        if (Slider != null)
        {
            Slider.localPosition = Vector3.right * Slider.sizeDelta.x;
        }
    }

    /// <summary>
    /// Показать меню рекламы
    /// </summary>
    public void ShowMenu()
    {
        // A toggle in the middle of a move kills the old rotation so the two don't stack.
        if (seq != null && isMoving)
            seq.Kill();

        sliderShown = !sliderShown;
        isMoving = true;
        seq = DOTween.Sequence();
        if (Rotator != null)
            seq.Join(Rotator.DOLocalRotate(sliderShown ? new Vector3(0, 0, 360) : Vector3.zero, sliderDeuration, RotateMode.LocalAxisAdd));
        if (Slider != null)
        {
            Vector2 pos = sliderShown ? Vector2.zero : sliderOffset;
            // The slide runs outside seq, so isMoving can be cleared before the slide is done.
            Slider.DOLocalMoveX(sliderShown ? Slider.rect.width : 0, sliderDeuration)
            .SetEase(Ease.OutSine);
        }
        seq.AppendCallback(() =>
        {
            isMoving = false;
        });
    }

    /// <summary>
    /// Returns true when Escape was used to close the menu, false so the caller can handle it
    /// itself. sliderShown is false while the menu is open.
    /// </summary>
    public bool OnEsc()
    {
        if (!sliderShown)
        {
            ShowMenu();
            return true;
        }
        return false;
    }
}
