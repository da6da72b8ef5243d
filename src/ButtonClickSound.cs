/*
 * Plays a click sound and a short vibration each time PlaySound runs.
 */
using UnityEngine;

public class ButtonClickSound : MonoBehaviour {

    private string ClickSound = "Button - Click";

    public void PlaySound()
    {
        AudioController.PlaySound(ClickSound);
        Vibration.Vibrate(10);
    }
}
