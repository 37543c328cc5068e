// Stand-in for UnityEngine's ParticleSystem and TrailRenderer: they keep whether they play (no particles are simulated).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		/// <summary>Starts this system and, by default, the particle systems below it.</summary>
		public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = true; }
		public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = false; }
		/// <summary>Removes the live particles; the stand-in has none to remove.</summary>
		public void Clear(bool withChildren = true) { }
		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
	}

	public class TrailRenderer : Renderer { }
}
