/*
 * Pre-level screen showing the selected level's number, time limit, earned stars and money goal,
 * with buttons for play, home, kitchen upgrades and interior upgrades. Awake adds the menu bar
 * scene and makes back lead to level select. The goal shown is the score of the first star not yet
 * earned, marked by a pointer on that star; with all three earned it stays at the third star's
 * score.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
    public class PMLevelInfoScreen : UIScreen
    {
        public Text titleText;
        public Text goalMoneyText;
        public Text timeText;
        public Text timeValueText;
        public Text newIngredientText;

        public GameObject newIngredient;

        private int currentLevel;

        public GameObject[] stars = new GameObject[3];
        public GameObject[] starsEmpty = new GameObject[3];
        public GameObject[] goalPointer = new GameObject[3];

        private void Awake()
        {
            SceneManager.LoadScene(PMScenesList.MenuBar, LoadSceneMode.Additive);
            // Back from this screen returns to level select.
            UIScreen.ParentScene = PMScenesList.LevelSelect;
        }

       public override void Start()
        {
            base.Start();
            CurrentScreen = this;

            newIngredientText.text = PMLanguagePack.GetTranslatedString("TID_NEW");

            currentLevel = PMUserCareer.GetCurrentLevelID();
            PMLevelInfo levelInfo = PMUserCareer.levelInfo[currentLevel];

            titleText.text = PMLanguagePack.GetTranslatedString("TID_LEVEL") + " " + (currentLevel + 1);
            timeText.text = PMLanguagePack.GetTranslatedString("TID_TIME");
            goalMoneyText.text = "" + levelInfo.starsScore[2];
            // Time in seconds shown as minutes and two-digit seconds, e.g. 95 becomes 1:35.
            timeValueText.text = "" + string.Format("{0}:{1:00}", (int)(levelInfo.time / 60), (int)(levelInfo.time % 60));
            
            for (int i = 0; i < 3; i++)
            {
                goalPointer[i].SetActive(false);
                // The first userStars stars are filled; the first empty one, at index userStars,
                // gets the pointer and sets the goal, e.g. with 1 star earned the second star's
                // score is shown.
                if (levelInfo.userStars <= i)
                {
                    stars[i].SetActive(false);
                    starsEmpty[i].SetActive(true);
                    if (levelInfo.userStars == i)
                    {
                        goalPointer[i].SetActive(true);
                        goalMoneyText.text = "" + levelInfo.starsScore[i];
                    }
                }
                else
                {
                    stars[i].SetActive(true);
                    starsEmpty[i].SetActive(false);
                }
            }

            // The NEW badge shows while anything is in PMUserCareer.newUnlockList.
            if (PMUserCareer.newUnlockList.Count > 0)
            {
                newIngredient.SetActive(true);
            }
            else
            {
                newIngredient.SetActive(false);
            }
        }

        private void Update()
        {
            
        }

        public void Play()
        {
            PMSoundManager.PlaySound("menu1");
            // Play goes through the loading scene, which loads gameplay asynchronously.
            SceneManager.LoadScene(PMScenesList.Loading);
        }

        public void Home()
        {
            PMSoundManager.PlaySound("menu1");
            SceneManager.LoadScene(PMScenesList.MainMenu);
        }

        public void KitchenUpgrades()
        {
            PMSoundManager.PlaySound("menu1");
            // Records this scene as the parent before switching to the upgrade scene.
            UIScreen.ParentScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(PMScenesList.FoodUpgrade);
        }

        public void InteriorUpgrades()
        {
            PMSoundManager.PlaySound("menu1");
            UIScreen.ParentScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(PMScenesList.Decoration);
        }
    }
}
