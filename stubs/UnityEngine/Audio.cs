// A stand-in for the Unity engine: audio clips, sources and the DSP clock. Nothing is heard; what was
// played is recorded on the source.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A blank clip of the given length in seconds (stand-in only).</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>One play of a clip (stand-in only); time is when it starts, in game time.</summary>
		public sealed class PlayRecord
		{
			public AudioClip clip;
			public float volume, pitch;
			public double time;
			public bool oneShot;
		}

		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public int priority = 128;
		public bool loop;

		/// <summary>Every Play, PlayScheduled and PlayOneShot, in order (stand-in only).</summary>
		[System.NonSerialized] public readonly List<PlayRecord> played = new List<PlayRecord>();
		bool voicing;
		AudioClip voiceClip;
		double voiceEnd, shotsEnd = double.NegativeInfinity;

		public void Play() { PlayScheduled(Time.time); }

		// A scheduled clip counts as playing from the call until it ends.
		public void PlayScheduled(double time)
		{
			if (clip == null)
				return;
			voicing = true;
			voiceClip = clip;
			voiceEnd = System.Math.Max(time, Time.time) + clip.length;
			Record(clip, 1, time, false);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip == null)
				return;
			shotsEnd = System.Math.Max(shotsEnd, Time.time + clip.length);
			Record(clip, volumeScale, Time.time, true);
		}

		public bool isPlaying
		{
			get { return voicing && (loop || Time.time < voiceEnd) || Time.time < shotsEnd; }
		}

		void Record(AudioClip c, float scale, double time, bool oneShot)
		{
			played.Add(new PlayRecord { clip = c, volume = volume * scale, pitch = pitch, time = time, oneShot = oneShot });
		}
	}

	public static class AudioSettings
	{
		public static double dspTime { get { return Time.time; } }
	}
}
