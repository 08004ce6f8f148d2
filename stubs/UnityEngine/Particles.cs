// A stand-in for the Unity engine: a particle system that keeps the particles it emits for their
// lifetime in game time. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity;
			public float size, lifetime, startLifetime;
			public Color32 color;
		}

		public float startSize = 1, startLifetime = 5;
		public Color startColor = Color.white;

		// The living particles as emitted, with the time each was born.
		readonly List<Particle> emitted = new List<Particle>();
		readonly List<float> born = new List<float>();

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				Emit(transform.position, Vector3.zero, startSize, startLifetime, startColor);
		}

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			Prune();
			emitted.Add(new Particle { position = position, velocity = velocity, size = size, lifetime = lifetime, startLifetime = lifetime, color = color });
			born.Add(Time.time);
		}

		// Drops the particles whose lifetime has run out.
		void Prune()
		{
			for (int i = emitted.Count - 1; i >= 0; i--)
				if (Time.time - born[i] >= emitted[i].startLifetime)
				{
					emitted.RemoveAt(i);
					born.RemoveAt(i);
				}
		}

		public int particleCount { get { Prune(); return emitted.Count; } }

		// Each particle as it is now: moved along its velocity, with the lifetime it has left.
		public int GetParticles(Particle[] particles)
		{
			Prune();
			int n = System.Math.Min(particles.Length, emitted.Count);
			for (int i = 0; i < n; i++)
			{
				Particle p = emitted[i];
				float age = Time.time - born[i];
				p.position = p.position + p.velocity * age;
				p.lifetime = p.startLifetime - age;
				particles[i] = p;
			}
			return n;
		}

		public void Clear()
		{
			emitted.Clear();
			born.Clear();
		}
	}
}
