/*
 * Pause overlay shown over gameplay. It repeats the level's star and goal display and resumes by
 * handing control back to its parent screen. Restart and home go through a yes/no confirmation
 * scene: each records which question was asked, disables this screen and loads the dialog
 * additively. While the screen is enabled, Update acts on a yes answer to the recorded question
 * and then clears the answer.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
    public class BMPauseScreen : UIScreen
    {
        public Text titleText;
        public Text goalMoneyText;
        public GameObject[] stars = new GameObject[3];
        public GameObject[] starsEmpty = new GameObject[3];
        public GameObject[] goalPointer = new GameObject[3];
        private int currentLevel;

        public override void Start()
        {
            base.Start();
            UIScreen.CurrentScreen = this;
            currentLevel = BMUserCareer.GetCurrentLevelID();
            BMLevelInfo l = BMUserCareer.levelInfo[currentLevel];
            titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL", "default") + " " + (currentLevel + 1);
            // Same star rules as the level info screen: stars below userStars are filled, the
            // pointer and goal sit on the first empty star, and the third star's score shows when
            // all are earned.
            goalMoneyText.text = "" + l.starsScore[2];
            for (int i = 0; i < 3; ++i)
            {
                goalPointer[i].SetActive(false);
                if (l.userStars <= i)
                {
                    stars[i].SetActive(false);
                    starsEmpty[i].SetActive(true);
                    if (l.userStars == i)
                    {
                        goalPointer[i].SetActive(true);
                        goalMoneyText.text = "" + l.starsScore[i];
                    }
                }
                else
                {
                    stars[i].SetActive(true);
                    starsEmpty[i].SetActive(false);
                }
            }
        }
        void Update()
        {
            if (IsEnable())
            {
                // The countdown sound is stopped every frame the pause screen is enabled.
                BMSoundManager.StopSound("countdown");
                if (BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
                {
                    // Both branches call Resume first, so the gameplay pause flag is cleared
                    // before the scene changes.
                    if (BMYesNoScreen.GetScreenType().Equals("restart"))
                    {
                        Resume();
                        UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.Loading);
                    }
                    else if (BMYesNoScreen.GetScreenType().Equals("home"))
                    {
                        Resume();
                        BMSoundManager.StopMusic();
                        BMSoundManager.PlayMusic("music_01");
                        UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.MainMenu);
                    }
                }
                // The answer is cleared every enabled frame, even when it was no or unset, so an
                // old answer never carries into a later question.
                BMYesNoScreen.Reset();
            }
        }

        /// <summary>
        /// Needs parentScreen to be set. That screen becomes current again and the gameplay pause
        /// is lifted.
        /// </summary>
        private void DoBack()
        {
            BMSoundManager.PlaySound("menu1");
            BMGameplayManager.pause = false;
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
        public void Restart()
        {
            DisableScreen();
            // Keeps this screen as the current screen while the dialog scene is loaded.
            UIScreen.CurrentScreen = this;
            BMYesNoScreen.SetType("restart");
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RETRY", "default"));

            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
        }
        public void Home()
        {
            DisableScreen();
            UIScreen.CurrentScreen = this;
            BMYesNoScreen.SetType("home");
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_QUIT", "default"));

            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
        }
    }
}
