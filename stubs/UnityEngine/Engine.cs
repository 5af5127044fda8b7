// Stand-in for the Unity engine (UnityEngine): Time, Input, Debug, Application, PlayerPrefs, Screen,
// SystemInfo, yield instructions and small engine types. Written for this project.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, Equals = 61, At = 64, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		RightCommand = 309, LeftCommand = 310, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	// Set by the player from its commands: a pressed key is down for one frame, held in that frame, up the next.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		internal static string inputStringNext = "";
		static string inputStringNow = "";
		public static Vector3 mousePosition;
		public static Vector2 mouseScrollDelta;
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void Press(KeyCode key) { held.Add(key); down.Add(key); releaseNext.Add(key); }
		public static void Hold(KeyCode key, bool on)
		{
			if (on) { if (held.Add(key)) down.Add(key); }
			else if (held.Remove(key)) up.Add(key);
		}
		public static void SetMouse(int button, bool on)
		{
			if (on && !mouseHeld[button]) mouseDown[button] = true;
			if (!on && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = on;
		}
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void Scroll(float y) { mouseScrollDelta = new Vector2(0f, y); }

		internal static void BeginFrame() { inputStringNow = inputStringNext; inputStringNext = ""; }
		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			foreach (KeyCode k in releaseNext) if (held.Remove(k)) up.Add(k);
			releaseNext.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
			mouseScrollDelta = Vector2.zero;
			inputStringNow = "";
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		// An axis set by SetAxis, else "Horizontal" from the arrow keys and A/D as Unity's default input does (without smoothing).
		public static float GetAxis(string name)
		{
			if (axes.TryGetValue(name, out float v)) return v;
			// Unity's default input also maps "Vertical" to the up and down arrows and W/S, and
			// defines mouse axes; here every such name reads 0 unless SetAxis gave it a value.
			if (name != "Horizontal") return 0f;
			return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
		}
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2]; } }
		public static string inputString { get { return inputStringNow; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Output.WriteLine(message); }
		public static void LogWarning(object message) { Player.Output.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Player.Output.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		// The data root is a setting: GAME_DATA_ROOT, or the working directory.
		public static string DataRoot = Environment.GetEnvironmentVariable("GAME_DATA_ROOT") ?? Directory.GetCurrentDirectory();
		public static string dataPath { get { return Path.Combine(DataRoot, "Assets").Replace('\\', '/'); } }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		public static string persistentDataPath { get { return DataRoot + "/PersistentData"; } }
		/// <summary>
		/// This only writes the URL out, where Unity opens it. Quit only sets a flag for the player
		/// and does not close the application itself.
		/// </summary>
		public static void OpenURL(string url) { Player.Output.WriteLine("OpenURL: " + url); }
		public static void Quit() { Player.QuitRequested = true; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values last only as long as the process; Unity keeps PlayerPrefs on disk between runs.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	/// <summary>
	/// isDone starts true here, unlike Unity's operations, which finish over later frames.
	/// </summary>
	public class AsyncOperation : YieldInstruction { public bool isDone = true; }

	public static class ColorUtility
	{
		// "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA"; Unity's colour names are not read here.
		public static bool TryParseHtmlString(string html, out Color color)
		{
			color = default(Color);
			if (string.IsNullOrEmpty(html) || html[0] != '#') return false;
			string h = html.Substring(1);
			if (h.Length == 3 || h.Length == 4) { var sb = new System.Text.StringBuilder(); foreach (char ch in h) sb.Append(ch, 2); h = sb.ToString(); }
			if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, System.Globalization.NumberStyles.HexNumber, null, out uint v)) return false;
			if (h.Length == 6) v = (v << 8) | 0xFF;
			color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
		static string Hex(float f) { return Mathf.Clamp(Mathf.RoundToInt(f * 255f), 0, 255).ToString("X2"); }
		public static string ToHtmlStringRGB(Color c) { return Hex(c.r) + Hex(c.g) + Hex(c.b); }
		public static string ToHtmlStringRGBA(Color c) { return Hex(c.r) + Hex(c.g) + Hex(c.b) + Hex(c.a); }
	}

	public class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing, where Unity shows the sphere in the Scene view.
		/// </summary>
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
