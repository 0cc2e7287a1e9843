// Stand-in for Unity's static services (UnityEngine): Application, Input, Time, Screen, Debug,
// PlayerPrefs and Resources. The host sets input and the platform between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsPlayer, Android }

	public enum SystemLanguage { English, Chinese }

	public enum KeyCode { A, D, S, W, LeftArrow, RightArrow, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;

		public Touch (int fingerId, Vector2 position, TouchPhase phase) {
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool isWebPlayer = false;
		public static string loadedLevelName = "";
		public static string lastURL;
		public static bool hasQuit;

		public static void LoadLevel (string name) {
			Engine.pendingLevel = name;
		}

		public static AsyncOperation LoadLevelAsync (string name) {
			return Engine.LoadAsync(name);
		}

		public static void OpenURL (string url) {
			Debug.Log("OpenURL " + url);
			lastURL = url;
		}

		public static void ExternalEval (string script) {
			Debug.Log("ExternalEval " + script);
			lastURL = script;
		}

		public static void Quit () {
			Debug.Log("Quit");
			hasQuit = true;
		}
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		static Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();
		static bool mouseHeld;
		static int mouseDownFrame = -1;
		static int mouseUpFrame = -1;

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) {
			return touches[index];
		}

		public static bool GetKeyDown (KeyCode key) {
			return downFrame.ContainsKey(key) && downFrame[key] == Time.frameCount;
		}

		public static bool GetKeyUp (KeyCode key) {
			return upFrame.ContainsKey(key) && upFrame[key] == Time.frameCount;
		}

		/// <summary>
		/// Held keys give exactly 1 or -1 at once, with no smoothing, and any axis name but
		/// Horizontal gives 0, whereas Unity smooths its default keyboard axes and throws on an
		/// axis name that is not set up.
		/// </summary>
		public static float GetAxis (string axisName) {
			float right = held.Contains(KeyCode.D) || held.Contains(KeyCode.RightArrow) ? 1 : 0;
			float left = held.Contains(KeyCode.A) || held.Contains(KeyCode.LeftArrow) ? 1 : 0;
			return axisName == "Horizontal" ? right - left : 0;
		}

		/// <summary>
		/// Only button 0 is tracked, so any other button never reads as pressed, where Unity
		/// reports each mouse button.
		/// </summary>
		public static bool GetMouseButtonDown (int button) {
			return button == 0 && mouseDownFrame == Time.frameCount;
		}

		public static bool GetMouseButtonUp (int button) {
			return button == 0 && mouseUpFrame == Time.frameCount;
		}

		// The host's side: what is set between frames shows in the next frame.
		public static void SetKey (KeyCode key, bool down) {
			if(down != held.Contains(key)){
				if(down){
					held.Add(key);
					downFrame[key] = Time.frameCount + 1;
				}else{
					held.Remove(key);
					upFrame[key] = Time.frameCount + 1;
				}
			}
		}

		public static void SetMouse (Vector3 position, bool down) {
			mousePosition = position;
			if(down != mouseHeld){
				mouseHeld = down;
				if(down){
					mouseDownFrame = Time.frameCount + 1;
				}else{
					mouseUpFrame = Time.frameCount + 1;
				}
			}
		}

		public static void SetTouches (params Touch[] current) {
			touches = current;
		}

		internal static void Clear () {
			touches = new Touch[0];
			held.Clear();
			downFrame.Clear();
			upFrame.Clear();
			mouseHeld = false;
			mouseDownFrame = mouseUpFrame = -1;
			mousePosition = Vector3.zero;
		}
	}

	public static class Time {
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
		public static int frameCount;
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 480;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which saves PlayerPrefs to
		/// disk.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt (string key, int defaultValue = 0) {
			return values.ContainsKey(key) ? (int)values[key] : defaultValue;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}

		public static float GetFloat (string key, float defaultValue = 0) {
			return values.ContainsKey(key) ? (float)values[key] : defaultValue;
		}

		public static void SetFloat (string key, float value) {
			values[key] = value;
		}

		public static void DeleteAll () {
			values.Clear();
		}
	}

	public static class Resources {
		public static Object Load (string path) {
			GameObject prefab;
			return Engine.resources.TryGetValue(path, out prefab) ? prefab : null;
		}
	}
}
