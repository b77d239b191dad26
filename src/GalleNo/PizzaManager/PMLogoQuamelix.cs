/*
 * Splash screen that, once its out animation finishes, hides itself and enables and shows
 * nextScreen.
 */
using UnityEngine;

namespace GalleNo.PizzaManager
{
    public class PMLogoQuamelix : UIScreen
    {
        public UIScreen nextScreen;

        private void Update()
        {
            if (GetCurrentAnimationName() == "logoQuamelix_Out" && GetCurrentAnimationProgress() >= 1.0f)
            {
                HideScreen();
                nextScreen.EnableScreen();
                nextScreen.ShowScreen();
            }
        }
    }
}
