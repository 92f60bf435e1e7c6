// Stand-in for the Unity engine's MeshFilter: holds the object's mesh; `mesh` makes a per-object copy on first access.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		Mesh meshValue;

		public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; } }

		// as Unity: no mesh gives a new empty one; a mesh this filter did not make is duplicated ("<name> Instance")
		// and the copy replaces the shared mesh from then on
		public Mesh mesh
		{
			get
			{
				if (IsNull(meshValue)) meshValue = new Mesh { owner = this };
				else if (!ReferenceEquals(meshValue.owner, this)) meshValue = meshValue.Copy(meshValue.name + " Instance");
				meshValue.owner = this;
				return meshValue;
			}
			set { meshValue = value; }
		}
	}
}
