// Stand-in for the social-network plug-in's ResultLogger: logs a result, spelling out its tables and lists.
using System.Collections;
using System.Text;
using UnityEngine;

public static class ResultLogger
{
	public static void logObject(object result) { Debug.Log(Describe(result)); }

	static string Describe(object o)
	{
		if (o == null) return "null";
		if (o is string) return (string)o;
		StringBuilder sb = new StringBuilder();
		IDictionary table = o as IDictionary;
		if (table != null)
		{
			sb.Append("{");
			foreach (DictionaryEntry e in table) sb.Append(sb.Length > 1 ? ", " : "").Append(e.Key).Append(": ").Append(Describe(e.Value));
			return sb.Append("}").ToString();
		}
		IEnumerable list = o as IEnumerable;
		if (list != null)
		{
			sb.Append("[");
			foreach (object item in list) sb.Append(sb.Length > 1 ? ", " : "").Append(Describe(item));
			return sb.Append("]").ToString();
		}
		return o.ToString();
	}
}
