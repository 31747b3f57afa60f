/*
 * Creates one medium-rectangle AdMob banner at the screen's center that can be shown and hidden,
 * and can make a further banner on request. It also opens Chartboost's More Apps page and passes
 * that page's display and close events on to callbacks the game sets.
 */
using System;
using UnityEngine;
using ChartboostSDK;
using PelbeLor.Library.Unity;

/// <summary>
/// AdMob banners and Chartboost's More Apps page.
/// </summary>
public class SPASAdManager : TMonoSingleton<SPASAdManager> {
	GoogleMobileAdBanner m_middleBanner;
	Action<CBLocation> m_didDisplayMoreApps;
	Action<CBLocation> m_didCloseMoreApps;

	public override void Initialize() {
		m_middleBanner = GoogleMobileAd.CreateAdBanner(TextAnchor.MiddleCenter, GADBannerSize.MEDIUM_RECTANGLE);
		// The lambdas read the fields when the event fires, so a callback set after Initialize
		// still takes effect; it must be set before the event fires.
		Chartboost.didDisplayMoreApps += location => m_didDisplayMoreApps(location);
		Chartboost.didCloseMoreApps += location => m_didCloseMoreApps(location);
	}

	public void ShowAdMobBanner(TextAnchor anchor, GADBannerSize size) {
		// The banner made here is not kept, so later calls cannot reach it.
		GoogleMobileAd.CreateAdBanner(anchor, size).Show();
	}

	public void ShowAdMobMiddleBanner() {
		m_middleBanner.Show();
	}

	public void HideAdMobMiddleBanner() {
		m_middleBanner.Hide();
	}

	public void ShowChartBoostMoreApps() {
		Chartboost.showMoreApps(CBLocation.Default);
	}

	public void SetDidDisplayMoreAppsCallback(Action<CBLocation> callback) {
		m_didDisplayMoreApps = callback;
	}

	public void SetDidCloseMoreAppsCallback(Action<CBLocation> callback) {
		m_didCloseMoreApps = callback;
	}
}
