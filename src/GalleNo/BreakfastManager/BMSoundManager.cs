/*
 * Keeps a single persistent audio component that finds sound and music sources by clip name and
 * switches the two volume groups on or off through an audio mixer. Awake enforces one instance and
 * keeps it across scene loads. Start applies the on/off choices saved in BMUserCareer. The static
 * methods all go through the private instance and do nothing when no instance exists, so callers
 * never need a null check of their own.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace GalleNo.BreakfastManager
{
	public class BMSoundManager : MonoBehaviour
	{
		//-----------------------------------
		// public variable
		//-----------------------------------

		public AudioSource[] sounds;
		/// <summary>
		/// Sources are matched by the name of their assigned clip, so each entry needs a clip whose
		/// name is unique within its array.
		/// </summary>
		public AudioSource[] music;
		/// <summary>
		/// The mixer must expose float parameters named "soundVolume" and "musicVolume"; the
		/// setters below write to them.
		/// </summary>
		public AudioMixer mixer;

		//-----------------------------------
		// private variable
		//-----------------------------------

		private static BMSoundManager instance = null;

		//-----------------------------------
		// private functions
		//-----------------------------------

		private BMSoundManager()
		{
		}

		private void Awake()
		{
			// A second copy arriving with a newly loaded scene destroys its own GameObject, so the
			// first instance stays the one the statics use.
			if (instance != null && instance != this)
			{
				Object.Destroy(base.gameObject);
				return;
			}
			Object.DontDestroyOnLoad(this);
			instance = this;
		}

		private void Start()
		{
			// Runs after Awake, so instance is already set and the static wrappers reach this
			// object.
			ActiveMusic(BMUserCareer.music);
			ActiveSound(BMUserCareer.sound);
		}

		//-----------------------------------
		// public functions
		//-----------------------------------

		public void SetActiveSound(bool active)
		{
			// 0 dB leaves the group at full level, while -80 dB is the bottom of Unity's mixer
			// range and mutes it.
			mixer.SetFloat("soundVolume", active ? 0f : -80f);
		}

		public void SetActiveMusic(bool active)
		{
			mixer.SetFloat("musicVolume", active ? 0f : -80f);
		}

		public AudioSource GetSoundSource(string name)
		{
			int num = sounds.Length;
			// Linear search that returns the first source whose clip name matches exactly and
			// case-sensitively; no match gives null.
			for (int i = 0; i < num; i++)
			{
				AudioClip clip = sounds[i].clip;
				if (clip.name.Equals(name))
				{
					return sounds[i];
				}
			}
			return null;
		}

		public AudioSource GetMusic(string name)
		{
			int num = music.Length;
			for (int i = 0; i < num; i++)
			{
				AudioClip clip = music[i].clip;
				if (clip.name.Equals(name))
				{
					return music[i];
				}
			}
			return null;
		}

		//-----------------------------------
		// static public functions
		//-----------------------------------

		public static void PlaySound(string name)
		{
			if (instance == null)
			{
				return;
			}
			// A sound that is already playing is stopped first, so a repeated call restarts it
			// from the beginning instead of being ignored.
			AudioSource soundSource = instance.GetSoundSource(name);
			if (soundSource != null)
			{
				if (soundSource.isPlaying)
				{
					soundSource.Stop();
				}
				soundSource.Play();
			}
		}

		public static AudioSource GetSound(string name)
		{
			return (instance != null) ? instance.GetSoundSource(name) : null;
		}

		public static void StopSound(string name)
		{
			if (instance == null)
			{
				return;
			}
			AudioSource soundSource = instance.GetSoundSource(name);
			if (soundSource != null)
			{
				soundSource.Stop();
			}
		}

		public static void PlayMusic(string name)
		{
			if (instance == null)
			{
				return;
			}
			AudioSource music = instance.GetMusic(name);
			// Unlike PlaySound, music that is already playing is left running, so calling this
			// every time a scene opens does not restart the track.
			if (music != null && !music.isPlaying)
			{
				music.Play();
			}
		}

		public static void StopMusic(string name)
		{
			if (instance == null)
			{
				return;
			}
			AudioSource music = instance.GetMusic(name);
			if (music != null)
			{
				music.Stop();
			}
		}

		public static void StopMusic()
		{
			if (instance == null)
			{
				return;
			}
			// Stops every music source that is playing, whatever its name.
			int num = instance.music.Length;
			for (int i = 0; i < num; i++)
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
			{
				return;
			}
			instance.SetActiveSound(active);
		}

		public static void ActiveMusic(bool active)
		{
			if (instance == null)
			{
				return;
			}
			instance.SetActiveMusic(active);
		}
	}
}
