// Stand-in for the Unity engine's Component: a part of a GameObject, with the shortcuts to its siblings.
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
		public GUITexture guiTexture { get { return owner.guiTexture; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }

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
