/*
 * Once the logo's out animation has fully played, hides this screen and then enables and shows the
 * configured next screen.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
	public class BMLogoQuamelix : UIScreen
	{
		public UIScreen nextScreen;
		
		// Update is called once per frame
		void Update ()
		{
			if (GetCurrentAnimationName () == "logoQuamelix_Out" && GetCurrentAnimationProgress () >= 1.0f) {
				HideScreen ();
				nextScreen.EnableScreen ();
				nextScreen.ShowScreen ();
			}
		}
	}
}
