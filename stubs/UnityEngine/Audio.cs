// Stands in for Unity 4's AudioSource and AudioListener: they keep their values and the play clock, and make no sound.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip, lastOneShot;
		public float volume = 1, pitch = 1, oneShotVolume;
		public bool loop, mute, playOnAwake = true;
		bool playing;
		float startAt;
		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float delay) { playing = clip != null; startAt = Time.realtimeSinceStartup + delay; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; oneShotVolume = volumeScale; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public float time { get => playing ? Mathf.Max(0, Time.realtimeSinceStartup - startAt) * pitch : 0; set => startAt = Time.realtimeSinceStartup - value; }
		public bool isPlaying => playing && (loop || time < clip.length);
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1;
	}
}
