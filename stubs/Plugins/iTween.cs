// Stand-in for the iTween tweening plug-in: each tween is a component on the tweened object that the engine's frames drive, with callbacks sent by SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only ten of iTween's ease types are defined here, so names such as easeInQuad or spring fail
	/// to parse in Ease and fall back to easeOutExpo with a warning.
	/// </summary>
	public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine, easeInQuart, easeOutExpo, easeInOutExpo, easeOutCirc, easeOutBack, easeOutBounce }

	static readonly List<iTween> tweens = new List<iTween>();
	static GameObject cameraFade;

	// one tween, in plain fields that Instantiate copies: its method, its lower-cased arguments, its clock, its start and end values
	[SerializeField] string method, tweenName;
	[SerializeField] Hashtable args;
	[SerializeField] float delay, duration, startTime;
	[SerializeField] bool ignoreTimeScale, isLocal, loop, begun, finished;
	[SerializeField] EaseType ease;
	[SerializeField] Vector3 from, to;
	[SerializeField] Color fromColor, toColor;
	[SerializeField] int valueKind;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return table; }
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, "ScaleBy", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "RotateTo", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "ValueTo", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "ColorTo", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "FadeTo", args); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, "AudioTo", args); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, "PunchPosition", args); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "ShakeRotation", args); }

	// the full-screen fade: a GUITexture over the whole screen at the given depth, clear until faded
	public static GameObject CameraFadeAdd(Texture2D texture, int depth)
	{
		if (cameraFade == null)
		{
			cameraFade = new GameObject("iTween Camera Fade");
			cameraFade.AddComponent<GUITexture>();
		}
		cameraFade.transform.position = new Vector3(0.5f, 0.5f, depth);
		cameraFade.transform.localScale = Vector3.one;
		cameraFade.guiTexture.texture = texture;
		cameraFade.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0f);
		return cameraFade;
	}

	public static void CameraFadeFrom(float amount, float time)
	{
		if (cameraFade == null) { Debug.LogError("iTween Error: call CameraFadeAdd before camera fading."); return; }
		Color c = cameraFade.guiTexture.color;
		c.a = amount;
		cameraFade.guiTexture.color = c;
		Launch(cameraFade, "FadeTo", Hash("alpha", 0f, "time", time));
	}

	public static void CameraFadeTo(float amount, float time)
	{
		if (cameraFade == null) { Debug.LogError("iTween Error: call CameraFadeAdd before camera fading."); return; }
		Launch(cameraFade, "FadeTo", Hash("alpha", amount, "time", time));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in Live()) if (t.gameObject == target) t.TweenStop();
	}

	public static void StopByName(string name)
	{
		foreach (iTween t in Live()) if (t.tweenName == name) t.TweenStop();
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween t in Live()) if (t.gameObject == target && t.tweenName == name) t.TweenStop();
	}

	static List<iTween> Live()
	{
		tweens.RemoveAll(t => t == null || t.finished);
		return new List<iTween>(tweens);
	}

	static void Launch(GameObject target, string method, Hashtable given)
	{
		if (target == null) { Debug.LogError("iTween Error: " + method + " has no target object."); return; }
		Hashtable lowered = new Hashtable();
		if (given != null) foreach (DictionaryEntry e in given) lowered[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween t = target.AddComponent<iTween>();
		t.method = method;
		t.args = lowered;
		t.tweenName = lowered["name"] as string;
		t.delay = Number(lowered["delay"], 0f);
		t.duration = Number(lowered["time"], 1f);
		t.ignoreTimeScale = lowered["ignoretimescale"] is bool && (bool)lowered["ignoretimescale"];
		t.isLocal = lowered["islocal"] is bool && (bool)lowered["islocal"];
		// Only "loop" repeats here. iTween's pingPong, which plays back and forth, plays once in
		// this stub.
		t.loop = lowered["looptype"] != null && string.Equals(lowered["looptype"].ToString(), "loop", StringComparison.OrdinalIgnoreCase);
		t.ease = Ease(lowered["easetype"]);
		t.startTime = t.TweenClock() + t.delay;
		if (!tweens.Contains(t)) tweens.Add(t);
		if (t.delay <= 0f) t.TweenBegin();
	}

	// an instantiated copy of a running tween runs on too
	void Awake()
	{
		if (finished) Destroy(this);
		else if (!tweens.Contains(this)) tweens.Add(this);
	}

	void Update()
	{
		if (finished) return;
		if (method == null) { TweenStop(); return; }
		float now = TweenClock();
		if (now < startTime) return;
		if (!begun) { TweenBegin(); if (finished) return; }
		float p = duration > 0f ? Mathf.Clamp01((now - startTime) / duration) : 1f;
		TweenApply(p);
		if (finished || p < 1f) return;
		if (loop && duration > 0f) { startTime += duration; return; }
		TweenStop();
		TweenCallback("oncomplete", null);
	}

	float TweenClock() { return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; }

	void TweenStop()
	{
		finished = true;
		tweens.Remove(this);
		Destroy(this);
	}

	// when the delay is over: take the start values, replace a running tween of the same kind, send onstart
	void TweenBegin()
	{
		begun = true;
		string kind = Kind(method);
		// as iTween's conflict check: a tween the same as one already running on the object is dropped, so one
		// launched again each frame runs on to its end
		foreach (iTween other in Live())
			if (other != this && other.begun && other.gameObject == gameObject && other.method == method && SameArgs(other.args, args)) { TweenStop(); return; }
		if (kind != null)
			foreach (iTween other in Live())
				if (other != this && other.begun && other.gameObject == gameObject && Kind(other.method) == kind) other.TweenStop();
		Transform tr = transform;
		switch (method)
		{
			case "MoveTo":
				from = isLocal ? tr.localPosition : tr.position;
				// iTween also accepts a Transform as position, but this stub ignores it, so
				// without x, y, z the object stays put. The path, looktarget and orienttopath
				// arguments are ignored too.
				to = Axes(args["position"] is Vector3 ? (Vector3)args["position"] : from);
				break;
			case "ScaleTo":
				from = tr.localScale;
				// A Transform given as scale, which iTween accepts, is ignored here, as is a
				// Transform given as rotation below.
				to = Axes(args["scale"] is Vector3 ? (Vector3)args["scale"] : from);
				break;
			case "ScaleBy":
				from = tr.localScale;
				// iTween's amount vector is ignored here, and only x, y, z multiply the scale.
				to = Vector3.Scale(from, Axes(Vector3.one));
				break;
			case "RotateTo":
				from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				Vector3 aim = Axes(args["rotation"] is Vector3 ? (Vector3)args["rotation"] : from);
				to = from + new Vector3(Mathf.DeltaAngle(from.x, aim.x), Mathf.DeltaAngle(from.y, aim.y), Mathf.DeltaAngle(from.z, aim.z));
				break;
			// For PunchPosition and ShakeRotation, iTween's amount vector is ignored here. Only x,
			// y, z give the size, so amount alone moves nothing.
			case "PunchPosition":
				from = isLocal ? tr.localPosition : tr.position;
				to = Axes(Vector3.zero);
				break;
			case "ShakeRotation":
				from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				to = Axes(Vector3.zero);
				break;
			case "ColorTo":
			case "FadeTo":
				// iTween's color argument to ColorTo and its amount argument to FadeTo are ignored
				// here. Only this object's renderer or GUITexture changes, whereas iTween by
				// default includes the children too.
				fromColor = toColor = CurrentColor();
				toColor.r = Number(args["r"], toColor.r);
				toColor.g = Number(args["g"], toColor.g);
				toColor.b = Number(args["b"], toColor.b);
				toColor.a = Number(args["alpha"], Number(args["a"], toColor.a));
				break;
			case "AudioTo":
				AudioSource source = GetComponent<AudioSource>();
				// iTween's audiosource argument is ignored here, and only an AudioSource on this
				// object is read and changed.
				from = source != null ? new Vector3(source.volume, source.pitch, 0f) : new Vector3(1f, 1f, 0f);
				to = new Vector3(Number(args["volume"], from.x), Number(args["pitch"], from.y), 0f);
				break;
			case "ValueTo":
				object a = args["from"], b = args["to"];
				// A Color or Rect, which iTween's ValueTo accepts, counts as the number 0 in this
				// stub.
				valueKind = a is Vector3 || b is Vector3 ? 3 : a is Vector2 || b is Vector2 ? 2 : 1;
				from = Value(a);
				to = Value(b);
				break;
		}
		if (args["speed"] != null && (method == "MoveTo" || method == "ScaleTo" || method == "ScaleBy" || method == "RotateTo"))
		{
			float speed = Number(args["speed"], 0f);
			if (speed > 0f) duration = (to - from).magnitude / speed;
		}
		TweenCallback("onstart", null);
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry e in a)
			if (!b.ContainsKey(e.Key) || !Equals(e.Value, b[e.Key])) return false;
		return true;
	}

	void TweenApply(float p)
	{
		float e = Curve(ease, p);
		Vector3 v = from + (to - from) * e;
		Transform tr = transform;
		switch (method)
		{
			case "MoveTo":
				if (isLocal) tr.localPosition = v; else tr.position = v;
				break;
			case "ScaleTo":
			case "ScaleBy":
				tr.localScale = v;
				break;
			case "RotateTo":
				if (isLocal) tr.localEulerAngles = v; else tr.eulerAngles = v;
				break;
			case "PunchPosition":
				// a damped swing out along the amount and back, at rest when p reaches 1
				Vector3 swing = to * (1.22f * (1f - p) * (1f - p) * Mathf.Sin(p * Mathf.PI * 5f));
				if (isLocal) tr.localPosition = from + swing; else tr.position = from + swing;
				break;
			case "ShakeRotation":
				Vector3 shake = p < 1f ? Vector3.Scale(to, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1f - p) : Vector3.zero;
				if (isLocal) tr.localEulerAngles = from + shake; else tr.eulerAngles = from + shake;
				break;
			case "ColorTo":
			case "FadeTo":
				Color c = fromColor + (toColor - fromColor) * e;
				if (renderer != null) renderer.material.color = c;
				if (guiTexture != null) guiTexture.color = c;
				break;
			case "AudioTo":
				AudioSource source = GetComponent<AudioSource>();
				if (source != null) { source.volume = v.x; source.pitch = v.y; }
				break;
			case "ValueTo":
				object value = valueKind == 1 ? (object)v.x : valueKind == 2 ? (object)new Vector2(v.x, v.y) : v;
				TweenCallback("onupdate", value);
				return;
		}
		TweenCallback("onupdate", null);
	}

	// sends "on..." by name to the object given as "on...target" (this object by default), with "on...params" or the value
	void TweenCallback(string key, object value)
	{
		string name = args[key] as string;
		if (string.IsNullOrEmpty(name)) return;
		GameObject target = args[key + "target"] as GameObject;
		if (ReferenceEquals(target, null)) target = gameObject;
		if (target == null) return;
		if (value == null) value = args[key + "params"];
		target.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
	}

	Color CurrentColor()
	{
		if (renderer != null) return renderer.material.color;
		if (guiTexture != null) return guiTexture.color;
		return Color.white;
	}

	// "x", "y", "z" override the axes of a start vector
	Vector3 Axes(Vector3 v) { return new Vector3(Number(args["x"], v.x), Number(args["y"], v.y), Number(args["z"], v.z)); }

	static Vector3 Value(object o)
	{
		if (o is Vector3) return (Vector3)o;
		if (o is Vector2) return new Vector3(((Vector2)o).x, ((Vector2)o).y, 0f);
		return new Vector3(Number(o, 0f), 0f, 0f);
	}

	static float Number(object o, float fallback)
	{
		return o is IConvertible && !(o is string) ? Convert.ToSingle(o, CultureInfo.InvariantCulture) : fallback;
	}

	// what a tween acts on; a new tween on an object replaces a running one of the same kind (values run side by side)
	static string Kind(string method)
	{
		switch (method)
		{
			case "ScaleBy": return "ScaleTo";
			case "FadeTo": return "ColorTo";
			case "ValueTo": return null;
			default: return method;
		}
	}

	static EaseType Ease(object o)
	{
		if (o is EaseType) return (EaseType)o;
		EaseType parsed;
		if (o != null && Enum.TryParse(o.ToString(), true, out parsed)) return parsed;
		if (o != null) Debug.LogWarning("iTween: unknown ease type " + o + ", using easeOutExpo.");
		return EaseType.easeOutExpo;
	}

	static float Curve(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, 10f - 20f * t)) / 2f;
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeOutBack: return 1f + 2.70158f * (t - 1f) * (t - 1f) * (t - 1f) + 1.70158f * (t - 1f) * (t - 1f);
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}
}
