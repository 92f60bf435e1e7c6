// Stand-in for the Unity engine's Shader: found by name (any name gives a shader, so scripts run); its render queue follows the name as Unity's built-in shaders do.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader() { }

		public static Shader Find(string name)
		{
			Shader s;
			if (name == null) return null;
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name, isAsset = true };
			return s;
		}

		// Transparent shaders draw in the Transparent queue (3000), cutout ones in AlphaTest (2450), the rest in Geometry (2000)
		public int renderQueue
		{
			get
			{
				if (name.Contains("Cutout")) return 2450;
				return name.Contains("Transparent") ? 3000 : 2000;
			}
		}
	}
}
