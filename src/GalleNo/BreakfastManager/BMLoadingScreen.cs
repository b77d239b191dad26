/*
 * Loads the gameplay scene in the background while an image fill drains from full toward empty.
 * The scene is only allowed to switch in after loading has stalled near its end for one second.
 * Start launches the load with activation held back, and Update reads its progress each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

namespace GalleNo.BreakfastManager
{
    public class BMLoadingScreen : UIScreen
    {
        public Image progress;
        private AsyncOperation async;
        private float activateDelay;

        private IEnumerator Start()
        {
            base.Start();
            activateDelay = 0;
            progress.fillAmount = 1f;
            UIScreen.ParentScene = BMScenesList.EmptyScene;
            parentScreen = null;

            if (BMSoundManager.GetSound("coins") != null)
            {
                BMSoundManager.StopSound("coins");
            }
            async = SceneManager.LoadSceneAsync(BMScenesList.Gameplay, LoadSceneMode.Single);
            async.allowSceneActivation = false;
            yield return async;
        }
        private void Update()
        {
            // With activation held back, Unity stops reporting progress at 0.9, so val bottoms out
            // at 0.1. The 0.15 cut-off treats that as done and starts the one-second activation
            // delay.
            float val = (1f - async.progress);
            val = (val <= 0) ? 0 : val;
            if (val <= 0.15f)
            {
                val = 0;
                activateDelay += Time.deltaTime;
                if (activateDelay >= 1f)
                {
                    activateDelay = 0;
                    async.allowSceneActivation = true;
                }
            }
            progress.fillAmount = BMApplicationData.Lerp(progress.fillAmount, val, Time.deltaTime);
        }
    }
}
