/*
 * Ties a UI Toggle to one language: Start turns the toggle on when that language is current, and
 * SetLang makes it current.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangToggle : MonoBehaviour
{
    public Languages.Language lang;

    public void SetLang()
    {
        Languages.SetLanguage(lang);
    }

    private void Start()
    {
        Toggle tog = GetComponent<Toggle>();
        if (tog)
        {
            if (Languages.GetLanguage() == lang)
                tog.isOn = true;
        }
        else
            Debug.LogError("WARNING: Toggle not attached to " + name);
    }
}
