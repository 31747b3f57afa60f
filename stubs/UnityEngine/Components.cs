// Stand-in for the Unity engine (UnityEngine): value types, components and blank assets. Bodies keep their velocity and never move; nothing is drawn or played.
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString() {
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// Only the Euler angles are kept: nothing is rotated.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}

		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
	}

	public struct Bounds {
		public Vector3 size;
	}

	public static class Mathf {
		public static int RoundToInt(float f) {
			return (int)System.Math.Round(f);
		}
	}

	public static class Random {
		static System.Random s_random = new System.Random();

		public static int seed { set { s_random = new System.Random(value); } }

		public static int Range(int min, int max) {
			return min < max ? s_random.Next(min, max) : min;
		}

		public static float Range(float min, float max) {
			return min + (float)s_random.NextDouble() * (max - min);
		}
	}

	public class TextAsset : Object {
		public byte[] bytes;
	}

	public class Sprite : Object {
		/// <summary>
		/// Every sprite reports a fixed 1 by 1 size here, unlike Unity, where the bounds follow the
		/// sprite's rectangle and pixels per unit.
		/// </summary>
		public Bounds bounds { get { return new Bounds { size = new Vector3(1, 1) }; } }
	}

	public class AudioClip : Object {
	}

	public class Font : Object {
	}

	public class RuntimeAnimatorController : Object {
	}

	public class Animator : Behaviour {
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>
		/// Does nothing here, while Unity switches the animator to the named state.
		/// </summary>
		public void Play(string stateName) {
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume;

		/// <summary>
		/// Does nothing here, while Unity plays the clip.
		/// </summary>
		public void Play() {
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour {
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;

		public Bounds bounds { get { return sprite == null ? new Bounds() : sprite.bounds; } }
	}

	/// <summary>
	/// Orthographic, five units from the centre to the top of the screen.
	/// </summary>
	public class Camera : Behaviour {
		public Color backgroundColor;

		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.tag == "MainCamera"); } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }

		/// <summary>
		/// The input z comes back unchanged, while Unity takes it as a distance in front of the
		/// camera and adds the camera's own z.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x / Screen.width * 2 - 1) * 5 * aspect, centre.y + (position.y / Screen.height * 2 - 1) * 5, position.z);
		}
	}
}
