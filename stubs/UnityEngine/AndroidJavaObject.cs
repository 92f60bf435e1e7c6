// Stand-in for the Unity engine's AndroidJavaObject: no Java here; calls are logged and return a stand-in object or the default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;

		internal AndroidJavaObject(string className, bool quiet) { this.className = className; }

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("AndroidJavaObject: new " + className + "(" + Describe(args) + ")");
		}

		/// <summary>
		/// This only logs the call, whereas Unity runs the Java method through JNI.
		/// </summary>
		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject: " + className + "." + methodName + "(" + Describe(args) + ")");
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject: " + className + "." + methodName + "(" + Describe(args) + ")");
			return Answer<ReturnType>(className + "." + methodName + "()");
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Debug.Log("AndroidJavaObject: " + className + "." + fieldName);
			return Answer<FieldType>(className + "." + fieldName);
		}

		/// <summary>
		/// Unity returns the Java result. Here T gets its default, or an AndroidJavaObject named
		/// after the call.
		/// </summary>
		static T Answer<T>(string what)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(what, true);
			return default(T);
		}

		static string Describe(object[] args)
		{
			if (args == null) return "";
			string[] parts = new string[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject o = args[i] as AndroidJavaObject;
				parts[i] = o != null ? o.className : args[i] is string ? "\"" + args[i] + "\"" : Convert.ToString(args[i]);
			}
			return string.Join(", ", parts);
		}
	}
}
