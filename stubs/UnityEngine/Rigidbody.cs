// Stand-in for the Unity engine's Rigidbody: its settings only; nothing is simulated.
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		bool freeze;

		public bool freezeRotation { get { return freeze; } set { freeze = value; } }
	}
}
