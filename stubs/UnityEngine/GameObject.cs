// Stand-in for the Unity engine's GameObject: a node of the scene tree holding components, with activation, tags and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Tags and layers are stored exactly as given; none of the checks Unity makes against the
	/// project's defined tags or the layer range are done here.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		Transform ownTransform;
		string tagName = "Untagged";

		/// <summary>
		/// Any int is kept here, while Unity reports an error for a layer outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool bare)
		{
			this.name = name;
		}

		internal void SetTransform(Transform t) { ownTransform = t; }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return ownTransform; } }

		/// <summary>
		/// Setting a tag that is not defined in the project succeeds in this stub, unlike Unity,
		/// which throws.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool CompareTag(string tag) { return tagName == tag; }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if (isDestroyed || !activeSelfFlag) return false;
				Transform p = ownTransform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfFlag = value;
			Engine.ActivationChanged(this, wasActive);
		}

		public void SetActiveRecursively(bool state)
		{
			List<bool> before = new List<bool>();
			List<GameObject> all = new List<GameObject>();
			Collect(this, all);
			foreach (GameObject go in all) before.Add(go.activeInHierarchy);
			foreach (GameObject go in all) go.activeSelfFlag = state;
			for (int i = 0; i < all.Count; i++)
				if (before[i] != all[i].activeInHierarchy) Engine.ActivationChanged(all[i], before[i], false);
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		internal void Attach(Component c)
		{
			c.owner = this;
			c.isAsset = isAsset;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			c.EngineAdded();
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !IsNull(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !IsNull(c)) found.Add(c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectComponents(this, type, includeInactive, found);
			return found.ToArray();
		}

		static void CollectComponents(GameObject go, Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			into.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform.children.ToArray()) CollectComponents(child.gameObject, type, includeInactive, into);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					if (!(c is MonoBehaviour) || IsNull(c)) continue;
					MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object[] args = ps.Length == 0 ? null : new object[] { Engine.ConvertArgument(value, ps[0].ParameterType) };
					object result = Engine.Invoke(m, c, args);
					if (result is System.Collections.IEnumerator) ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool fromRoot = name.StartsWith("/");
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (go.name != parts[0] || !go.activeInHierarchy) continue;
					if (fromRoot && go.transform.parent != null) continue;
					Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tagName == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}
}
