// Stand-in for the Unity engine's AnimationEvent: a message sent to the animated object when a clip's time passes a point.
namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;

		public AnimationEvent() { }

		internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }

		// the argument the message carries: the parameter the event sets, or none
		internal object Argument
		{
			get
			{
				if (!Object.IsNull(objectReferenceParameter)) return objectReferenceParameter;
				if (!string.IsNullOrEmpty(stringParameter)) return stringParameter;
				if (floatParameter != 0f) return floatParameter;
				if (intParameter != 0) return intParameter;
				return null;
			}
		}
	}
}
