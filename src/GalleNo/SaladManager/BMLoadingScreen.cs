/*
 * Loading screen that starts the gameplay scene asynchronously with activation held back and
 * empties a progress bar as loading advances. It lets the scene activate one second after loading
 * nearly finishes.
 */
using System.Collections;

namespace GalleNo.SaladManager
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class BMLoadingScreen : UIScreen {
        private AsyncOperation async;
        public Image progress;

        private float activateDelay;

        private IEnumerator Start() {
            base.Start();
            activateDelay = 0;
            progress.fillAmount = 1;
            UIScreen.ParentScene = BMScenesList.EmptyScene;
            parentScreen = null;
            if (BMSoundManager.GetSound("coins") != null) {
                BMSoundManager.StopSound("coins");
            }
            async = SceneManager.LoadSceneAsync(BMScenesList.Gameplay);
            // Held back so the switch waits for the delay in Update; while held, Unity stops
            // progress at 0.9.
            async.allowSceneActivation = false;
            yield return async;
        }

        private void Update() {
            var value = 1 - async.progress;
            value = value <= 0 ? 0 : value;
            // Progress of 0.9 leaves 0.1, which is under the 0.15 threshold, so the bar empties
            // and the one-second delay starts counting.
            if (value <= 0.15f) {
                value = 0;
                activateDelay += Time.deltaTime;
                if (activateDelay >= 1) {
                    activateDelay = 0;
                    async.allowSceneActivation = true;
                }
            }
            progress.fillAmount = MathExtensions.InterpolateTowards(progress.fillAmount, value, Time.deltaTime);
        }
    }
}
