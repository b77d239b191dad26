/*
 * Keeps one persistent audio player alive across scene loads and gives the rest of the game static
 * calls to play or stop named sound effects and music tracks. Awake enforces a single instance:
 * any later copy destroys its own GameObject, and the survivor is kept by DontDestroyOnLoad. Clips
 * are looked up by the clip name on each AudioSource in the two arrays. Every static entry point
 * does nothing when no instance exists yet. Turning sound or music on and off goes through two
 * exposed parameters of the AudioMixer.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace GalleNo.SushiManager
{
	public class BMSoundManager : MonoBehaviour 
    {
		private static BMSoundManager instance = null;
		
		public AudioSource[] sounds;
		public AudioSource[] music;
		
		public AudioMixer mixer;

		private BMSoundManager()
		{

		}

		/// <summary>
		/// A second manager that arrives with a newly loaded scene removes itself here, so the
		/// first one keeps its sources and the static field never switches.
		/// </summary>
		void Awake()
		{
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(this);
			instance = this;
		}

        /// <summary>
        /// Applies the saved music and sound switches only after Awake has registered the instance;
        /// before that, the static wrappers would ignore the call.
        /// </summary>
        void Start()
        {
            ActiveMusic(BMUserCareer.music);
            ActiveSound(BMUserCareer.sound);
        }
        
        /// <summary>
        /// On means -20 dB and off means -80 dB, the mixer's lowest level, so effects are silenced
        /// while their sources keep playing.
        /// </summary>
        public void SetActiveSound(bool active)
        {
            mixer.SetFloat("soundVolume", active ? -20.0f : -80.0f);
        }
        
        /// <summary>
        /// Music that is on plays at 0 dB, the full mixer level, unlike effects, which sit at -20
        /// dB.
        /// </summary>
        public void SetActiveMusic(bool active)
        {
            mixer.SetFloat("musicVolume", active ? 0.0f : -80.0f);
        }

		/// <summary>
		/// Linear search by clip name: the first match wins, and null comes back when no clip has
		/// that name. Every entry needs a clip assigned for the comparison to work.
		/// </summary>
		public AudioSource GetSoundSource(string name)
		{
			for (int i=0; i<sounds.Length; i++)
			{
				if (sounds[i].clip.name.Equals(name))
				{
					return sounds[i];
				}
			}

			return null;
		}
		
		public AudioSource GetMusic(string name)
		{
			for (int i=0; i<music.Length; i++)
			{
				if (music[i].clip.name.Equals(name))
				{
					return music[i];
				}
			}
			return null;
		}

		/// <summary>
		/// A sound that is already playing is stopped first, so a repeated call restarts it from
		/// the beginning instead of being ignored.
		/// </summary>
		public static void PlaySound(string name)
		{
			if (instance == null) return;

            AudioSource source = instance.GetSoundSource(name);
            if (source != null)
			{
				if (source.isPlaying)
				{
					source.Stop();
				}

				source.Play();
			}
		}

        public static AudioSource GetSound(string name)
        {
            if (instance == null) return null;

            return instance.GetSoundSource(name);
        }

		public static void StopSound(string name)
		{
			if (instance == null) return;

            AudioSource source = instance.GetSoundSource(name);
			if (source != null)
			{
				source.Stop();
			}
		}

		/// <summary>
		/// Unlike PlaySound, a track that is already playing is left alone, so calling this each
		/// time a screen opens does not restart the music.
		/// </summary>
		public static void PlayMusic(string name)
		{
			if (instance == null) return;
			
			AudioSource source = instance.GetMusic(name);
			if (source != null) 
			{
				if (!source.isPlaying)
				{
					source.Play();
				}
			}
		}

		public static void StopMusic(string name)
		{
			if (instance == null) return;
			
			AudioSource source = instance.GetMusic(name);

			if (source != null)
			{
				source.Stop();
			}
		}
		
		/// <summary>
		/// Stops every music source, whatever its name.
		/// </summary>
		public static void StopMusic()
		{
			if (instance == null) 
				return;
            
			for (int i=0; i<instance.music.Length; i++)
			{
				if (instance.music[i].isPlaying)
				{
					instance.music[i].Stop();
				}
			}
		}
        
        public static void ActiveSound(bool active)
        {
			if (instance == null) 
				return;

            instance.SetActiveSound(active);
        }
        
        public static void ActiveMusic(bool active)
        {
			if (instance == null) 
				return;
            
            instance.SetActiveMusic(active);
        }
	}
}
