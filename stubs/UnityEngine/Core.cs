// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours and their life cycle,
// messages and Instantiate. Plain: it draws nothing and simulates nothing; the host (Host.cs) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Destroy acts at once in this stub, and only OnDisable runs (for an enabled behaviour on
		/// an active object), with no OnDestroy call, unlike Unity, which waits until after the
		/// current Update loop and then calls OnDestroy on the object's behaviours.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject) ((GameObject)obj).DestroyNow();
			else if (obj is Component) ((Component)obj).DestroyComponent();
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go) go.transform.root.gameObject.kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) return go;
					Component c = go.GetComponent(type);
					if (c) return c;
				}
			return null;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, (Vector3?)position, (Quaternion?)rotation); }

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (!source)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = source.CloneTree(null, map);
			foreach (Object copy in map.Values)
				if (copy is Component) RepointFields(copy, map);
			clone.name = source.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			clone.WakeTree();
			if (original is Component) return map[original];
			return clone;
		}

		// Points every reference into the copied hierarchy at its copy, as Unity's Instantiate does.
		static void RepointFields(Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(copy);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped)) f.SetValue(copy, mapped);
					else if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
					{
						Array array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) is Object && map.TryGetValue((Object)array.GetValue(i), out mapped)) array.SetValue(mapped, i);
						f.SetValue(copy, array);
					}
				}
		}

		internal Object CloneObject() { return (Object)MemberwiseClone(); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, asset;
		bool isActive = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			Transform t = new Transform();
			t.owner = this;
			components.Add(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return isActive; } }
		public bool activeInHierarchy { get { return isActive && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (isActive == value) return;
			bool before = activeInHierarchy;
			isActive = value;
			bool after = activeInHierarchy;
			if (before != after) ActivationChanged(after);
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}

		internal void ActivationChanged(bool on)
		{
			if (!isActive) return;
			foreach (Component c in components.ToArray())
				if (on) c.Enter();
				else c.Leave();
			foreach (Transform child in transform) child.gameObject.ActivationChanged(on);
		}

		internal void WakeTree() { if (activeInHierarchy) ActivationChanged(true); }

		internal void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform) child.gameObject.DestroyNow();
			if (activeInHierarchy) foreach (Component c in components.ToArray()) c.Leave();
			if (transform.parent) transform.parent.children.Remove(transform);
			foreach (Component c in components) c.destroyed = true;
			destroyed = true;
			all.Remove(this);
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(name);
			map[this] = go;
			go.tag = tag; go.layer = layer; go.isActive = isActive;
			go.components.Clear();
			foreach (Component c in components)
			{
				Component copy = (Component)c.CloneObject();
				copy.owner = go; copy.awoken = false; copy.started = false; copy.destroyed = false;
				if (copy is MonoBehaviour) ((MonoBehaviour)copy).routines = new List<Coroutine>();
				if (copy is Transform) ((Transform)copy).children = new List<Transform>();
				go.components.Add(copy);
				map[c] = copy;
			}
			go.transform.parentTransform = parent;
			if (parent) parent.children.Add(go.transform);
			foreach (Transform child in transform.children) child.gameObject.CloneTree(go.transform, map);
			return go;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in new[] { a.GetType(className), a.GetType("UnityEngine." + className) })
					if (t != null && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
			Debug.LogError("Can't add component '" + className + "' because it doesn't exist.");
			return null;
		}
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy) c.Enter();
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)c);
			return list.ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool CompareTag(string value) { return tag == value; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).Receive(methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// This stub only matches the whole name, unlike Unity, which also takes a path such as a
		/// parent's name, a slash and a child's name.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in all) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in all) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string value) { return owner.tag == value; }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.animation; } }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		internal void Wake()
		{
			if (awoken) return;
			awoken = true;
			if (this is Behaviour) ((Behaviour)this).CallMagic("Awake");
		}

		// Into an active hierarchy: Awake the first time, then OnEnable for an enabled behaviour.
		internal void Enter()
		{
			Wake();
			if (this is Behaviour && ((Behaviour)this).enabled) ((Behaviour)this).CallMagic("OnEnable");
		}

		// Out of an active hierarchy: OnDisable for an enabled behaviour, and its coroutines stop.
		internal void Leave()
		{
			if (this is Behaviour && ((Behaviour)this).enabled) ((Behaviour)this).CallMagic("OnDisable");
			if (this is MonoBehaviour) ((MonoBehaviour)this).StopAllCoroutines();
		}

		internal void DestroyComponent()
		{
			if (owner.activeInHierarchy) Leave();
			destroyed = true;
			owner.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner == null || !owner.activeInHierarchy || destroyed) return;
				if (value) Enter();
				else CallMagic("OnDisable");
			}
		}

		internal bool live { get { return !destroyed && isEnabled && owner.activeInHierarchy; } }

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Unity's magic methods are found by name, whatever their visibility, on the class or its bases.
		internal static MethodInfo FindMagic(Type type, string methodName)
		{
			string key = type.FullName + "." + methodName;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(Behaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal bool CallMagic(string methodName, object value = null)
		{
			MethodInfo m = FindMagic(GetType(), methodName);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
			object result;
			try { result = m.Invoke(this, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator && this is MonoBehaviour) ((MonoBehaviour)this).StartCoroutine((IEnumerator)result);
			return true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			routines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Stop(); }

		internal bool Receive(string methodName, object value) { return CallMagic(methodName, value); }
	}
}
