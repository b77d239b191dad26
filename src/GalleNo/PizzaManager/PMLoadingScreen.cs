/*
 * Loads the gameplay scene asynchronously with activation held back, draining the progress image
 * as loading advances. Start clears the parent links and stops the coins sound before the load
 * begins; once the load reaches its hold point, Update waits one more second and then lets the
 * scene activate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
    public class PMLoadingScreen : UIScreen
    {
        private AsyncOperation async = null;
        private float activateDelay = 0;
        private bool init = false;

        public Image progress;

        private IEnumerator Start()
        {
            base.Start();

            activateDelay = 0.0f;

            progress.fillAmount = 1.0f;

            UIScreen.ParentScene = PMScenesList.EmptyScene;
            parentScreen = null;

            if (PMSoundManager.GetSound("coins") != null)
            {
                PMSoundManager.StopSound("coins");
            }

            async = SceneManager.LoadSceneAsync(PMScenesList.Gameplay);
            // Held so the scene cannot appear before the delay in Update has run.
            async.allowSceneActivation = false;

            init = true;

            yield return async;
        }

        private void Update()
        {
            if (init)
            {
                // With activation held, Unity stops async.progress at 0.9, so this value bottoms
                // out at 0.1 and the 0.15 check below is reached.
                float progressValue = 1.0f - async.progress;
                progressValue = progressValue <= 0.0f ? 0.0f : progressValue;

                if (progressValue <= 0.15f)
                {
                    progressValue = 0.0f;
                    // Counts one second at the hold point before activation is allowed.
                    activateDelay += Time.deltaTime;

                    if (activateDelay >= 1.0f)
                    {
                        activateDelay = 0.0f;
                        async.allowSceneActivation = true;
                    }
                }
                progress.fillAmount = PMApplicationData.Lerp(progress.fillAmount, progressValue, Time.deltaTime);
            }
        }
    }
}
