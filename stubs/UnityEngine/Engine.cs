// The host side of the plain headless engine that stands in for Unity: scenes, the frame loop,
// script messages, coroutines, invokes and destroys. Members marked host are called by the
// example and the tests only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public double at;
		}

		class Invoke {
			public MonoBehaviour owner;
			public string method;
			public double at;
			public float rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invoke> invokes = new List<Invoke>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		static List<Component> building;
		internal static double time;

		// host: registers a scene's builder, in build order.
		public static void AddScene(string name, Action build) {
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		// host: destroys everything and forgets scenes, time and input, as at a fresh launch.
		public static void Reset() {
			foreach(GameObject go in objects.ToArray())
				if(go.transform.parent == null)
					DestroyNow(go);
			scenes.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			nextFrame.Clear();
			pendingScene = null;
			time = 0;
			Application.loadedLevelName = "";
			Input.Reset();
			Physics.contacts.Clear();
		}

		// host: plays one frame.
		public static void Step() {
			time += Time.deltaTime;
			if(pendingScene != null)
				LoadNow();
			Input.BeginFrame();
			foreach(Action action in nextFrame.ToArray()) {
				nextFrame.Remove(action);
				action();
			}
			foreach(MonoBehaviour mb in Live())
				if(!mb.started) {
					mb.started = true;
					Call(mb, "Start", null);
				}
			// FixedUpdate runs exactly once a frame here, just before physics. Unity instead runs
			// it zero or more times a frame on its own fixed step.
			Broadcast("FixedUpdate");
			Physics.Step();
			Broadcast("Update");
			RunRoutines();
			RunInvokes();
			Renderer.Cull();
			GUI.BeginFrame();
			// OnGUI is called once a frame here. Unity calls it several times a frame, once for
			// each GUI event, such as layout and repaint.
			Broadcast("OnGUI");
			GUI.EndFrame();
			foreach(Object o in doomed.ToArray())
				if(o is GameObject)
					DestroyNow((GameObject)o);
				else
					DestroyComponent((Component)o);
			doomed.Clear();
		}

		internal static void Later(Action action) { nextFrame.Add(action); }

		internal static void Load(string name) { pendingScene = name; }

		internal static void Load(int index) { pendingScene = scenes[index].Key; }

		static void LoadNow() {
			string name = pendingScene;
			pendingScene = null;
			foreach(GameObject go in objects.ToArray())
				if(go.transform.parent == null && !go.kept)
					DestroyNow(go);
			Application.loadedLevelName = name;
			building = new List<Component>();
			scenes.Find(s => s.Key == name).Value();
			List<Component> built = building;
			building = null;
			foreach(Component c in built)
				Wake(c);
		}

		static List<MonoBehaviour> Live() {
			var live = new List<MonoBehaviour>();
			foreach(Component c in components)
				if(c is MonoBehaviour && !c.dying && !c.gameObject.doomed && c.gameObject.activeInHierarchy && ((MonoBehaviour)c).awoken)
					live.Add((MonoBehaviour)c);
			return live;
		}

		static void Broadcast(string message) {
			foreach(MonoBehaviour mb in Live())
				if(mb.started && !mb.dying && !mb.gameObject.doomed && mb.gameObject.activeInHierarchy)
					Call(mb, message, null);
		}

		internal static bool Call(MonoBehaviour mb, string name, object arg) {
			MethodInfo method = Find(mb.GetType(), name);
			if(method == null)
				return false;
			try {
				method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch(TargetInvocationException e) {
				Debug.Log("Exception in " + mb.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		internal static MethodInfo Find(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo method;
			if(methods.TryGetValue(key, out method))
				return method;
			for(Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
			return methods[key] = method;
		}

		internal static void Wake(Component c) {
			if(building != null) {
				building.Add(c);
				return;
			}
			var mb = c as MonoBehaviour;
			if(mb == null || mb.awoken || mb.dying || !c.gameObject.activeInHierarchy)
				return;
			mb.awoken = true;
			Call(mb, "Awake", null);
			if(!mb.dying && c.gameObject.activeInHierarchy)
				Call(mb, "OnEnable", null);
		}

		internal static void WakeTree(GameObject root) {
			var tree = new List<GameObject>();
			root.Collect(tree);
			foreach(GameObject go in tree)
				foreach(Component c in go.components.ToArray())
					Wake(c);
		}

		internal static void Enable(GameObject go) {
			foreach(Component c in go.components.ToArray()) {
				var mb = c as MonoBehaviour;
				if(mb != null && mb.awoken)
					Call(mb, "OnEnable", null);
				else
					Wake(c);
			}
		}

		internal static void Disable(GameObject go) {
			foreach(Component c in go.components.ToArray()) {
				var mb = c as MonoBehaviour;
				if(mb != null && mb.awoken) {
					Call(mb, "OnDisable", null);
					StopRoutines(mb, true);
				}
			}
		}

		internal static void Destroy(Object o) {
			if(o == null || o.dying)
				return;
			o.dying = true;
			doomed.Add(o);
		}

		static void DestroyNow(GameObject root) {
			if(root.destroyed)
				return;
			var tree = new List<GameObject>();
			root.Collect(tree);
			bool wasActive = root.activeInHierarchy;
			root.transform.SetParentLocal(null);
			foreach(GameObject go in tree) {
				foreach(Component c in go.components.ToArray())
					DestroyComponent(c, wasActive && go.activeInHierarchy);
				go.destroyed = true;
				objects.Remove(go);
			}
		}

		static void DestroyComponent(Component c) {
			DestroyComponent(c, c.gameObject.activeInHierarchy);
			c.gameObject.components.Remove(c);
		}

		static void DestroyComponent(Component c, bool active) {
			if(c.destroyed)
				return;
			var mb = c as MonoBehaviour;
			if(mb != null && mb.awoken) {
				if(active)
					Call(mb, "OnDisable", null);
				Call(mb, "OnDestroy", null);
				StopRoutines(mb, true);
			}
			c.destroyed = true;
			components.Remove(c);
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name) {
			var routine = new Routine { owner = owner, body = body, name = name };
			if(Advance(routine))
				routines.Add(routine);
		}

		static bool Advance(Routine routine) {
			if(!routine.body.MoveNext())
				return false;
			var wait = routine.body.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds just waits one frame. This includes a
			// nested coroutine, which Unity would wait on until it finishes.
			routine.at = time + (wait == null ? Time.deltaTime / 2 : wait.seconds);
			return true;
		}

		static void RunRoutines() {
			foreach(Routine routine in routines.ToArray())
				if(routines.Contains(routine) && routine.at <= time + 1e-6) {
					routines.Remove(routine);
					if(Advance(routine))
						routines.Add(routine);
				}
		}

		internal static void StopRoutines(MonoBehaviour owner, bool invokesToo) {
			routines.RemoveAll(r => r.owner == (object)owner);
			if(invokesToo)
				CancelInvoke(owner, null);
		}

		internal static void StopRoutines(MonoBehaviour owner, string name) {
			routines.RemoveAll(r => r.owner == (object)owner && r.name == name);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) {
			invokes.Add(new Invoke { owner = owner, method = method, at = time + delay, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method) {
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes() {
			foreach(Invoke invoke in invokes.ToArray())
				if(invokes.Contains(invoke) && invoke.at <= time + 1e-6) {
					invoke.at += invoke.rate;
					Call(invoke.owner, invoke.method, null);
				}
		}
	}
}
