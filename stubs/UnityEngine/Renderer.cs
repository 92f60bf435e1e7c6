// Stand-in for the Unity engine's Renderer: its materials (shared, or per-object copies made on first access of `material`), world bounds from the mesh through the transform, and visibility in the cameras' frustums.
namespace UnityEngine
{
	public class Renderer : Component
	{
		internal bool isEnabled = true;
		internal bool staticBatched;
		Material[] mats = new Material[0];
		bool castShadowsValue = true, receiveShadowsValue = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool castShadows { get { return castShadowsValue; } set { castShadowsValue = value; } }
		public bool receiveShadows { get { return receiveShadowsValue; } set { receiveShadowsValue = value; } }

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material material { get { return Instanced(0); } set { sharedMaterial = value; } }

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < mats.Length; i++) Instanced(i);
				return (Material[])mats.Clone();
			}
			set { sharedMaterials = value; }
		}

		// a material this renderer did not copy is replaced by a copy named "<name> (Instance)", as Unity does
		Material Instanced(int i)
		{
			if (i >= mats.Length || IsNull(mats[i])) return null;
			if (!ReferenceEquals(mats[i].owner, this))
			{
				Material copy = new Material(mats[i]);
				copy.name = mats[i].name + " (Instance)";
				copy.owner = this;
				mats[i] = copy;
			}
			return mats[i];
		}

		public Bounds bounds { get { return ComputeBounds(); } }

		internal virtual Bounds ComputeBounds()
		{
			MeshFilter mf = GetComponent<MeshFilter>();
			if (mf != null && !IsNull(mf.sharedMesh)) return TransformBounds(transform.localToWorldMatrix, mf.sharedMesh.bounds);
			return new Bounds(transform.position, Vector3.zero);
		}

		// the world axis-aligned box around the 8 corners of a local box
		internal static Bounds TransformBounds(Matrix4x4 m, Bounds local)
		{
			Vector3 min = local.min, max = local.max;
			Bounds world = new Bounds(m.MultiplyPoint3x4(min), Vector3.zero);
			for (int i = 1; i < 8; i++)
				world.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
			return world;
		}

		// visible when enabled on an active object and inside the frustum of an enabled camera
		public bool isVisible
		{
			get
			{
				if (!isEnabled || owner == null || !owner.activeInHierarchy) return false;
				Bounds b = bounds;
				foreach (Camera cam in Camera.allCameras)
					if (cam.InFrustum(b)) return true;
				return false;
			}
		}
	}
}
