/*
 * Waits for the logoQuamelix_Out animation to reach its end, then hides this screen and enables
 * and shows the next screen.
 */
namespace GalleNo.BreakfastManager
{
    public class BMLogoQuamelix : UIScreen
    {
        public UIScreen nextScreen;
        void Update()
        {
            if(GetCurrentAnimationName()=="logoQuamelix_Out"){
                if(GetCurrentAnimationProgress()>=1){
                    HideScreen();
                    nextScreen.EnableScreen();
                    nextScreen.ShowScreen();
                }
            }
        }
    }
}
