/*
 * Opens the Android market page for BundleID and logs the visit as a MoreGames analytics event.
 */
using UnityEngine;

public class ButtonGoToGame : MonoBehaviour
{
    public string BundleID;

    public void ContinueButton()
    {
        Application.OpenURL("market://details?id=" + BundleID);
        GoogleAnalytics.Instance.LogEvent("OpenURL: " + BundleID, "MoreGames", string.Empty, 0);
    }
}
