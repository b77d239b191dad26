/*
 * Shows the pause overlay during a level. Start fills the title with the one-based level number
 * and marks earned stars, pointing at the first unearned star and its score target. Resume
 * unpauses gameplay, re-enables the parent screen and hides this one. Restart and Home open the
 * shared yes/no scene with a type tag. While this screen is enabled, Update polls the dialog and
 * on yes either reloads the level through the loading scene or returns to the main menu with menu
 * music.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GalleNo;

namespace GalleNo.SaladManager
{
    public class BMPauseScreen : UIScreen
    {
        public GameObject[] stars = new GameObject[3];
        public GameObject[] starsEmpty = new GameObject[3];

        public GameObject[] goalPointer = new GameObject[3];

        public Text titleText;
        public Text goalMoneyText;

        private int currentLevel;

        public override void Start()
        {
            base.Start();

            CurrentScreen = this;

            currentLevel = LevelManager.Instance.CurrentLevelIndex;
            LevelDescriptor level = LevelManager.Instance.CurrentLevel;

            titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL") + " " + (currentLevel + 1);
            // The third star's score is the default target. The loop replaces it with the first
            // unearned star's score, so the default remains only when all three stars are earned.
            goalMoneyText.text = string.Empty + level.StarScoreValue3;

            for (int i = 0; i < 3; i++)
            {
                goalPointer[i].SetActive(false);
                // Stars below PlayerStarsCount are filled. For example, with 1 star earned, star 0
                // is filled, stars 1 and 2 are empty, and the pointer and goal text go to star 1.
                if (level.PlayerStarsCount <= i)
                {
                    stars[i].SetActive(false);
                    starsEmpty[i].SetActive(true);

                    if (level.PlayerStarsCount == i)
                    {
                        goalPointer[i].SetActive(true);
                        goalMoneyText.text = string.Empty + level.GetScoreForStar(i);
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
                // The countdown sound is stopped on every frame the pause screen is enabled.
                BMSoundManager.StopSound("countdown");
                if (BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
                {
                    if (BMYesNoScreen.GetScreenType().Equals("restart"))
                    {
						// Resume runs first, so IsPause is cleared and the parent screen restored
						// before the scene changes.
						Resume();
                        SceneManager.LoadScene(BMScenesList.Loading, LoadSceneMode.Single);
                    }
                    else if (BMYesNoScreen.GetScreenType().Equals("home"))
                    {
						Resume();
                        BMSoundManager.StopMusic();
                        BMSoundManager.PlayMusic("music_01");

                        SceneManager.LoadScene(BMScenesList.MainMenu, LoadSceneMode.Single);
                    }
                }

                // The dialog state is reset on every enabled frame, so a no answer, or no answer
                // at all, is discarded.
                BMYesNoScreen.Reset();
            }
        }

        private void DoBack()
        {
            BMSoundManager.PlaySound("menu1");

            // Unpauses gameplay. parentScreen must be set, or the next lines throw.
            GameplayManager.Instance.IsPause = false;

            parentScreen.ShowScreen();
            parentScreen.EnableScreen();

            CurrentScreen = parentScreen;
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

        public void Restart()
        {
            DisableScreen();

            // This screen stays current while disabled. The type tag tells Update which action a
            // yes answer triggers.
            CurrentScreen = this;

            BMYesNoScreen.SetType("restart");
			BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RETRY"));
			SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
        }

		public void Home()
		{
			DisableScreen();

			CurrentScreen = this;

			BMYesNoScreen.SetType("home");
			BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_QUIT"));
			SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
		}
    }
}
