// Part of the stand-in for the Unity engine (see Engine.cs): components, input, time and maths, with no
// rendering, sound or physics behind them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// This stub takes the first Camera in the scene whatever its tag, unlike Unity, which
		/// takes the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.Scene.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Color backgroundColor { get; set; }
	}

	/// <summary>
	/// Keeps its speed and parameters so that they can be read back; it plays no animation.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;

		public void SetFloat(string name, float value)
		{
			_parameters[name] = value;
		}

		public void SetBool(string name, bool value)
		{
			_parameters[name] = value;
		}

		public float GetFloat(string name)
		{
			return _parameters.TryGetValue(name, out object value) ? (float)value : 0f;
		}

		public bool GetBool(string name)
		{
			return _parameters.TryGetValue(name, out object value) && (bool)value;
		}
	}

	public class SpriteRenderer : Component
	{
		public Color color { get; set; } = Color.white;
	}

	/// <summary>
	/// Plays no sound; Play is recorded.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// Here isPlaying stays true once set; in Unity it turns false when the clip ends.
			isPlaying = true;
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		R = 114
	}

	/// <summary>
	/// The start sets which keys and axis values are held; HeldBefore is what the last frame held.
	/// </summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> HeldBefore = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

		public static bool anyKey => Held.Count > 0;

		public static bool GetKey(KeyCode key)
		{
			return Held.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return HeldBefore.Contains(key) && !Held.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			// An unknown axis gives 0 here, unlike Unity, which throws an ArgumentException for an
			// axis not set up.
			return Axes.TryGetValue(axisName, out float value) ? value : 0f;
		}
	}

	public static class Application
	{
		public static bool QuitRequested { get; set; }

		public static void Quit()
		{
			QuitRequested = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		public static float value => (float)_random.NextDouble();

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + value * (maxInclusive - minInclusive);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f;

		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 right => new Vector2(1f, 0f);
		public float magnitude => MathF.Sqrt(x * x + y * y);

		/// <summary>
		/// Counter-clockwise positive, in degrees from -180 to 180.
		/// </summary>
		public static float SignedAngle(Vector2 from, Vector2 to)
		{
			return MathF.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) / Mathf.Deg2Rad;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	/// <summary>
	/// Keeps only the Euler angles that it was made from.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		/// <summary>
		/// Angles are kept as given, unlike Unity, whose eulerAngles reads each angle back within 0
		/// to 360.
		/// </summary>
		public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);

		public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Image : Graphic
	{
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			// Outside a frame this loads at once, unlike Unity, which completes the load only on a
			// later frame.
			Engine.Load(sceneBuildIndex);
		}
	}
}
