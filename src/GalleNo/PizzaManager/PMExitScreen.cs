/*
 * Quit confirmation popup driven by its animation states: when the intro animation finishes it
 * switches to idle, and when the outro finishes it hides itself. Yes saves the career and quits;
 * No goes through onBack, which acts only from the idle state, re-showing the parent screen (or
 * onBackScreen if there is none) before playing the outro.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
    public class PMExitScreen : UIScreen
    {
        /// <summary>
        /// Screen shown again on back when parentScreen is not set.
        /// </summary>
        public UIScreen onBackScreen;

        public override void Start()
        {
            base.Start();
        }

        private void Update()
        {
            if (GetCurrentAnimationName() == "ExitScreen_In" && GetCurrentAnimationProgress() >= 1.0f)
            {
                StartAnimation("ExitScreen_Idle");
            }

            if (GetCurrentAnimationName() == "ExitScreen_Out" && GetCurrentAnimationProgress() >= 1.0f)
            {
                HideScreen();
            }
        }

        public void YesButton()
        {
            PMSoundManager.PlaySound("menu1");
            PMUserCareer.Save();
            PMApplicationData.Quit();
        }

        public void NoButton()
        {
            PMSoundManager.PlaySound("menu1");
            onBack();
        }

        public override void onBack()
        {
            base.onBack();
            // Back is ignored while the popup is animating in or out.
            if (GetCurrentAnimationName() == "ExitScreen_Idle")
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

                StartAnimation("ExitScreen_Out");
            }
        }
    }
}
