// Stand-in for the Chartboost plug-in: the More Apps page is an object named MoreAppsPage; hiding it closes the page.
using System;
using UnityEngine;

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation();
	}

	public class Chartboost : MonoBehaviour {
		public static event Action<CBLocation> didDisplayMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;

		CBLocation m_location;

		public static void showMoreApps(CBLocation location) {
			new GameObject("MoreAppsPage").AddComponent<Chartboost>().m_location = location;
			didDisplayMoreApps?.Invoke(location);
		}

		void OnDisable() {
			didCloseMoreApps?.Invoke(m_location);
			Destroy(gameObject);
		}
	}
}
