/*
 * Runs the quit-confirmation popup as a small animation state machine: a finished In animation
 * switches to Idle, and a finished Out animation hides the screen. Yes saves the career and quits.
 * No or back returns to the parent screen, falling back to onBackScreen when none is set.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
    public class BMExitScreen : UIScreen
    {
        public UIScreen onBackScreen;

        public override void Start()
        {
            base.Start();
        }

        private void Update()
        {
            if (this.GetCurrentAnimationName() == "ExitScreen_In" && this.GetCurrentAnimationProgress() >= 1.0f)
            {
                this.StartAnimation("ExitScreen_Idle");
            }

            if (this.GetCurrentAnimationName() == "ExitScreen_Out" && this.GetCurrentAnimationProgress() >= 1.0f)
            {
                this.HideScreen();
            }
        }

        public void YesButton()
        {
            BMSoundManager.PlaySound("menu1");
            BMUserCareer.Save();
            BMApplicationData.Quit();
        }

        public void NoButton()
        {
            BMSoundManager.PlaySound("menu1");
            this.onBack();
        }
        public override void onBack()
        {
            base.onBack();
            
            // Back is ignored unless the popup is idle, so it cannot restart while animating in or
            // out.
            if (this.GetCurrentAnimationName() == "ExitScreen_Idle")
            {
                if (parentScreen == null)
                {
                    parentScreen = onBackScreen;
                }

                if (parentScreen != null)
                {
                    parentScreen.ShowScreen();
                    parentScreen.EnableScreen();
                }

                this.StartAnimation("ExitScreen_Out");
            }
        }
    }
}
