/*
 * Loads the gameplay scene in the background and shows progress on an image that empties from
 * full. Start begins the load with activation held back, and Update moves the bar and lets the
 * scene switch in only after loading settles and a one-second hold has passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
	public class BMLoadingScreen : UIScreen
	{			
		public Image progress;
		private AsyncOperation async = null;
		private float activateDelay;

		// Use this for initialization
		IEnumerator Start ()
		{
			base.Start ();

			activateDelay = 0.0f;
			progress.fillAmount = 1.0f;

			// BMMenuBar treats EmptyScene the same as having no parent scene.
			UIScreen.ParentScene = BMScenesList.EmptyScene;
			parentScreen = null;

			if (BMSoundManager.GetSound ("coins") != null) {
				BMSoundManager.StopSound ("coins");
			}

			async = SceneManager.LoadSceneAsync (BMScenesList.Gameplay, LoadSceneMode.Single);
			async.allowSceneActivation = false;
			yield return async;
		}

		// Update is called once per frame
		void Update ()
		{
			// Unity's progress stops at 0.9 while activation is held back, so this value bottoms
			// out at 0.1, which the 0.15 check below catches.
			float progressValue = 1.0f - async.progress;
			progressValue = progressValue <= 0.0f ? 0.0f : progressValue;

			if (progressValue <= 0.15f) {
				progressValue = 0.0f;
				activateDelay += Time.deltaTime;

				// Example: at 60 frames per second the hold lasts about 60 frames before
				// activation is allowed.
				if (activateDelay >= 1.0f) {
					activateDelay = 0.0f;
					async.allowSceneActivation = true;
				}
			}
			
			progress.fillAmount = BMApplicationData.Lerp (progress.fillAmount, progressValue, Time.deltaTime);
		}
	}
}
