using System;
using UnityEngine;
using ChartboostSDK;
using PelbeLor.Library.Unity;

/// <summary>
/// AdMob banners and Chartboost's More Apps page.
/// </summary>
public class SPASAdManager : TMonoSingleton<SPASAdManager> {
	GoogleMobileAdBanner m_banner;
	GoogleMobileAdBanner m_middleBanner;
	Action<CBLocation> m_didDisplayMoreApps;
	Action<CBLocation> m_didCloseMoreApps;

	public override void Initialize() {
		m_middleBanner = GoogleMobileAd.CreateAdBanner(TextAnchor.MiddleCenter, GADBannerSize.MEDIUM_RECTANGLE);
		Chartboost.didDisplayMoreApps += location => m_didDisplayMoreApps(location);
		Chartboost.didCloseMoreApps += location => m_didCloseMoreApps(location);
	}

	public void ShowAdMobBanner(TextAnchor anchor, GADBannerSize size) {
		m_banner = GoogleMobileAd.CreateAdBanner(anchor, size);
		m_banner.Show();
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
