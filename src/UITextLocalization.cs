/*
 * Fills the attached Text with the LocalizationManager string for localization_key each time the
 * object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITextLocalization : MonoBehaviour {

    public string localization_key;

    public void OnEnable() {
        // An empty key skips the lookup and keeps the text as set.
        if (!localization_key.Equals(string.Empty)) {
            UpdateKey(localization_key);
        }
    }

    public void UpdateKey(string key){
        // When the manager isn't ready, this call leaves the text unchanged.
        if (LocalizationManager.is_ready){
            Text text = GetComponent<Text>();
            text.text = LocalizationManager.Instance.GetString(key);
        }
    }

}
