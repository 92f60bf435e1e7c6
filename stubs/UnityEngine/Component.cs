// Stand-in for the Unity engine's Component: a part of a GameObject, with the shortcuts to its siblings.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public AudioSource audio { get { return owner.audio; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public bool CompareTag(string tag) { return owner.CompareTag(tag); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		// the engine's own components copy their whole state when the object is instantiated
		internal virtual void AfterClone() { }
		// called each frame after Update for the engine's own behaviours (animation)
		internal virtual void EngineUpdate() { }
		// called when an engine behaviour starts running: its object made or activated, or the behaviour enabled (audio, animation)
		internal virtual void EngineEnable() { }
		// called when a running engine behaviour stops: its object deactivated or the behaviour disabled
		internal virtual void EngineDisable() { }
		// called by AddComponent once the component is attached (colliders take the mesh's size, as Unity's Reset does)
		internal virtual void EngineAdded() { }
	}
}
