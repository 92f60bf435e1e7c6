// Stand-in for the Unity engine's HideInInspector attribute (the field is still copied by Instantiate).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
