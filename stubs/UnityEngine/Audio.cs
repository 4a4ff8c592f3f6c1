// Stand-in for Unity's audio: clips have a name and a length; sources sound in game time and report to Host.sounds (engine stand-in, plain).
namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
		// host side: a placeholder clip
		public AudioClip(string name, float length){ this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		/// <summary>
		/// Kept but never applied here, unlike Unity, where it scales loudness.
		/// </summary>
		public float volume = 1f;
		AudioClip played;
		bool playing;
		double start, shotsEnd;

		// true while the played clip (until its length passes; looping: until Stop) or a one-shot still sounds
		public bool isPlaying {
			get { return (playing && (loop || Host.time < start + played.length - 1e-6)) || Host.time < shotsEnd - 1e-6; }
		}
		public void Play(){
			if(clip == null) return;
			played = clip; playing = true; start = Host.time;
			Host.sounds.Add(clip.name);
		}
		public void Stop(){ playing = false; shotsEnd = 0; }
		public void PlayOneShot(AudioClip clip){
			if(clip == null) return;
			if(Host.time + clip.length > shotsEnd) shotsEnd = Host.time + clip.length;
			Host.sounds.Add(clip.name);
		}
	}

	public class AudioListener : Behaviour {}
}
