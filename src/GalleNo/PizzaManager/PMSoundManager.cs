/*
 * Keeps one audio manager alive across scene loads and routes static calls to it. Awake destroys
 * any later copy and marks the first with DontDestroyOnLoad. Static helpers find sources by clip
 * name through that instance, and do nothing or return null before it exists. Muting sets the
 * AudioMixer's exposed soundVolume and musicVolume parameters to 0 dB for on and -80 dB for off,
 * and Start applies the saved PMUserCareer settings.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace GalleNo.PizzaManager
{
	public class PMSoundManager : MonoBehaviour
	{
		private static PMSoundManager instance = null;
		public AudioSource[] sounds;
		public AudioSource[] music;
		public AudioMixer mixer;

		private PMSoundManager ()
		{
		}

		private void Awake ()
		{
			// A later copy removes its whole GameObject, so the first instance keeps its state and
			// any playing music.
			if (instance != null && instance != this)
			{
				Destroy (gameObject);
				return;
			}
			DontDestroyOnLoad (this);
			instance = this;
		}

		private void Start ()
		{
			ActiveMusic (PMUserCareer.music);
			ActiveSound (PMUserCareer.sound);
		}
	
		public void SetActiveSound (bool active)
		{
			mixer.SetFloat ("soundVolume", active ? 0f : -80f);
		}

		public void SetActiveMusic (bool active)
		{
			mixer.SetFloat ("musicVolume", active ? 0f : -80f);
		}

		/// <summary>
		/// Linear search returning the first source whose clip name matches, or null; every entry
		/// needs a clip assigned.
		/// </summary>
		public AudioSource GetSoundSource (string name)
		{
			for (int i = 0; i < sounds.Length; i++) {
				if (sounds [i].clip.name.Equals (name)) {
					return sounds [i];
				}
			}
			return null;
		}

		public AudioSource GetMusic (string name)
		{
			for (int i = 0; i < music.Length; i++) {
				if (music [i].clip.name.Equals (name)) {
					return music [i];
				}
			}
			return null;
		}

		public static void PlaySound (string name)
		{
			if (instance == null) {
				return;
			}
			AudioSource sound = instance.GetSoundSource (name);
			if (sound != null) {
				// A sound that is already playing is stopped first, so it restarts from the
				// beginning.
				if (sound.isPlaying) {
					sound.Stop ();
				}
				sound.Play ();
			}
		}

		public static AudioSource GetSound (string name)
		{
			if (instance == null) {
				return null;
			} else {
				return instance.GetSoundSource (name);
			}
		}

		public static void StopSound (string name)
		{
			if (instance == null) {
				return;
			}
			AudioSource sound = instance.GetSoundSource (name);
			if (sound != null) {
				sound.Stop ();
			}
		}

		public static void PlayMusic (string name)
		{
			if (instance == null) {
				return;
			}
			AudioSource music = instance.GetMusic (name);
			// Music that is already playing is left alone, so repeated calls don't restart the
			// track.
			if (music != null && !music.isPlaying) {
				music.Play ();
			}
		}

		public static void StopMusic (string name)
		{
			if (instance == null) {
				return;
			}
			AudioSource music = instance.GetMusic (name);
			if (music != null) {
				music.Stop ();
			}
		}

		public static void StopMusic ()
		{
			if (instance == null) {
				return;
			}
			int musicSize = instance.music.Length;
			for (int i = 0; i < musicSize; i++) {
				if (instance.music [i].isPlaying) {
					instance.music [i].Stop ();
				}
			}
		}

		public static void ActiveSound (bool active)
		{
			if (instance == null) {
				return;
			}
			instance.SetActiveSound (active);
		}

		public static void ActiveMusic (bool active)
		{
			if (instance == null) {
				return;
			}
			instance.SetActiveMusic (active);
		}
	}
}
