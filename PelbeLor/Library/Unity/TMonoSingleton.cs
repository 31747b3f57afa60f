using UnityEngine;

namespace PelbeLor.Library.Unity {
	/// <summary>
	/// One instance per type, on its own GameObject named after the type and kept across levels. It is
	/// made on first use, and made again once that object has been destroyed.
	/// </summary>
	public abstract class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T> {
		static T s_instance;

		public static T Instance {
			get {
				Create();
				return s_instance;
			}
		}

		public static void Create() {
			if (s_instance != null) {
				return;
			}
			GameObject singleton = new GameObject(typeof(T).Name);
			DontDestroyOnLoad(singleton);
			s_instance = singleton.AddComponent<T>();
			s_instance.Initialize();
		}

		public abstract void Initialize();
	}
}
