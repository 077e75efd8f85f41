// Stand-in for the Unity engine, which can't be had here: time, input, saved prefs, scenes, and the frame loop
// that the host (the example, the tests) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
		public static float timeSinceLevelLoad { get; internal set; }
	}

	/// <summary> A coroutine yielding it resumes in the first frame at which that much game time has passed. </summary>
	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public enum TouchPhase { Began, Ended }

	public enum KeyCode { Escape }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary> What the host queues for the next frame; the frame clears it when it ends. </summary>
	public static class Input {
		static bool mouseUp;
		static readonly List<KeyCode> keys = new List<KeyCode>();
		/// <summary> The keys down in the frame before, so that a key held on reads as pressed only once. </summary>
		static readonly List<KeyCode> keysBefore = new List<KeyCode>();
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonUp(int button){ return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key){ return keys.Contains(key) && !keysBefore.Contains(key); }

		public static void queueMouseUp(Vector3 screenPoint){
			mousePosition = screenPoint;
			mouseUp = true;
		}

		public static void queueTouchEnd(Vector2 screenPoint){
			touches = new Touch[]{ new Touch{ phase = TouchPhase.Ended, position = screenPoint } };
		}

		public static void queueKey(KeyCode key){ keys.Add(key); }

		internal static void clear(){
			mouseUp = false;
			touches = new Touch[0];
			keysBefore.Clear();
			keysBefore.AddRange(keys);
			keys.Clear();
		}
	}

	/// <summary> Kept in memory for the run; a missing key reads as 0 or "". </summary>
	public static class PlayerPrefs {
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static IEnumerable<KeyValuePair<string, object>> all { get { return values; } }

		public static bool HasKey(string key){ return values.ContainsKey(key); }
		public static void DeleteKey(string key){ values.Remove(key); }
		public static void SetInt(string key, int value){ values[key] = value; }
		public static void SetFloat(string key, float value){ values[key] = value; }
		public static void SetString(string key, string value){ values[key] = value; }
		public static int GetInt(string key){ return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key){ return values.TryGetValue(key, out object v) && v is float f ? f : 0; }
		public static string GetString(string key){ return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name){ SceneManagement.SceneManager.LoadScene(name); }
		public static void OpenURL(string url){ Console.WriteLine("[url] " + url); }
	}

	/// <summary> The host's part: the scene's objects and the frame loop. </summary>
	public static class Engine {
		class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int frame;
			public float resumeAt;
		}

		public static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary> Creates the objects of the scene that is loaded by name. </summary>
		public static Action<string> sceneBuilder;
		internal static readonly List<(GameObject gameObject, float time)> destroys = new List<(GameObject, float)>();
		internal static string sceneToLoad;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static int frameCount;

		internal static void step(MonoBehaviour owner, IEnumerator routine){
			if(!routine.MoveNext()){ return; }
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			coroutines.Add(new Coroutine{ owner = owner, routine = routine, frame = frameCount,
				resumeAt = Time.time + (wait == null ? 0 : wait.seconds) });
		}

		static object call(Component component, string method){
			MethodInfo info = component.GetType().GetMethod(method,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return info == null ? null : info.Invoke(component, null);
		}

		static bool running(Component component){
			return component.gameObject.activeSelf && !(component is Behaviour behaviour && !behaviour.enabled);
		}

		/// <summary> One frame: Awake, Start, Update, waiting coroutines, then destroys, the input clear and a scene load. </summary>
		public static void frame(float seconds = 1 / 60f){
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<Component> components = new List<Component>();
			foreach(GameObject o in objects){
				if(o.activeSelf){ components.AddRange(o.components); }
			}
			foreach(Component component in components){
				if(!component.awoken && component.gameObject.activeSelf){
					component.awoken = true;
					call(component, "Awake");
				}
			}
			foreach(Component component in components){
				if(component.awoken && !component.started && running(component)){
					component.started = true;
					if(call(component, "Start") is IEnumerator routine){ ((MonoBehaviour)component).StartCoroutine(routine); }
				}
			}
			foreach(Component component in components){
				if(component.started && running(component)){ call(component, "Update"); }
			}
			foreach(Coroutine coroutine in coroutines.ToArray()){
				if(coroutine.frame < frameCount && Time.time >= coroutine.resumeAt){
					coroutines.Remove(coroutine);
					step(coroutine.owner, coroutine.routine);
				}
			}
			foreach((GameObject gameObject, float time) in destroys.ToArray()){
				if(Time.time >= time){
					objects.Remove(gameObject);
					destroys.Remove((gameObject, time));
				}
			}
			coroutines.RemoveAll(c => !objects.Contains(c.owner.gameObject));
			Input.clear();
			if(sceneToLoad != null){ load(sceneToLoad); }
		}

		/// <summary> Frames of 1/60 s for that much game time. </summary>
		public static void run(float seconds){
			for(int i = (int)Math.Round(seconds * 60); i > 0; i--){ frame(); }
		}

		/// <summary> Removes every object of the scene and builds the named one in its place. </summary>
		public static void load(string name){
			objects.Clear();
			destroys.Clear();
			coroutines.Clear();
			sceneToLoad = null;
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			Console.WriteLine("[scene] " + name);
			if(sceneBuilder != null){ sceneBuilder(name); }
		}

		/// <summary> A fresh start for a test: no objects, no prefs, no input, time at 0. </summary>
		public static void reset(){
			load("");
			PlayerPrefs.values.Clear();
			Input.clear();
			Time.time = 0;
			Time.timeScale = 1;
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		/// <summary> The scene changes at the end of the frame. </summary>
		public static void LoadScene(string sceneName){ UnityEngine.Engine.sceneToLoad = sceneName; }
	}
}
