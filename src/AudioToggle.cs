/*
 * Binds a UI Toggle to one of three GameSettings switches, with the toggle shown on when that
 * setting is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioToggle : MonoBehaviour
{

    public enum Toggles
    {
        Music,
        Sounds,
        Vibro
    }

    public Toggles ToggleType;

    private Toggle toggle_cmp;

    // Use this for initialization
    void Start()
    {
        toggle_cmp = GetComponent<Toggle>();
        bool param = false;

        switch (ToggleType)
        {
            case Toggles.Music: param = !GameSettings.IsMusicEnabled();
                break;
            case Toggles.Sounds: param = !GameSettings.IsSoundsEnabled();
                break;
            case Toggles.Vibro: param = !GameSettings.IsVibroEnabled();
                break;
        }

        // The listeners are swapped out while isOn is set, so showing the stored value does not
        // call Action and write it back.
        Toggle.ToggleEvent e = toggle_cmp.onValueChanged;
        toggle_cmp.onValueChanged = new Toggle.ToggleEvent();
        toggle_cmp.isOn = param;
        toggle_cmp.onValueChanged = e;
    }

    public void Action(bool param)
    {
        Debug.Log("Toggle action = " + ToggleType.ToString());
        switch (ToggleType)
        {
            // param is inverted again, matching Start: a checked toggle turns the setting off.
            case Toggles.Music: GameSettings.EnableMusic(!param);
                break;
            case Toggles.Sounds: GameSettings.EnableSounds(!param);
                break;
            case Toggles.Vibro: GameSettings.EnableVibro(!param);
                break;
        }
    }
}
