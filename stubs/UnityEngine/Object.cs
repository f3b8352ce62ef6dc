// Part of the Unity engine stand-in, written from what the game's scripts call: the object model
// (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform,
// ScriptableObject). The frame, coroutines and scenes that drive it are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName ?? GetType().Name; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent); }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Engine.AllObjects())
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		/// <summary>the scene this object lives in; null for a prefab (an asset, never awake).</summary>
		internal Engine.SceneData scene;

		public GameObject() : this("New Game Object") { }
		/// <summary>every object gets a RectTransform, so UI and world objects are laid out alike.</summary>
		public GameObject(string name)
		{
			this.name = name;
			components.Add(new RectTransform());
			components[0].gameObject = this;
			scene = Engine.SceneForNewObject();
			if (scene != null) scene.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get { return activeSelf_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf_) return;
			bool wasActive = activeInHierarchy;
			activeSelf_ = value;
			Engine.ActiveChanged(this, wasActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			Engine.InitSerializedFields(c, type, 0);
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (var child in go.transform.children)
				Collect(child.gameObject, list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed)
					Engine.CallMessage(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (var root in Engine.LiveObjects())
			{
				var found = root.transform.FindDeep(name);
				if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;

		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return enabled_ && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopAllCoroutines(this); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvoke(this); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type);
			Engine.CallMessage(so, "OnEnable", null);
			return so;
		}
	}

	public class Transform : Component
	{
		internal Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPosition_;
		public Vector3 localScale = Vector3.one;

		public virtual Vector3 localPosition { get { return localPosition_; } set { localPosition_ = value; } }

		public Transform parent
		{
			get { return parent_; }
			set { SetParent(value); }
		}

		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 lossyScale
		{
			get
			{
				var p = parent_ == null ? Vector3.one : parent_.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		/// <summary>world position: rotation is not modelled, only offsets and scales.</summary>
		public Vector3 position
		{
			get
			{
				if (parent_ == null) return localPosition;
				var s = parent_.lossyScale;
				var p = parent_.position;
				var l = localPosition;
				return new Vector3(p.x + l.x * s.x, p.y + l.y * s.y, p.z + l.z * s.z);
			}
			set { localPosition = ToLocal(value); }
		}

		Vector3 ToLocal(Vector3 world) { return parent_ == null ? world : parent_.InverseTransformPoint(world); }

		public Vector3 InverseTransformPoint(Vector3 world)
		{
			var s = lossyScale;
			var p = position;
			return new Vector3(Div(world.x - p.x, s.x), Div(world.y - p.y, s.y), Div(world.z - p.z, s.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 right { get { return Vector3.right; } }
		public Vector3 up { get { return Vector3.up; } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			var world = position;
			var wasActive = gameObject.activeInHierarchy;
			if (parent_ != null) parent_.children.Remove(this);
			else if (gameObject.scene != null) gameObject.scene.roots.Remove(gameObject);
			parent_ = p;
			if (p != null)
			{
				p.children.Add(this);
				Engine.MoveToScene(gameObject, p.gameObject.scene);
			}
			else if (gameObject.scene != null) gameObject.scene.roots.Add(gameObject);
			if (worldPositionStays) position = world;
			Engine.ActiveChanged(gameObject, wasActive);
		}

		List<Transform> Siblings { get { return parent_ != null ? parent_.children : null; } }

		public int GetSiblingIndex() { return Siblings == null ? 0 : Siblings.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			var s = Siblings;
			if (s == null) return;
			s.Remove(this);
			s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		internal Transform FindDeep(string n)
		{
			if (name == n) return this;
			foreach (var c in children)
			{
				var found = c.FindDeep(n);
				if (found != null) return found;
			}
			return null;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		/// <summary>anchors are not laid out: the anchored position is the local position.</summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		public void GetWorldCorners(Vector3[] corners)
		{
			var r = rect;
			var s = lossyScale;
			var p = position;
			corners[0] = new Vector3(p.x + r.xMin * s.x, p.y + r.yMin * s.y, p.z);
			corners[1] = new Vector3(p.x + r.xMin * s.x, p.y + r.yMax * s.y, p.z);
			corners[2] = new Vector3(p.x + r.xMax * s.x, p.y + r.yMax * s.y, p.z);
			corners[3] = new Vector3(p.x + r.xMax * s.x, p.y + r.yMin * s.y, p.z);
		}
	}
}
