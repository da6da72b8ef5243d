/*
 * A singleton that persists across scenes and drives ads and billing startup. Start runs Init,
 * which sets up billing and Admob, then applies the banner interval from the promo module.
 * Interstitials are rate-limited to at most one per bannertime seconds, measured from last_time.
 * Static events tell listeners when ads are disabled and when an interstitial opens or closes.
 */
using UnityEngine;

using FenveFen;

public class ManagerGoogle : MonoBehaviour
{
	public static ManagerGoogle Instance;

	public delegate void Callback();
	public static event Callback OnAdsDisabled;
	public static event Callback OnInterstitialShown;
	public static event Callback OnInterstitialClosed;

	public GameObject purchase_btn;

	/// <summary>
	/// This starts at 0, so with bannertime 30 the first interstitial is allowed only once
	/// Time.time reaches 30. ResetLastTime restarts the wait.
	/// </summary>
	private float last_time;
	/// <summary>
	/// This is a 30-second default. Start and OnBannerTimeUpdate overwrite it with the promo
	/// module's value.
	/// </summary>
	private float bannertime = 30.0f;

	private string inter_id_var = "ManagerGoogleSelInter";
	private string inter_id_data_var = "ManagerGoogleInterData";

	void Awake()
	{
		// The first instance survives scene loads. Duplicates are destroyed.
		if(Instance == null)
		{
			Instance = this;
			GameObject.DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void OnEnable()
	{
		PromoPlugin.PromoModule.OnBannerTimeUpdate += UpdateBannerTime;
		AdmobAdAgent.OnDismissScreenInterstitial += OnFullscreenbannerClosed;
	}

	public void OnDisable()
	{
		PromoPlugin.PromoModule.OnBannerTimeUpdate -= UpdateBannerTime;
		AdmobAdAgent.OnDismissScreenInterstitial -= OnFullscreenbannerClosed;
	}

	void UpdateBannerTime(float val)
	{
		this.bannertime = val;
	}
	
	public void ResetLastTime()
	{
		this.last_time = Time.time;
	}
	
	void Start()
	{
		this.Init();

		this.UpdateBannerTime(PromoPlugin.PromoModule.Instance.GetBannerTime());
	}

	/// <summary>
	/// Picks a random id from a comma-separated list and stores both the list and the pick. For
	/// example, "a,b,c" yields one entry, and the same data later returns the same stored id. Empty
	/// data returns an empty string.
	/// </summary>
	private string GetRandomInterID(string data)
	{
		string nw_inter = string.Empty;

		if(data.Length > 0)
		{
			if(data != PlayerPrefs.GetString(this.inter_id_data_var, string.Empty))
			{
				string[] split_ids = data.Split(',');
				
				if(split_ids.Length > 0)
				{
					// Random.Range with ints excludes the upper bound, so the index falls between
					// 0 and Length-1.
					nw_inter = split_ids[UnityEngine.Random.Range(0, split_ids.Length)];
				
					PlayerPrefs.SetString(this.inter_id_data_var, data);
					PlayerPrefs.SetString(this.inter_id_var, nw_inter);
					PlayerPrefs.Save();
				}
			}
			else
			{
				nw_inter = PlayerPrefs.GetString(this.inter_id_var);
			}
		}
		
		return nw_inter;
	}
	
	public void Init()
	{
		// This relies on BillingManager.Instance already being set by its own Awake. SKUs are
		// mapped before billing init.
		BillingManager.Instance.MapSKU();
		BillingManager.Instance.Init();
		AdmobManager.Instance.Init(false, false, string.Empty, string.Empty);

		if(this.purchase_btn != null && AdmobManager.Instance.isAdvertsDisabled)
		{
			this.purchase_btn.SetActive(false);
		}
	}
	
	public void InitFacebook()
	{
	}
	
	private void FacebookPost()
	{
	}
	
	public void FacebookButton()
	{
	}
	
	public void LoadInterstitialAd()
	{
		AdmobManager.Instance.LoadBanner(false);
	}
	
	public bool ShowFullscreenBanner()
	{
		if(!this.IsAdmobDisabled())
		{
			float cur_time = Time.time;
			
			// For example, with last_time 10 and bannertime 30, a call at 35 gives 25, which is
			// too soon, while a call at 40 shows the ad.
			if(cur_time - this.last_time >= this.bannertime)
			{
				if(AdmobManager.Instance.ShowInterstitial() == true)
				{
					// The timer moves only when the ad actually shows, so a failed attempt can
					// retry on the next call.
					this.last_time = cur_time;

					if(OnInterstitialShown != null)
					{
						OnInterstitialShown();
					}
					
					return true;
				}
			}
		}
		
		return false;
	}

	public void OnFullscreenbannerClosed()
	{
		if(OnInterstitialClosed != null)
		{
			OnInterstitialClosed();
		}
	}
	
	public void HideSmallBanner()
	{
		AdmobManager.Instance.HideBanner();
	}
	
	public void ShowSmallBanner()
	{
		if(!this.IsAdmobDisabled())
		{
			AdmobManager.Instance.ShowBanner();
		}
	}
	
	public void RepositionSmallBanner(AdmobAd.AdLayout layout)
	{
		if (!this.IsAdmobDisabled())
		{
			// Skips the call when the banner is already at the requested layout.
			if (AdmobManager.Instance.BannerAdPosition != layout)
			{
				AdmobManager.Instance.RepositionBanner(layout);
			}
		}
	}

	/// <summary>
	/// BillingManager calls this after a successful ad-removal purchase.
	/// </summary>
	public void DisableAdmob()
	{
		AdmobManager.Instance.DisableAllAds();

		if(OnAdsDisabled != null)
		{
			OnAdsDisabled();
		}
	}

	public bool IsAdmobDisabled()
	{
		return AdmobManager.Instance.isAdvertsDisabled;
	}
}
