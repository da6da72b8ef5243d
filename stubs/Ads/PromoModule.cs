// Stand-in for the promo plug-in (PromoPlugin.PromoModule), written for this project: it gives
// the default interstitial interval (30 s) and prints what it is asked with a "[promo]" prefix.
using System;

namespace PromoPlugin
{
	public class PromoModule
	{
		public static PromoModule Instance { get; } = new PromoModule();

#pragma warning disable CS0067 // no promo server here sends new banner times
		public static event Action<float> OnBannerTimeUpdate;
#pragma warning restore CS0067

		public float GetBannerTime()
		{
			UnityEngine.Engine.Print("[promo] banner time 30");
			return 30f;
		}
	}
}
