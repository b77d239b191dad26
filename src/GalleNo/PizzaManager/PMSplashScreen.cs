/*
 * Preloads the main menu with activation held back, and seeds the menu bar money so it shows
 * without counting up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMSplashScreen : UIScreen
	{
		private AsyncOperation async;
		private float delayTime = 0;

		public override void Start()
		{
			base.Start();
			async = SceneManager.LoadSceneAsync(PMScenesList.MainMenu, LoadSceneMode.Single);
			async.allowSceneActivation = false;
			PMMenuBar.SetMoney(UserCareer.Instance.Money);
		}
		
		private void Update()
		{
			delayTime += Time.deltaTime;
			if (delayTime >= 3.0f)
			{
				// Unity holds progress at 0.9 while activation is blocked, so after three seconds
				// 0.8 means the scene has loaded.
				if (async.progress >= 0.8f)
				{
					async.allowSceneActivation = true;
				}
			}
		}
	}
}
