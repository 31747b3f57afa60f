// Stand-in for the Unity engine (UnityEngine): objects, the GameObject/Transform tree and the messages Unity sends by reflection. No renderer, no physics solver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal static List<GameObject> s_scene = new List<GameObject>();
		internal static List<GameObject> s_made;
		static List<GameObject> s_pendingDestroy = new List<GameObject>();

		internal bool m_destroyed;
		string m_name;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static Object Instantiate(Object original) {
			// Only a GameObject can be cloned here, so passing a component throws
			// InvalidCastException, while Unity also clones a component's whole object.
			GameObject clone = Clone((GameObject)original, null);
			clone.name = original.name + "(Clone)";
			if (clone.activeInHierarchy) {
				GameObject.Activate(clone, true);
			}
			return clone;
		}

		static GameObject Clone(GameObject source, Transform parent) {
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.m_active = source.m_active;
			clone.transform.m_parent = parent;
			if (parent != null) {
				parent.m_children.Add(clone.transform);
			}
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component component in source.m_components.Skip(1)) {
				Component copy = (Component)component.MemberwiseClone();
				copy.m_gameObject = clone;
				MonoBehaviour behaviour = copy as MonoBehaviour;
				if (behaviour != null) {
					behaviour.m_awoken = behaviour.m_enabled = behaviour.m_started = false;
					behaviour.m_coroutines = new List<IEnumerator>();
				}
				clone.m_components.Add(copy);
			}
			foreach (Transform child in source.transform.m_children) {
				Clone(child.gameObject, clone.transform);
			}
			return clone;
		}

		/// <summary>
		/// As in Unity, the object goes at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			// Accepts only a GameObject, so destroying a component throws InvalidCastException,
			// while Unity removes just that component.
			s_pendingDestroy.Add((GameObject)obj);
		}

		internal static void FlushDestroy() {
			while (s_pendingDestroy.Count > 0) {
				GameObject[] pending = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (GameObject go in pending) {
					DestroyNow(go);
				}
			}
		}

		internal static void DestroyNow(GameObject go) {
			if (go.m_destroyed) {
				return;
			}
			if (go.activeInHierarchy) {
				GameObject.Activate(go, false);
			}
			go.transform.m_parent?.m_children.Remove(go.transform);
			foreach (Transform child in go.transform.m_children.ToArray()) {
				DestroyNow(child.gameObject);
			}
			// Unity also sends OnDestroy to each script being destroyed; this stub sends only
			// OnDisable, through Activate above.
			go.m_destroyed = true;
			go.m_components.ForEach(component => component.m_destroyed = true);
			s_scene.Remove(go);
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).m_kept = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			// Only components are gathered, so asking for GameObject gives an empty array, while
			// Unity returns the active objects themselves.
			return s_scene.Where(go => go.activeInHierarchy).SelectMany(go => go.m_components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_kept;
		readonly Transform m_transform;

		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			m_transform = AddComponent<Transform>();
			s_scene.Add(this);
			s_made?.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Finds an active object by name.
		/// </summary>
		public static GameObject Find(string name) {
			// Matches the whole name only, while Unity treats a name containing '/' as a path down
			// the hierarchy.
			return s_scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public void SetActive(bool value) {
			bool before = activeInHierarchy;
			m_active = value;
			if (before != activeInHierarchy) {
				Activate(this, value);
			}
		}

		/// <summary>
		/// Sends Awake/OnEnable or OnDisable down the part of the tree whose active state changed.
		/// </summary>
		internal static void Activate(GameObject go, bool enable) {
			foreach (MonoBehaviour behaviour in go.m_components.OfType<MonoBehaviour>().ToArray()) {
				if (enable) {
					behaviour.Enable();
				}
				else {
					behaviour.Disable();
				}
			}
			foreach (Transform child in go.m_transform.m_children.ToArray()) {
				if (child.gameObject.m_active) {
					Activate(child.gameObject, enable);
				}
			}
		}

		public Component AddComponent(Type componentType) {
			Component component = (Component)Activator.CreateInstance(componentType);
			component.m_gameObject = this;
			m_components.Add(component);
			if (component is MonoBehaviour && activeInHierarchy) {
				(component as MonoBehaviour).Enable();
			}
			return component;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>() {
			return m_components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// A message with no receiver is silently skipped here, while Unity's default
		/// RequireReceiver option logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>().ToArray()) {
				if (value == null) {
					behaviour.Send(methodName);
				}
				else {
					behaviour.Send(methodName, value);
				}
			}
		}
	}

	public class Component : Object {
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public T GetComponent<T>() {
			return m_gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation;

		/// <summary>
		/// Parent position plus local position: no rotation or scale in the sum.
		/// </summary>
		public Vector3 position {
			get { return (m_parent == null ? new Vector3() : m_parent.position) + localPosition; }
			set { localPosition = value - (m_parent == null ? new Vector3() : m_parent.position); }
		}

		/// <summary>
		/// Unlike Unity, the parent's rotation is not combined in: world and local rotation are the
		/// same value here.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public int childCount { get { return m_children.Count; } }

		/// <summary>
		/// Keeps the world position, as Unity does.
		/// </summary>
		public Transform parent {
			get { return m_parent; }
			set {
				Vector3 world = position;
				bool before = gameObject.activeInHierarchy;
				m_parent?.m_children.Remove(this);
				m_parent = value;
				m_parent?.m_children.Add(this);
				position = world;
				if (before != gameObject.activeInHierarchy) {
					GameObject.Activate(gameObject, !before);
				}
			}
		}

		public Transform Find(string path) {
			Transform found = this;
			foreach (string part in path.Split('/')) {
				found = found.m_children.FirstOrDefault(child => child.name == part);
				if (found == null) {
					return null;
				}
			}
			return found;
		}

		public Transform FindChild(string path) {
			return Find(path);
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field here: setting it false neither sends OnDisable nor stops Update, unlike
		/// Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine {
	}

	public class MonoBehaviour : Behaviour {
		static Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal bool m_awoken;
		internal bool m_enabled;
		internal bool m_started;
		internal List<IEnumerator> m_coroutines = new List<IEnumerator>();

		internal bool IsRunning { get { return m_awoken && !m_destroyed && gameObject.activeInHierarchy; } }

		internal void Enable() {
			if (s_made != null || !gameObject.activeInHierarchy) {
				return;
			}
			if (!m_awoken) {
				m_awoken = true;
				Send("Awake");
			}
			if (!m_enabled && gameObject.activeInHierarchy) {
				m_enabled = true;
				Send("OnEnable");
			}
		}

		internal void Disable() {
			if (m_enabled) {
				m_enabled = false;
				m_coroutines.Clear();
				Send("OnDisable");
			}
		}

		/// <summary>
		/// Calls a message by name, as Unity does, private ones and those of base classes included;
		/// an exception is logged and the caller goes on.
		/// </summary>
		internal void Send(string methodName, params object[] args) {
			var key = (GetType(), methodName, args.Length);
			MethodInfo method;
			if (!s_methods.TryGetValue(key, out method)) {
				for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType) {
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
				}
				s_methods[key] = method;
			}
			try {
				method?.Invoke(this, args);
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			// The routine runs to its first yield at once, as in Unity, but each later step waits
			// exactly one frame whatever is yielded, so WaitForSeconds and nested routines are not
			// honoured.
			if (routine.MoveNext()) {
				m_coroutines.Add(routine);
			}
			return new Coroutine();
		}

		internal void StepCoroutines() {
			foreach (IEnumerator routine in m_coroutines.ToArray()) {
				try {
					if (!routine.MoveNext()) {
						m_coroutines.Remove(routine);
					}
				}
				catch (Exception e) {
					m_coroutines.Remove(routine);
					Debug.LogException(e);
				}
			}
		}
	}
}
