/*
 * Starts scenes through Play and checks the ads, billing, store link and news window by the
 * printed "[billing]", "[ads]", "[url]" and "[analytics]" lines and by object states. A plain
 * click on NoAds fails, while SimulatePurchaseForTest takes the success path and raises
 * OnAdsDisabled. A restart with kept prefs then shows whether the purchase was saved.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StoreTests
	{
		[Fact]
		public void NoAdsPurchaseFailsUnpaidAndInterstitialsWaitForTheBannerTime()
		{
			Play.Start();
			Play.Click("NoAds");
			Assert.True(Play.Printed("[billing] purchase admob"));
			// An unpaid purchase prints the request and then the failure, so ads stay on and the
			// NoAds button stays shown.
			Assert.True(Play.Printed("purchaseFailedEvent"));
			Assert.False(ManagerGoogle.Instance.IsAdmobDisabled());
			Assert.True(Play.Find("NoAds").activeSelf);

			// No interstitial before 30 s have passed; one after the wait; right after showing
			// one, the next is refused again.
			Assert.False(ManagerGoogle.Instance.ShowFullscreenBanner());
			Play.Do("wait 30");
			Assert.True(ManagerGoogle.Instance.ShowFullscreenBanner());
			Assert.True(Play.Printed("[ads] interstitial"));
			Assert.False(ManagerGoogle.Instance.ShowFullscreenBanner());
			// Back in the intro, its new manager goes and the first one stays.
			ManagerGoogle first = ManagerGoogle.Instance;
			// Going to another scene and back makes the intro build a second manager, which must
			// not replace the first.
			Play.Do("scene PlayGround_Water", "scene Intro");
			Assert.Same(first, Object.FindObjectOfType<ManagerGoogle>());
			Assert.Single(Object.FindObjectsOfType<ManagerGoogle>());
		}

		[Fact]
		public void APurchaseMadeToSucceedTurnsAdsOff()
		{
			Play.Start();
			bool disabled = false;
			ManagerGoogle.Callback off = () => disabled = true;
			ManagerGoogle.OnAdsDisabled += off;
			// The simulated purchase of the ads SKU takes the success path, so OnAdsDisabled fires
			// and interstitials are refused at once.
			OnePF.OpenIAB.SimulatePurchaseForTest(BillingManager.SKU_ADMOB);
			ManagerGoogle.OnAdsDisabled -= off;
			Assert.True(disabled);
			Assert.True(ManagerGoogle.Instance.IsAdmobDisabled());
			Assert.False(ManagerGoogle.Instance.ShowFullscreenBanner());
			Play.Start(keepSettings: true);
			// After a restart with kept prefs the button is hidden, so the purchase was saved.
			Assert.False(Play.Find("NoAds").activeSelf);
		}

		[Fact]
		public void StoreButtonOpensTheStorePageAndMoreGamesSlidesInAndOut()
		{
			Play.Start();
			Play.Click("Store_puzzles");
			Assert.True(Play.Printed("[url] market://details?id=com.example.puzzles"));
			Assert.True(Play.Printed("[analytics]"));

			Transform slider = Play.Find("Slider").transform;
			float hidden = slider.localPosition.x;
			Play.Click("MoreGamesButton");
			Play.Do("wait 1");
			// The precision argument 2 compares to two decimal places, so the slider must stop at
			// x 0 shown and return to its start x.
			Assert.Equal(0, slider.localPosition.x, 2);
			Play.Click("MoreGamesButton");
			Play.Do("wait 1");
			Assert.Equal(hidden, slider.localPosition.x, 2);
		}

		[Fact]
		public void NewsButtonsShowAndHideTheWindowOnlyForAPressReleasedOnThem()
		{
			Play.Start("Push");
			Vector3 news = Play.Find("News").transform.position;
			// The press starts on News but is released 3 units to the right, so the window stays
			// closed.
			Play.Do($"tap {news.x} {news.y} {news.x + 3} {news.y}");
			Assert.False(Play.Find("NewsWindow").activeSelf);
			// A tap one unit above News misses it and also leaves the window closed.
			Play.Do($"tap {news.x} {news.y + 1}");
			Assert.False(Play.Find("NewsWindow").activeSelf);
			Play.Do("tapobj News");
			Assert.True(Play.Find("NewsWindow").activeSelf);
			Play.Do("tapobj Exit");
			Assert.False(Play.Find("NewsWindow").activeSelf);

			Vector3 aligned = Play.Find("AlignedElement").transform.position;
			// The aligned element sits one unit in from the screen's right and top edges.
			Assert.Equal(PNGetScreen.right - 1, aligned.x, 2);
			Assert.Equal(PNGetScreen.top - 1, aligned.y, 2);
		}
	}
}
