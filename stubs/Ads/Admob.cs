// Stand-in for the AdMob ads plug-in (AdmobManager, AdmobAd, AdmobAdAgent), written for this
// project: no ads are shown; it prints what it is asked to do with an "[ads]" prefix and keeps
// the no-ads flag in PlayerPrefs ("isAdvertsDisabled").
using System;
using UnityEngine;

public class AdmobManager
{
	const string DisabledKey = "isAdvertsDisabled";

	public static AdmobManager Instance { get; } = new AdmobManager();

	public AdmobAd.AdLayout BannerAdPosition { get; private set; } = AdmobAd.AdLayout.Bottom_Centered;

	public bool isAdvertsDisabled
	{
		get { return PlayerPrefs.GetInt(DisabledKey, 0) == 1; }
		set { PlayerPrefs.SetInt(DisabledKey, value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public void Init(bool testMode, bool autoLoadBanner, string bannerId, string interstitialId)
	{
		UnityEngine.Engine.Print("[ads] init");
	}

	public void LoadBanner(bool showWhenLoaded)
	{
		UnityEngine.Engine.Print("[ads] load banner");
	}

	/// <summary>Returns true when an interstitial was shown, i.e. when ads are on.</summary>
	public bool ShowInterstitial()
	{
		if (isAdvertsDisabled) return false;
		UnityEngine.Engine.Print("[ads] interstitial");
		return true;
	}

	public void ShowBanner() { UnityEngine.Engine.Print("[ads] show banner"); }

	public void HideBanner() { UnityEngine.Engine.Print("[ads] hide banner"); }

	public void RepositionBanner(AdmobAd.AdLayout layout)
	{
		BannerAdPosition = layout;
		UnityEngine.Engine.Print("[ads] banner at " + layout);
	}

	public void DisableAllAds()
	{
		isAdvertsDisabled = true;
		UnityEngine.Engine.Print("[ads] all ads disabled");
	}
}

public static class AdmobAd
{
	public enum AdLayout { Top_Left, Top_Centered, Top_Right, Middle_Centered, Bottom_Left, Bottom_Centered, Bottom_Right }
}

public static class AdmobAdAgent
{
	/// <summary>Raised when the user closes an interstitial; no interstitial is really shown here.</summary>
	public static event Action OnDismissScreenInterstitial;
}
