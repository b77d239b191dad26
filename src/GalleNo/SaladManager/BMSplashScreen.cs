/*
 * Loads the main menu in the background and activates it only after 3 seconds and at least 0.8
 * progress. It seeds the menu bar with the saved balance, so the counter does not animate up from
 * zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GalleNo;

namespace GalleNo.SaladManager
{
    public class BMSplashScreen : UIScreen
    {
        AsyncOperation async;
        float delayTime = 0f;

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
