/*
 * Plays the sound named in soundName through BMSoundManager whenever Play is called.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
	public class SoundPlayer : MonoBehaviour {

		public string soundName;

	    public void Play() {
	        BMSoundManager.PlaySound(soundName);
	    }
	}
}
