/*
 * ShowLoading instantly shows a half-transparent panel and opaque text, and enables the raycaster.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class Loading : MonoBehaviour {

    public GraphicRaycaster Gr;
    public Image Panel;
    public Text LoadingTxt;

    public void ShowLoading() {
        Panel.DOFade(0.5f,0);
        LoadingTxt.DOFade(1,0);
        Gr.enabled = true;
    }
}
