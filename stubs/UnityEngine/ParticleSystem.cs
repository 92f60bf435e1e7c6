// Stand-in for the Unity engine's ParticleSystem: nothing is emitted, but it knows whether it plays and keeps its settings. It plays from the start (play on awake) until stopped; Play and Stop reach the child systems too.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool toldToPlay, toldAtAll;
		float emissionRateValue = 10f, gravityModifierValue, startLifetimeValue = 5f, startSizeValue = 1f, startSpeedValue = 5f;

		public float emissionRate { get { return emissionRateValue; } set { emissionRateValue = value; } }
		public float gravityModifier { get { return gravityModifierValue; } set { gravityModifierValue = value; } }
		public float startLifetime { get { return startLifetimeValue; } set { startLifetimeValue = value; } }
		public float startSize { get { return startSizeValue; } set { startSizeValue = value; } }
		public float startSpeed { get { return startSpeedValue; } set { startSpeedValue = value; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { Tell(true, withChildren); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Tell(false, withChildren); }

		void Tell(bool play, bool withChildren)
		{
			ParticleSystem[] targets = withChildren ? owner.GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
			foreach (ParticleSystem ps in targets) { ps.toldAtAll = true; ps.toldToPlay = play; }
		}
	}
}
