// Part of the plain Unity engine stand-in (see Engine.cs): values, input, time and the small
// components that the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	/// <summary>Held as Euler angles: the stand-in only turns and copies rotations.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public void Set(float x, float y, float width, float height) { this = new Rect(x, y, width, height); }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180;

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
	}

	public static class Time
	{
		/// <summary>One fixed step: 50 frames a second.</summary>
		public static float deltaTime = 0.02f;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }

		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public enum KeyCode { None, RightArrow, LeftArrow, P, Escape, H, E, K, R }

	public static class Input
	{
		internal static readonly HashSet<string> down = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }

		/// <summary>The host presses a key or button (by name) for the next frame.</summary>
		public static void Press(string name) { down.Add(name); }
		/// <summary>The host holds an axis at a value.</summary>
		public static void Hold(string axisName, float value) { axes[axisName] = value; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path, Type systemTypeInstance) { return prefabs.TryGetValue(path, out GameObject p) ? p : null; }

		/// <summary>The host stores a prefab: it leaves the scene (no frames, not found) and is only cloned.</summary>
		public static GameObject Add(string path, GameObject prefab)
		{
			foreach (GameObject o in prefab.Tree())
				World.objects.Remove(o);
			return prefabs[path] = prefab;
		}
	}

	public static class Application
	{
		public static string persistentDataPath;
		public static bool quit;

		public static void Quit() { quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Texture { }

	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class RectTransform : Component
	{
		public Rect rect;

		/// <summary>With the anchors together, as here, the size is the rect's.</summary>
		public Vector2 sizeDelta { set { rect.width = value.x; rect.height = value.y; } }
	}

	public class Canvas : Behaviour { }

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public Vector2 pixelOffset;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>A plain projection from above: 40 pixels a unit around the middle of an 800 by 600 screen.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(400 + d.x * 40, 300 + d.z * 40, -d.y);
		}
	}
}
