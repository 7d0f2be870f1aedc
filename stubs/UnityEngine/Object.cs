// Stand-in for Unity's engine: Object, Component, GameObject and Transform (scene objects and their hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal Object CloneRaw() { return (Object)MemberwiseClone(); }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Returns the bare name, while Unity's ToString adds the type in parentheses after it.
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		// Copies a GameObject (or a component's GameObject) with its components and children; the copy
		// Awakes at once when it is active and the scene has begun. Fields pointing inside the copied
		// tree are re-pointed to the copies, as in Unity.
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original.CloneRaw();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.localRotation;
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform))
					Repoint(c, map);
			Engine.ActiveChanged(root, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, parent);
			go.active = src.active;
			go.layer = src.layer;
			go.tag = src.tag;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component comp in src.components)
			{
				if (comp is Transform)
					continue;
				// MemberwiseClone is shallow, so a list or array field is shared by the original
				// and the copy, whereas Unity's Instantiate gives the copy's serialized lists and
				// arrays their own instances.
				var c = (Component)comp.CloneRaw();
				c.go = go;
				if (c is MonoBehaviour m)
					m.awoken = m.started = false;
				go.components.Add(c);
				Engine.components.Add(c);
				map[comp] = c;
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.go, go.transform, map);
			return go;
		}

		static void Repoint(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
						f.SetValue(c, copy);
		}

		// Removes at once (Unity waits for the frame's end): the object leaves the scene with its children.
		public static void Destroy(Object obj)
		{
			// A Transform is skipped without any message here, while Unity logs an error when
			// asked to destroy a Transform.
			if (IsNull(obj) || obj is Transform)
				return;
			if (obj is GameObject g)
				Engine.DestroyObject(g);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour m)
				{
					Engine.StopCoroutines(m, null);
					// Only OnDisable is called for a removed behaviour; Unity also calls OnDestroy
					// on a behaviour that has been awoken.
					if (m.awoken && m.enabled && c.go.activeInHierarchy)
						Engine.Call(m, "OnDisable");
				}
				c.go.components.Remove(c);
				Engine.components.Remove(c);
			}
			obj.destroyed = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		public Transform transform { get; }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object", null) { }

		public GameObject(string name) : this(name, null) { }

		// With a parent the new object sits at the parent's origin (local position zero, scale one, as set).
		public GameObject(string name, Transform parent)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.objects.Add(this);
			Engine.components.Add(transform);
			if (parent != null)
				transform.SetParent(parent, false);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parentT == null || transform.parentT.go.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.components.Add(c);
			if (c is MonoBehaviour m && Engine.began && activeInHierarchy)
				Engine.Wake(m);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		// Self first, then the children depth-first; objects inactive in the hierarchy are skipped unless asked.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive, false);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T t)
				{
					list.Add(t);
					if (firstOnly)
						return;
				}
			foreach (Transform child in transform.children)
			{
				child.go.Collect(list, includeInactive, firstOnly);
				if (firstOnly && list.Count > 0)
					return;
			}
		}

		// Self, then the parents upwards; inactive objects count too.
		public T GetComponentInParent<T>()
		{
			// Unity's GetComponentInParent without includeInactive returns only components on
			// active objects, but this walk checks every parent whatever its active state.
			for (Transform t = transform; t != null; t = t.parentT)
			{
				T found = t.go.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		// Active objects only; "a/b" looks for child b under an object named a.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Engine.objects)
			{
				if (g.name != parts[0] || !g.activeInHierarchy)
					continue;
				if (parts.Length == 1)
					return g;
				Transform t = g.transform.Find(parts[1]);
				if (t != null && t.go.activeInHierarchy)
					return t.go;
			}
			return null;
		}

		// Calls the method on every behaviour of the object (disabled ones too); inactive objects get nothing.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			int n = activeInHierarchy ? Engine.Deliver(this, methodName, value) : 0;
			if (n == 0 && options == SendMessageOptions.RequireReceiver)
				Engine.Error("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// The object and all its active children.
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			int n = activeInHierarchy ? Broadcast(methodName, parameter) : 0;
			if (n == 0 && options == SendMessageOptions.RequireReceiver)
				Engine.Error("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		int Broadcast(string methodName, object parameter)
		{
			int n = Engine.Deliver(this, methodName, parameter);
			foreach (Transform child in transform.children.ToArray())
				if (child.go.activeInHierarchy)
					n += child.go.Broadcast(methodName, parameter);
			return n;
		}
	}

	// Positions ignore rotation; position = parent's position + localPosition scaled by the parent's world scale.
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set { localPosition = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale); }
		}

		// World rotation: the euler angles of the parents added up.
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : Quaternion.Euler(parentT.rotation.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = parentT == null ? value : Quaternion.Euler(value.eulerAngles - parentT.rotation.eulerAngles); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public int childCount { get { return children.Count; } }

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		// worldPositionStays keeps the world position and scale (as the parent setter does); else the local values stay.
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == parentT)
				return;
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			// Only position and scale carry over: localRotation is kept, so the world rotation
			// shifts by the new parents' angles, whereas Unity also keeps the world rotation.
			if (worldPositionStays)
			{
				position = pos;
				localScale = p == null ? scale : Divide(scale, p.lossyScale);
			}
			Engine.ActiveChanged(go, was);
		}


		// Direct children by name; "a/b" walks down.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = Quaternion.Euler(localRotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle));
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
