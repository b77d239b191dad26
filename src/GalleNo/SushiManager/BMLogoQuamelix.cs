/*
 * Waits for the logo's out animation to finish, then hides the logo and shows and enables the next
 * screen.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
	public class BMLogoQuamelix : UIScreen 
	{
		public UIScreen nextScreen;


		void Update()
		{
			if(GetCurrentAnimationName() == "logoQuamelix_Out" && GetCurrentAnimationProgress() >= 1.0f)
			{
				this.HideScreen();
				nextScreen.EnableScreen();
				nextScreen.ShowScreen();
			}
		}
	}
}
