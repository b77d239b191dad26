/*
 * Shows the summary for the level BMUserCareer reports as current: its title, time limit, star
 * progress, the money goal for the next unearned star and a badge when new unlocks are pending.
 * Awake loads the menu bar scene on top and sets level select as the parent scene. Start fills
 * every field once from BMUserCareer.levelInfo. The buttons play the menu sound and leave by
 * loading a scene. Before the upgrade scenes load, the active scene is recorded as the parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
    public class BMLevelInfoScreen : UIScreen
    {
        public Text titleText;
        public Text goalMoneyText;
        public Text timeText;
        public Text timeValueText;
        public Text newIngredientText;
        public GameObject[] stars = new GameObject[3];
        public GameObject[] starsEmpty = new GameObject[3];
        public GameObject[] goalPointer = new GameObject[3];
        public GameObject newIngredient;
        private int currentLevel;
        private void Awake()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.MenuBar, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            UIScreen.ParentScene = BMScenesList.LevelSelect;
        }
        public override void Start()
        {
            base.Start();
            UIScreen.CurrentScreen = this;
            newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW", "default");
            currentLevel = BMUserCareer.GetCurrentLevelID();
            BMLevelInfo l = BMUserCareer.levelInfo[currentLevel];
            // Level indices are zero-based, so index 0 is titled as level 1.
            titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL", "default") + " " + (currentLevel + 1);
            timeText.text = BMLanguagePack.GetTranslatedString("TID_TIME", "default");
            // The default goal is the third star's score. The loop below replaces it with the next
            // star still to earn, so this value only stays when all three stars are earned.
            goalMoneyText.text = "" + l.starsScore[2];
            // Seconds are split into minutes and two-digit seconds, so a time of 125 shows as
            // 2:05.
            timeValueText.text = "" + string.Format("{0}:{1:00}", (int)(l.time / 60f), (int)(l.time % 60f));
            for (int i=0; i<3; ++i)
            {
                goalPointer[i].SetActive(false);
                // Stars below userStars are filled and the rest are empty. The first empty one,
                // whose index equals userStars, gets the pointer. With userStars 1, star 0 is
                // filled, stars 1 and 2 are empty and the goal shows starsScore[1].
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
            // The new badge shows whenever newUnlockList still holds any entry.
            if (BMUserCareer.newUnlockList.Count > 0)
            {
                newIngredient.SetActive(true);
            }
            else
            {
                newIngredient.SetActive(false);
            }
        }
        void Update()
        {
        }
        public void Play()
        {
            BMSoundManager.PlaySound("menu1");
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.Loading);
        }
        public void Home()
        {
            BMSoundManager.PlaySound("menu1");
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.MainMenu);
        }
        public void KitchenUpgrades()
        {
            BMSoundManager.PlaySound("menu1");
            UIScreen.ParentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.FoodUpgrade);
        }
        public void InteriorUpgrades()
        {
            BMSoundManager.PlaySound("menu1");
            UIScreen.ParentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.Decoration);
        }
    }
}
