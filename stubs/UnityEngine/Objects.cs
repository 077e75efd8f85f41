// Stand-in for the Unity engine, which can't be had here: objects, components and the scene they live in.
// It renders nothing; only the members that the game's scripts call, and what the host needs to drive them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		/// <summary> A GameObject leaves the scene at the end of the frame in which t seconds of game time have passed. </summary>
		public static void Destroy(Object obj, float t = 0){
			if(obj is GameObject gameObject){ Engine.destroys.Add((gameObject, Time.time + t)); }
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new(){
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component component in components){
				if(component is T found){ return found; }
			}
			return null;
		}

		public void SetActive(bool value){ activeSelf = value; }

		public static GameObject Find(string name){
			return Engine.objects.Find(o => o.activeSelf && o.name == name);
		}
	}

	public class Component : Object {
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	/// <summary> Positions are world positions: there is no hierarchy arithmetic. </summary>
	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		/// <summary> Runs the coroutine at once up to its first yield. </summary>
		public void StartCoroutine(IEnumerator routine){ Engine.step(this, routine); }

		public static void print(object message){ Console.WriteLine(message); }
	}

	public class Material {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class TextMesh : Component {
		public string text;
	}

	/// <summary> Marks what a ray can hit: the box of its object's position and localScale on x and z. </summary>
	public class Collider : Component { }

	/// <summary> A blank placeholder sound: a name and a length in seconds. </summary>
	public class AudioClip : Object {
		public readonly float length;

		public AudioClip(string name, float length){
			this.name = name;
			this.length = length;
		}
	}

	/// <summary> Plays nothing: each play prints a line. </summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool played;
		float endTime;

		public bool isPlaying { get { return played && (loop || Time.time < endTime); } }

		public void Play(){
			played = true;
			endTime = Time.time + (clip == null ? 0 : clip.length);
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip sound){
			Console.WriteLine("[sound] " + (sound == null ? "none" : sound.name) + " (volume " + volume + ")");
		}
	}

	/// <summary> A camera looking straight down: screen x and y are world x and z. </summary>
	public class Camera : Behaviour {
		public static Camera main {
			get {
				foreach(GameObject o in Engine.objects){
					Camera camera = o.GetComponent<Camera>();
					if(camera != null){ return camera; }
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position){
			return new Ray(new Vector3(position.x, transform.position.y, position.y), new Vector3(0, -1, 0));
		}
	}
}
