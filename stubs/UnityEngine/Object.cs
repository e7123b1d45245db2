// Stand-in for the Unity engine (UnityEngine), which can't be had here: objects, components,
// transforms and coroutines, as far as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }
		internal virtual bool alive { get { return true; } }

		// A destroyed object compares equal to null and converts to false, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || !a.alive, bNull = (object)b == null || !b.alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Clones the object with its components and children, awake and in the scene.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			foreach(Component c in map.Values.OfType<Component>())
			{
				for(Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
				{
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value;
						if(typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out value))
						{
							f.SetValue(c, value);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy, true);
			return original is GameObject ? (T)(Object)copy : (T)map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name + (parent == null ? "(Clone)" : ""));
			copy.components.Clear();
			map[source] = copy;
			copy.tag = source.tag;
			copy.active = source.active;
			foreach(Component c in source.components)
			{
				// MemberwiseClone copies every field, private and non-serialized ones too, and
				// shares any list or array with the original; Unity's Instantiate copies only
				// serialized data and gives each clone its own collections.
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[c] = clone;
				if(clone is Behaviour b) b.awoken = b.started = false;
			}
			copy.transform = (Transform)map[source.transform];
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			if(parent != null) parent.children.Add(copy.transform);
			foreach(Transform child in source.transform.children)
			{
				Clone(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>Destroys a game object at the end of the frame; it gets no more messages.</summary>
		public static void Destroy(Object obj)
		{
			// Only a GameObject is queued, so passing a component does nothing here, unlike Unity,
			// where Destroy removes that component.
			var go = obj as GameObject;
			if(go != null && !go.pendingDestroy)
			{
				go.pendingDestroy = true;
				Engine.destroyQueue.Add(go);
			}
		}

		/// <summary>
		/// Casts straight to GameObject, so a component throws InvalidCastException here, while
		/// Unity accepts a component and keeps its whole object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).persistent = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool pendingDestroy, destroyed, persistent, active = true;
		public string tag = "Untagged";
		public Transform transform;

		/// <summary>A new object in the current scene; a RectTransform among the types replaces its Transform.</summary>
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach(Type t in types)
			{
				if(!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
			}
		}

		internal override bool alive { get { return !destroyed; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = active;
			active = value;
			if(value && !was && !Engine.building) Engine.Wake(this, true, true);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if(!Engine.building) Engine.Wake(this, false);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null)
		{
			foreach(var b in components.OfType<MonoBehaviour>().ToArray()) Engine.Send(b, methodName, value);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.pendingDestroy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy && !o.pendingDestroy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		// Behaviours, colliders and renderers can be switched off; here every component can.
		public bool enabled = true;
		internal override bool alive { get { return gameObject != null && gameObject.alive; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if(!includeInactive && !t.gameObject.activeSelf) return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach(Transform child in t.children) Collect(child, includeInactive, found);
		}
	}

	public class Behaviour : Component
	{
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield now, then on later frames.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			// Only a destroyed behaviour is refused; Unity also refuses, with an error, when the
			// game object is inactive. Nothing is returned, where Unity gives a Coroutine.
			if(this) Engine.Resume(this, routine);
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return _parent; } internal set { _parent = value; } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Hangs this transform under another, keeping where it stands in the world.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if(_parent != null) _parent.children.Remove(this);
			_parent = newParent;
			if(newParent != null) newParent.children.Add(this);
			position = p;
			rotation = r;
		}

		public Vector3 position
		{
			// Parent scale is ignored here, while Unity scales localPosition by the parent's scale
			// before rotating it, so positions under a scaled parent differ.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
	}

	public class RectTransform : Transform
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
