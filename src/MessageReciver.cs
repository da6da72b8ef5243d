/*
 * While enabled, answers IntroController.StartMessage by turning the background white, blinking
 * the message, and then drifting and enlarging the cloud.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageReciver : MonoBehaviour {

    public SpriteRenderer Back;
    public SpriteRenderer Message;
    public Transform Cloud;

    private void OnEnable() {
        IntroController.StartMessage += ReciveMessage;
    }

    private void OnDisable() {
        IntroController.StartMessage -= ReciveMessage;
    }

    private void ReciveMessage() {
        Back.color = Color.white;
        // Six 0.5 s yoyo loops fade out and in three times, about 3 s, before the cloud moves.
        Message.DOFade(0,0.5f).SetLoops(6,LoopType.Yoyo).OnComplete(() =>{
            CloudAppear();
        });
    }

    private void CloudAppear(){
        // Moves 4 left and 1.5 up from the current local position, with z fixed at 0.2.
        Vector3 NewPos = new Vector3(Cloud.localPosition.x - 4.0f,Cloud.localPosition.y + 1.5f,0.2f);
        Cloud.DOLocalMove(NewPos,2f);
        Cloud.DOScale(Vector3.one * 1.5f,2f);
    }
}
