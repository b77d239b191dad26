/*
 * Shows the splash while the main menu loads in the background, and holds the switch until three
 * seconds have passed.
 */
using UnityEngine;
using GalleNo;
using GalleNo.Dispatcher;

namespace GalleNo.BurgerManager
{
    public class BMSplashScreen : UIScreen
    {
        private AsyncOperation async;
        private float delayTime;

        public override void Start()
        {
            base.Start();
            async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(BMScenesList.MainMenu);
            async.allowSceneActivation = false;

            BMMenuBar.SetMoney(UserCareer.Instance.Money);
        }

        void Update()
        {
            delayTime += Time.deltaTime;

            // Unity stops reporting progress at 0.9 while activation is off, so 0.8 means loading
            // is done.
            if(delayTime >= 3f && async.progress >= 0.8f)
                async.allowSceneActivation = true;
        }
    }
}
