using UnityEngine;

namespace Seltaria.Internal
{
	/// <summary>
	/// Pumps the native answers once a frame, from an object kept across levels.
	/// </summary>
	internal class SeltariaSDKManager : MonoBehaviour
	{
		private static SeltariaSDKManager _manager;

		public static void Initialize()
		{
			if (_manager != null)
			{
				return;
			}

			GameObject managerObject = new GameObject("SeltariaSDKManager");
			Object.DontDestroyOnLoad(managerObject);
			_manager = managerObject.AddComponent<SeltariaSDKManager>();
		}

		void Update()
		{
			SeltariaSDK.Instance._sdkNativeLibrary.UpdateCallback();
		}
	}
}
