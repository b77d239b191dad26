/*
 * Pause overlay shown over gameplay. Start shows the level number, the stars already earned and
 * the money needed for the next star. Restart and Home disable this screen and open the yes/no
 * dialog tagged with a type, and Update handles the answer once the screen is enabled again.
 * Resume and onBack clear PMGameplayManager.pause and give control back to parentScreen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMPauseScreen : UIScreen
	{
		public Text titleText;
		public Text goalMoneyText;
		private int currentLevel;
		public GameObject[] stars = new GameObject[3];
		public GameObject[] starsEmpty = new GameObject[3];
		public GameObject[] goalPointer = new GameObject[3];
		
		override public void Start()
		{
			base.Start();
			
			UIScreen.CurrentScreen = this;
			
			currentLevel = PMUserCareer.GetCurrentLevelID();
			PMLevelInfo lInfo = PMUserCareer.levelInfo[currentLevel];
			
			titleText.text = PMLanguagePack.GetTranslatedString ("TID_LEVEL") + " " + (currentLevel+1);
			
			goalMoneyText.text = "" + lInfo.starsScore[2];
			// Stars below userStars are filled, and the first unearned star gets the pointer, with
			// its threshold shown as the goal. For example, with userStars 1, star 0 is filled and
			// the pointer and goal are on starsScore[1]. With all three stars earned, the text
			// keeps starsScore[2].
			for (int i = 0; i < 3; i++)
			{
				goalPointer[i].SetActive(false);
				if (lInfo.userStars <= i)
				{
					stars[i].SetActive(false);
					starsEmpty[i].SetActive(true);
					if (lInfo.userStars == i)
					{
						goalPointer[i].SetActive(true);
						goalMoneyText.text = "" + lInfo.starsScore[i];
					}
				}
				else
				{
					stars[i].SetActive(true);
					starsEmpty[i].SetActive(false);
				}
			}
		}
		
		private void Update()
		{
			if (IsEnable())
			{
				// Resume runs before either scene load so the pause flag is cleared first. The
				// answer is reset whatever it was.
				if (PMYesNoScreen.GetState().Equals(PMYesNoScreen.stateYes))
				{
					if (PMYesNoScreen.GetScreenType().Equals("restart"))
					{
						Resume();
						SceneManager.LoadScene(PMScenesList.Loading, LoadSceneMode.Single);
					}
					else if (PMYesNoScreen.GetScreenType().Equals("home"))
					{
						Resume();
						PMSoundManager.StopMusic();
						PMSoundManager.PlayMusic("music_01");
						SceneManager.LoadScene(PMScenesList.MainMenu, LoadSceneMode.Single);
					}
				}
				
				PMYesNoScreen.Reset();
			}
		}

        private void DoBack()
        {
			PMSoundManager.PlaySound("menu1");

            PMGameplayManager.pause = false;

            // parentScreen must be non-null here.
            parentScreen.ShowScreen();
            parentScreen.EnableScreen();
            UIScreen.CurrentScreen = parentScreen;
        }
		
		public override void onBack()
		{
			base.onBack();

            Resume();
		}
		
		public void Resume()
        {
            DoBack();

            DisableScreen();
            HideScreen();
        }

        // Restart
        public void Restart()
        {
            DisableScreen();

            UIScreen.CurrentScreen = this;
            PMYesNoScreen.SetType("restart");
            PMYesNoScreen.SetText(PMLanguagePack.GetTranslatedString("TID_SURE_RETRY"));
            SceneManager.LoadScene(PMScenesList.YesNo, LoadSceneMode.Additive);
        }
		
		public void Home()
        {
			DisableScreen();
			
			UIScreen.CurrentScreen = this;
			PMYesNoScreen.SetType("home");
			PMYesNoScreen.SetText(PMLanguagePack.GetTranslatedString("TID_SURE_QUIT"));
			SceneManager.LoadScene(PMScenesList.YesNo, LoadSceneMode.Additive);
		}
	}
}
