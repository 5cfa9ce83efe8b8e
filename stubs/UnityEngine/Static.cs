// Stand-in for Unity's static services (Input, Application, SystemInfo, PlayerPrefs, Resources,
// Debug, Random, GUI), for the plain headless engine. Members marked host are set by the example
// and the tests, which play the device and the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine {
	public enum KeyCode { B, UpArrow, RightArrow }
	public enum Space { World, Self }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { LinuxPlayer, OSXPlayer, WindowsPlayer, IPhonePlayer, Android }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	public static class Input {
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		// host: the left mouse button held, the mouse's move along x, the touches on the screen.
		public static bool mouseHeld;
		public static float mouseX;
		public static Touch[] touches = new Touch[0];

		// host: a key pressed; GetKeyDown answers true for it in the next frame.
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		internal static void BeginFrame() {
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}

		internal static void Reset() {
			pressed.Clear();
			down.Clear();
			mouseHeld = false;
			mouseX = 0;
			touches = new Touch[0];
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouseX : 0; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Application {
		// host: the device; this machine's unless set.
		public static RuntimePlatform platform = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
			: RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Engine.Load(name); }
		public static void LoadLevel(int index) { Engine.Load(index); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class SystemInfo {
		// host: may be set to a phone's, such as "iPhone OS 17.2".
		public static string operatingSystem = RuntimeInformation.OSDescription;
	}

	public static class PlayerPrefs {
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-playerprefs.txt");
		static Dictionary<string, object> values;

		// host: the file the values are kept in; setting it reads that file anew.
		public static string path { get { return file; } set { file = value; values = null; } }

		static Dictionary<string, object> Values {
			get {
				if(values == null) {
					values = new Dictionary<string, object>();
					if(File.Exists(file))
						foreach(string line in File.ReadAllLines(file)) {
							string[] parts = line.Split('\t');
							values[parts[0]] = parts[1] == "i" ? (object)int.Parse(parts[2]) : parts[2];
						}
				}
				return values;
			}
		}

		public static int GetInt(string key) {
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save() {
			var lines = new List<string>();
			foreach(KeyValuePair<string, object> pair in Values)
				lines.Add(pair.Key + "\t" + (pair.Value is int ? "i" : "s") + "\t" + pair.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, lines);
		}
	}

	public static class Resources {
		public static void UnloadUnusedAssets() {
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public static class GUI {
		static readonly HashSet<string> clicks = new HashSet<string>();
		static HashSet<string> clicked = new HashSet<string>();

		// host: a click on the on-screen button of that text, seen in the next frame's OnGUI.
		public static void Click(string text) { clicks.Add(text); }

		internal static void BeginFrame() {
			clicked = new HashSet<string>(clicks);
			clicks.Clear();
		}

		internal static void EndFrame() { clicked.Clear(); }

		public static void Box(Rect position, string text) {
		}

		public static bool Button(Rect position, string text) { return clicked.Contains(text); }
	}
}
