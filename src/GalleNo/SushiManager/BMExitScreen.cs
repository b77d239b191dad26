/*
 * Runs the quit-confirmation popup as a small animation state machine. When the In animation
 * finishes it switches to Idle, and when the Out animation finishes the screen is hidden. Yes
 * saves the career and quits. No and back return to the parent screen, falling back to
 * onBackScreen.
 */
namespace GalleNo.SushiManager
{
	using UnityEngine;
	
	public class BMExitScreen : UIScreen
	{
		public UIScreen onBackScreen;

		public override void Start()
		{
			base.Start();
		}
		
		// Update is called once per frame
		void Update()
		{
			if (GetCurrentAnimationName().Equals("ExitScreen_In"))
			{
				if (GetCurrentAnimationProgress() >= 1)
				{
					StartAnimation("ExitScreen_Idle");
				}
			}
			if (GetCurrentAnimationName().Equals("ExitScreen_Out"))
			{
				if (GetCurrentAnimationProgress() >= 1)
				{
					HideScreen();
				}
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
			onBack();
		}
		
		public override void onBack()
		{
			base.onBack();
			
			// Back is ignored while the In or Out animation is playing.
			if (GetCurrentAnimationName().Equals("ExitScreen_Idle"))
			{
				if (parentScreen == null) parentScreen = onBackScreen;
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
