// Stand-in for the Unity engine (UnityEngine): the player loop, levels, Resources, PlayerPrefs, input and time. The host drives it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, OSXPlayer, OSXDashboardPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage { Chinese, English, Japanese, Korean, Thai }

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Ended }

	public enum TextAnchor { MiddleCenter, LowerCenter }

	public static class Application {
		static Dictionary<string, Action> s_levels = new Dictionary<string, Action>();
		static string s_pendingLevel;

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// The language of the process's culture (the shell's LANG).
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName) {
				case "ko": return SystemLanguage.Korean;
				case "ja": return SystemLanguage.Japanese;
				case "zh": return SystemLanguage.Chinese;
				case "th": return SystemLanguage.Thai;
				default: return SystemLanguage.English;
				}
			}
		}

		/// <summary>
		/// Host: registers the builder that makes a level's objects, as a scene asset would.
		/// </summary>
		public static void AddLevel(string name, Action builder) {
			s_levels[name] = builder;
		}

		/// <summary>
		/// The level is loaded at the start of the next frame.
		/// </summary>
		public static void LoadLevel(string name) {
			s_pendingLevel = name;
		}

		static void LoadPendingLevel() {
			Action builder = s_levels[s_pendingLevel];
			s_pendingLevel = null;
			DestroyRoots(go => !go.m_kept);
			List<GameObject> made = Object.s_made = new List<GameObject>();
			builder();
			Object.s_made = null;
			foreach (GameObject go in made.Where(go => Object.s_scene.Contains(go))) {
				foreach (MonoBehaviour behaviour in go.m_components.OfType<MonoBehaviour>().ToArray()) {
					behaviour.Enable();
				}
			}
		}

		static void DestroyRoots(Func<GameObject, bool> which) {
			foreach (GameObject go in Object.s_scene.Where(go => go.transform.parent == null && which(go)).ToArray()) {
				Object.DestroyNow(go);
			}
		}

		/// <summary>
		/// Host: the player has ended.
		/// </summary>
		public static bool hasQuit;

		/// <summary>
		/// The player ends: every object is destroyed.
		/// </summary>
		public static void Quit() {
			hasQuit = true;
			s_pendingLevel = null;
			DestroyRoots(go => true);
			Time.timeScale = 1;
		}

		/// <summary>
		/// Host: one frame of the player loop.
		/// </summary>
		public static void RunFrame() {
			if (s_pendingLevel != null) {
				LoadPendingLevel();
			}
			Object.FlushDestroy();
			Input.NextFrame();
			MonoBehaviour[] behaviours = Object.s_scene.SelectMany(go => go.m_components).OfType<MonoBehaviour>().Where(b => b.IsRunning).ToArray();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.m_started && b.IsRunning)) {
				behaviour.m_started = true;
				behaviour.Send("Start");
			}
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour behaviour in behaviours.Where(b => b.IsRunning)) {
					behaviour.Send("FixedUpdate");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b.IsRunning)) {
				behaviour.Send("Update");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b.IsRunning)) {
				behaviour.StepCoroutines();
			}
			Object.FlushDestroy();
		}
	}

	public static class Time {
		public static float timeScale = 1;

		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Screen {
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class Input {
		static HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		public static Vector3 mousePosition;

		/// <summary>
		/// Host: the key goes down in the next frame.
		/// </summary>
		public static void PressKey(KeyCode key) {
			s_pressed.Add(key);
		}

		internal static void NextFrame() {
			s_down = s_pressed;
			s_pressed = new HashSet<KeyCode>();
		}

		public static bool GetKeyDown(KeyCode key) {
			return s_down.Contains(key);
		}
	}

	public static class Debug {
		internal static int s_exceptionCount;

		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}

		public static void LogException(Exception exception) {
			s_exceptionCount++;
			Console.Error.WriteLine(exception);
		}
	}

	/// <summary>
	/// Kept in a JSON file that the host names; every change is written at once. A file that is not
	/// JSON opens as an empty store.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> s_values = new Dictionary<string, string>();
		static string s_file;

		public static void Open(string file) {
			s_file = file;
			s_values = new Dictionary<string, string>();
			if (File.Exists(file)) {
				try {
					s_values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
				}
				catch (JsonException) {
				}
			}
		}

		public static bool HasKey(string key) {
			return s_values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return HasKey(key) && int.TryParse(s_values[key], out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			return HasKey(key) ? s_values[key] : defaultValue;
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static void SetString(string key, string value) {
			s_values[key] = value;
			if (s_file != null) {
				File.WriteAllText(s_file, JsonSerializer.Serialize(s_values));
			}
		}
	}

	public class AsyncOperation {
		public bool isDone { get { return true; } }
	}

	public class ResourceRequest : AsyncOperation {
	}

	/// <summary>
	/// Text assets come from the Resources folder beside the program, prefabs from what the host
	/// registered, and any other asset is a blank placeholder named after the path's last part.
	/// </summary>
	public static class Resources {
		static Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// Host: made inside a level builder, the object leaves the scene and becomes a prefab.
		/// </summary>
		public static GameObject AddPrefab(string path, GameObject prefab) {
			LeaveScene(prefab);
			return s_prefabs[path] = prefab;
		}

		static void LeaveScene(GameObject go) {
			Object.s_scene.Remove(go);
			foreach (Transform child in go.transform.m_children) {
				LeaveScene(child.gameObject);
			}
		}

		public static Object Load(string path, Type type) {
			if (s_prefabs.ContainsKey(path)) {
				return s_prefabs[path];
			}
			string name = Path.GetFileName(path);
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
			if (file != null) {
				return new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
			}
			if (type == typeof(GameObject) || type == typeof(TextAsset)) {
				return null;
			}
			Object placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = name;
			return placeholder;
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		public static ResourceRequest LoadAsync(string path) {
			return new ResourceRequest();
		}

		/// <summary>
		/// Every object of the scene, inactive ones included.
		/// </summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object {
			return Object.s_scene.Cast<Object>().Concat(Object.s_scene.SelectMany(go => go.m_components)).OfType<T>().ToArray();
		}
	}
}
