// Stand-in for Unity's engine, which no registry serves and which is not rebuilt here: only the members
// the scripts call, plus the few the example needs to play the engine's part. It keeps state and does
// no engine work: no physics, no collision detection, no drawing, no scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum KeyCode { Space, Return, UpArrow, RightArrow, LeftArrow }
	public enum ForceMode { Impulse }
	public enum PrimitiveType { Cube }
	public enum TextureFormat { ARGB32 }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		/// <summary>
		/// Unity's Normalize gives a zero vector for a vector of near-zero length. This one divides
		/// by the length, so a zero vector comes out as NaN.
		/// </summary>
		public static Vector3 Normalize(Vector3 v) { return v * (1 / v.magnitude); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public record struct Color(float r, float g, float b, float a) {
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color yellow { get { return new Color(1, 1, 0, 1); } }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public class Object {
		// A material is freed; a game object and its children leave the scene.
		public static void Destroy(Object obj) {
			// Unity puts off destruction until the end of the frame. Here the object leaves the
			// scene at once, so a later Find in the same frame no longer sees it.
			if (obj is Material) { Material.alive.Remove((Material)obj); return; }
			var go = (GameObject)obj;
			GameObject.scene.Remove(go);
			foreach (var child in go.transform.Cast<Transform>().ToArray())
				Destroy(child.gameObject);
			go.transform.parent = null;
		}
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		// Calls the method on each script of the object, passing value where the method takes it.
		public void SendMessage(string methodName, object value) {
			foreach (var c in components.ToArray()) {
				// A message that no component answers is dropped without a word here. Unity's
				// SendMessage logs an error for it by default.
				var method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke(c, method.GetParameters().Length > 0 ? new[] { value } : null);
			}
		}

		public static GameObject Find(string name) { return scene.Find(o => o.name == name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return scene.Where(o => o.tag == tag).ToArray(); }

		public static GameObject CreatePrimitive(PrimitiveType type) {
			var primitive = new GameObject(type.ToString());
			primitive.AddComponent<Renderer>();
			return primitive;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class MonoBehaviour : Component {}
	public class Collider : Component {}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 forward = new Vector3(0, 0, 1);
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			// Unity keeps an object's world position when its parent is assigned. This setter
			// keeps localPosition instead, so the world position moves with the new parent.
			set {
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		// World position: the parent's position plus localPosition scaled by the parent's scale.
		public Vector3 position {
			get {
				if (parent == null)
					return localPosition;
				var s = parent.localScale;
				return parent.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
			}
			set {
				var s = parent == null ? new Vector3(1, 1, 1) : parent.localScale;
				var d = value - position;
				localPosition += new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform Find(string name) { return children.Find(t => t.gameObject.name == name); }
		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		/// <summary>
		/// The mode is ignored and the whole force is added to velocity. Unity's Impulse does the
		/// same only at mass 1, which is Unity's default mass.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	// Each renderer's own material stays alive until it is destroyed.
	public class Material : Object {
		public static HashSet<Material> alive = new HashSet<Material>();
		public Material() { alive.Add(this); }
		public Color color;
		public Texture2D mainTexture;
		public void SetTexture(string name, Texture2D texture) { mainTexture = texture; }
	}

	public class Texture2D : Object {
		public Color[,] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { pixels = new Color[width, height]; }
		public void SetPixel(int x, int y, Color color) { pixels[x, y] = color; }
		public void Apply() {}
	}

	public class AudioSource : Component {
		public float pitch = 1;
		public bool isPlaying;
		public void Play() {
			isPlaying = true;
			Console.WriteLine("play " + gameObject.name + " at pitch " + pitch);
		}
	}

	public struct ContactPoint {
		public Vector3 normal;
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		// The keys held in this frame; a key is down on the frame it goes down.
		public static void SetKeys(IEnumerable<KeyCode> keys) {
			var now = new HashSet<KeyCode>(keys);
			down = new HashSet<KeyCode>(now.Except(held));
			held = now;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
	}

	public static class Time {
		public static float time;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// No scenes here: loading a level prints it and records it.
	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName;

		public static void LoadLevel(string name) {
			loadedLevelName = name;
			Console.WriteLine("load level " + name);
		}

		public static void LoadLevel(int index) {
			loadedLevel = index;
			Console.WriteLine("load level " + index);
		}
	}
}
