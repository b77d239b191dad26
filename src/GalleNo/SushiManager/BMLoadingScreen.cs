/*
 * Loads the gameplay scene in the background with activation held back, drains a fill bar as
 * loading advances, and lets the new scene take over one second after loading is nearly done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
	public class BMLoadingScreen : UIScreen {

		public Image progress;

		private AsyncOperation async;

		private float activateDelay;

		private IEnumerator Start() 
		{
			base.Start ();

			activateDelay = 0.0f; 

			progress.fillAmount = 1.0f;

			UIScreen.ParentScene = BMScenesList.EmptyScene;
			this.parentScreen = null;

			if (BMSoundManager.GetSound ("coins") != null) {
				BMSoundManager.StopSound ("coins");
			}

			async = SceneManager.LoadSceneAsync (BMScenesList.Gameplay, LoadSceneMode.Single);
		    // With activation held, the current scene stays up until Update releases it.
		    async.allowSceneActivation = false;

			yield return async;
		}

		private void Update()
		{ 
			float progressCurrentValue = 1.0f-async.progress;
			progressCurrentValue = progressCurrentValue <= 0.0f ? 0.0f : progressCurrentValue; 

			// Unity holds progress at 0.9 while activation is off, so the remaining 0.1 falls
			// under 0.15, the bar target drops to zero and the one-second delay starts counting.
			if(progressCurrentValue <= 0.15f)
			{
				progressCurrentValue = 0.0f;
				activateDelay+=Time.deltaTime;
				if(activateDelay >= 1.0f)
				{
					activateDelay = 0.0f;
					async.allowSceneActivation = true;
				}
			}
			// The bar eases toward its target each frame rather than jumping.
			progress.fillAmount = BMApplicationData.Lerp(progress.fillAmount,progressCurrentValue,Time.deltaTime);
		}
	} 
}	
