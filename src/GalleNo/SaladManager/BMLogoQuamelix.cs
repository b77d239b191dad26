/*
 * Splash logo screen that hides itself and enables and shows the next screen once its out
 * animation ends.
 */
namespace GalleNo.SaladManager {
    using UnityEngine;

    public class BMLogoQuamelix : UIScreen {
        public UIScreen nextScreen;

        private void Update() {
            if (GetCurrentAnimationName() == "logoQuamelix_Out" && GetCurrentAnimationProgress() >= 1) {
                HideScreen();
                nextScreen.EnableScreen();
                nextScreen.ShowScreen();
            }
        }
    }
}
