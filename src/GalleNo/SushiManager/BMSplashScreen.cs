/*
 * Starts loading the main menu scene in the background with activation held back and sets the menu
 * bar money display. It then switches scenes once at least 3 seconds have passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GalleNo.Dispatcher;

namespace GalleNo.SushiManager
{
	public class BMSplashScreen : UIScreen 
	{
		AsyncOperation async = null;
		float delayTime = 0f;

		//--------------------------------------------------------- AWAKE/START ------
		public override void Start()
		{
			base.Start();
		

			async = SceneManager.LoadSceneAsync(BMScenesList.MainMenu, LoadSceneMode.Single);
			async.allowSceneActivation = false;

			BMMenuBar.SetMoney(UserCareer.Instance.Money);
		}

		//-------------------------------------------------------- UPDATE/EVENTS ------
		void Update()
		{
			delayTime += Time.deltaTime;
			// Both conditions are required: the delay alone would allow switching before loading
			// is nearly done, and progress alone would allow switching after only a moment.
			if (delayTime >= 3f && async.progress >= 0.8f)
			{
				async.allowSceneActivation = true;
			}
		}
	}
}
