// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component): the plain headless
// engine of stubs/, written from what the scripts call. Engine runs the frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		internal bool dying;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if(IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		internal Object CloneMembers() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		// host: the scripts or components of that type on active objects.
		public static T[] FindObjectsOfType<T>() where T : Component {
			return Engine.components.FindAll(c => c is T && !c.destroyed && c.gameObject.activeInHierarchy).ConvertAll(c => (T)c).ToArray();
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.kept = true;
		}

		/// <summary>
		/// Only a GameObject can be copied here: a component or any other Object fails the cast.
		/// Unity clones a component's whole object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject source = (GameObject)original;
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach(Object clone in map.Values)
				Remap(clone, map);
			copy.SetActiveInternal(source.activeSelf);
			Engine.WakeTree(copy);
			return copy;
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.SetActiveInternal(false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach(Component c in source.components) {
				if(c is Transform || c.destroyed)
					continue;
				// Every field is copied as it stands, private and non-serialized ones included, so
				// a List field ends up shared by the original and the copy. Unity copies only
				// serialized fields and leaves the others at their initial values.
				var clone = (Component)c.CloneMembers();
				clone.dying = false;
				if(clone is MonoBehaviour)
					((MonoBehaviour)clone).awoken = ((MonoBehaviour)clone).started = false;
				go.Attach(clone);
				map[c] = clone;
			}
			foreach(Transform child in source.transform.children.ToArray()) {
				GameObject childCopy = Copy(child.gameObject, map);
				childCopy.transform.SetParentLocal(go.transform);
				childCopy.SetActiveInternal(child.gameObject.activeSelf);
			}
			return go;
		}

		static void Remap(Object clone, Dictionary<Object, Object> map) {
			if(clone is Transform || clone is GameObject)
				return;
			for(Type t = clone.GetType(); t != typeof(Object); t = t.BaseType) {
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(clone);
					Object target;
					if(value is Object && map.TryGetValue((Object)value, out target))
						f.SetValue(clone, target);
					else if(value is Object[]) {
						var array = (Object[])((Array)value).Clone();
						for(int i = 0; i < array.Length; i++)
							if(array[i] != null && map.TryGetValue(array[i], out target))
								array[i] = target;
						f.SetValue(clone, array);
					}
				}
			}
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag has not been
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			components.Add(transform);
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool CompareTag(string value) { return tag == value; }

		// Destroy was called on it or on a parent, and the frame has not ended yet.
		internal bool doomed { get { return dying || (transform.parent != null && transform.parent.gameObject.doomed); } }

		internal void SetActiveInternal(bool value) { active = value; }

		public void SetActive(bool value) {
			if(value == active)
				return;
			var tree = new List<GameObject>();
			Collect(tree);
			var before = tree.ConvertAll(g => g.activeInHierarchy);
			active = value;
			for(int i = 0; i < tree.Count; i++) {
				if(before[i] && !tree[i].activeInHierarchy)
					Engine.Disable(tree[i]);
				else if(!before[i] && tree[i].activeInHierarchy)
					Engine.Enable(tree[i]);
			}
		}

		internal void Collect(List<GameObject> tree) {
			tree.Add(this);
			foreach(Transform child in transform.children)
				child.gameObject.Collect(tree);
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components)
				if(c is T && !c.destroyed)
					return (T)c;
			return null;
		}

		public Component GetComponent(string type) {
			foreach(Component c in components)
				if(c.GetType().Name == type && !c.destroyed)
					return c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T();
			foreach(FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if(f.FieldType.IsArray && f.GetValue(c) == null)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if(f.FieldType == typeof(string) && f.GetValue(c) == null)
					f.SetValue(c, "");
			}
			Attach(c);
			Engine.Wake(c);
			return c;
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			var found = new List<T>();
			foreach(Component c in components)
				if(c is T && !c.destroyed)
					found.Add((T)c);
			foreach(Transform child in transform.children)
				if(child.gameObject.activeInHierarchy)
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public static GameObject Find(string name) {
			foreach(GameObject go in Engine.objects)
				if(go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach(Component c in components.ToArray())
				if(c is MonoBehaviour && !c.destroyed)
					received |= Engine.Call((MonoBehaviour)c, methodName, value);
			if(!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		/// <summary>
		/// Read-only here, while a Unity component can also set its object's tag.
		/// </summary>
		public string tag { get { return gameObject.tag; } }

		public bool CompareTag(string value) { return gameObject.CompareTag(value); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute {
	}
}
