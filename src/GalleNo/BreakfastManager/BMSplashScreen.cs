/*
 * Shows the splash while the main menu loads in the background, activating it only after at least
 * three seconds and once progress reaches 0.8, which Unity can report while activation is held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.BreakfastManager
{
	public class BMSplashScreen : UIScreen
	{
		private AsyncOperation async;

		private float delayTime;

		public override void Start()
		{
			base.Start();
			async = SceneManager.LoadSceneAsync(BMScenesList.MainMenu);
			async.allowSceneActivation = false;
			BMMenuBar.SetMoney(UserCareer.Instance.Money);
		}

		private void Update()
		{
			delayTime += Time.deltaTime;
			if (delayTime >= 3f && async.progress >= 0.8f)
			{
				async.allowSceneActivation = true;
			}
		}
	}
}
