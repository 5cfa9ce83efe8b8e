// Stand-in for Unity's animation, sound, rendering and camera components, for the plain headless
// engine: clips are named blanks, a played sound is printed, visibility is what the main camera sees.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationClip : Object {
		public float length { get; private set; }
		// host: a blank clip of that name and length.
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState {
		public string name { get; internal set; }
		internal AnimationClip clip;
	}

	public class Animation : Component, IEnumerable {
		readonly List<AnimationState> states = new List<AnimationState>();
		string playing;
		public WrapMode wrapMode;
		public AnimationClip clip;

		// host: adds a clip under a name; the first becomes the default clip.
		public void AddClip(AnimationClip newClip, string newName) {
			states.Add(new AnimationState { name = newName, clip = newClip });
			if(clip == null)
				clip = newClip;
		}

		public AnimationClip GetClip(string name) {
			AnimationState state = states.Find(s => s.name == name);
			return state == null ? null : state.clip;
		}

		public bool Play(string animation) {
			if(GetClip(animation) == null)
				return false;
			playing = animation;
			return true;
		}

		public void Stop() { playing = null; }
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}

	public class RuntimeAnimatorController : Object {
	}

	public class Animator : Component {
		public RuntimeAnimatorController runtimeAnimatorController;
	}

	public class AudioClip : Object {
		// host: a blank clip of that name.
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component {
		public AudioClip clip;

		// The speaker's stand-in: prints what is played.
		public void Play() {
			if(clip != null)
				Debug.Log("sound: " + clip.name);
		}

		public void Stop() {
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; scales.TryGetValue(propertyName, out v); return v; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; offsets.TryGetValue(propertyName, out v); return v; }
	}

	public class Renderer : Component {
		bool visible = true;
		public bool enabled = true;
		public Material sharedMaterial = new Material();

		// Set each frame by the engine from the main camera: a change tells the object's scripts.
		public bool isVisible {
			get { return visible; }
			set {
				if(visible == value)
					return;
				visible = value;
				SendMessage(value ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Visible while enabled, in front of the main camera and within 45 degrees of where it looks.
		internal static void Cull() {
			Camera camera = Camera.main;
			foreach(Renderer renderer in FindObjectsOfType<Renderer>())
				renderer.isVisible = camera && renderer.enabled && camera.Sees(renderer.transform.position);
		}
	}

	public class Camera : Component {
		public static Camera main {
			get {
				foreach(GameObject go in Engine.objects)
					if(go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponent<Camera>())
						return go.GetComponent<Camera>();
				return null;
			}
		}

		internal bool Sees(Vector3 point) {
			Vector3 to = (point - transform.position).normalized, look = transform.forward;
			return to.x * look.x + to.y * look.y + to.z * look.z >= Math.Cos(Math.PI / 4);
		}
	}
}
