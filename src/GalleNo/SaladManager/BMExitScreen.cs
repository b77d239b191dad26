/*
 * Exit confirmation popup. Update moves its animation from In to Idle and hides the popup when Out
 * ends. Yes saves the career and quits; No and back restore the screen beneath, then play Out.
 */
namespace GalleNo.SaladManager {
    using UnityEngine;

    public class BMExitScreen : UIScreen {

        public UIScreen onBackScreen;

        public override void Start() {
            base.Start();
        }

        private void Update() {
            if (GetCurrentAnimationName() == "ExitScreen_In" && GetCurrentAnimationProgress() >= 1) {
                StartAnimation("ExitScreen_Idle");
            }
            if (GetCurrentAnimationName() == "ExitScreen_Out" && GetCurrentAnimationProgress() >= 1) {
                HideScreen();
            }
        }

        public void YesButton() {
            BMSoundManager.PlaySound("menu1");
            UserCareer.Instance.Save();

            ApplicationData.Quit();
        }

        public void NoButton() {
            BMSoundManager.PlaySound("menu1");
            onBack();
        }

        public override void onBack() {
            base.onBack();
            // Back acts only in the Idle state, so presses during the In or Out animation are
            // ignored.
            if (GetCurrentAnimationName() == "ExitScreen_Idle") {
                // Falls back to the assigned onBackScreen when no parent was recorded.
                if (parentScreen == null) {
                    parentScreen = onBackScreen;
                }
                if (parentScreen != null) {
                    parentScreen.ShowScreen();
                    parentScreen.EnableScreen();
                }
                StartAnimation("ExitScreen_Out");
            }
        }
    }
}
