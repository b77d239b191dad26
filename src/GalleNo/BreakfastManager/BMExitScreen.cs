using UnityEngine;

namespace GalleNo.BreakfastManager
{
    public class BMExitScreen : UIScreen
    {
        public UIScreen onBackScreen;

        public override void Start()
        {
            base.Start();
        }

        // Update is called once per frame
        private void Update()
        {
            if (GetCurrentAnimationName() == "ExitScreen_In")
                if (GetCurrentAnimationProgress() >= 1)
                    StartAnimation("ExitScreen_Idle");
            if (GetCurrentAnimationName() == "ExitScreen_Out")
                if (GetCurrentAnimationProgress() >= 1)
                    HideScreen();
        }

        public void YesButton()
        {
            BMSoundManager.PlaySound("menu1");
            // The career is saved before quitting so that progress is kept.
            BMUserCareer.Save();
            BMApplicationData.Quit();
        }

        public void NoButton()
        {
            BMSoundManager.PlaySound("menu1");
            onBack();
        }

        public override void onBack()
        {
            base.onBack();
            // Back acts only while Idle plays, so presses during the in or out transition are
            // ignored.
            if (GetCurrentAnimationName() == "ExitScreen_Idle")
            {
                if (parentScreen == null)
                    parentScreen = onBackScreen;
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
