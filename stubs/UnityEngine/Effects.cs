// Stand-in for UnityEngine's ParticleSystem and TrailRenderer: they keep whether they play and how many particles were emitted (nothing is simulated).
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;
		int particles;
		public bool isPlaying { get { return playing; } }
		/// <summary>The particles emitted since the last Clear.</summary>
		public int particleCount { get { return particles; } }
		/// <summary>Starts this system and, by default, the particle systems below it.</summary>
		public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = true; }
		public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = false; }
		public void Emit(int count) { particles += Math.Max(0, count); }
		public void Clear(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.particles = 0; }
		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
	}

	public class TrailRenderer : Renderer { }
}
