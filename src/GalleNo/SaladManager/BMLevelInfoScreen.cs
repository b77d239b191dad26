/*
 * Level briefing screen. On start it shows the level number and duration, the stars already
 * earned, the next star to earn with its score, and a marker for newly discovered equipment.
 * Buttons load gameplay through the loading scene, the main menu, or an upgrade scene with this
 * scene recorded as parent.
 */
namespace GalleNo.SaladManager {
    using System;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class BMLevelInfoScreen : UIScreen {
        private int currentLevel;
        public GameObject[] stars = new GameObject[3];
        public GameObject[] starsEmpty = new GameObject[3];
        public GameObject[] goalPointer = new GameObject[3];

        public Text titleText;
        public Text goalMoneyText;
        public Text timeText;
        public Text timeValueText;
        public Text newIngredientText;
        public GameObject newIngredient;

        private void Awake() {
            SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
            // Records level select as this scene's parent.
            UIScreen.ParentScene = BMScenesList.LevelSelect;
        }

        public override void Start() {
            base.Start();
            UIScreen.CurrentScreen = this;

            newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");
            var level = LevelManager.Instance.CurrentLevel;
            // Shown 1-based, so index 0 reads as level 1.
            var curLevelIndex = LevelManager.Instance.CurrentLevelIndex + 1;
            titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL") + " " + curLevelIndex;
            timeText.text = BMLanguagePack.GetTranslatedString("TID_TIME");
            goalMoneyText.text = string.Empty + level.StarScoreValue3;
            // Minutes and zero-padded seconds: 95 seconds shows as 1:35.
            timeValueText.text = string.Empty + string.Format("{0}:{1:00}", (int)(level.LevelTime / 60), (int)(level.LevelTime % 60));

            // With one star earned, star 0 is filled, star 1 gets the goal pointer and its score
            // as goal text, and star 2 is empty; with all three earned no pointer shows and the
            // goal stays at the third-star score.
            for (int i = 0; i < 3; i++) {
                goalPointer[i].SetActive(false);
                if (level.PlayerStarsCount <= i) {
                    stars[i].SetActive(false);
                    starsEmpty[i].SetActive(true);
                    if (level.PlayerStarsCount == i) {
                        goalPointer[i].SetActive(true);
                        goalMoneyText.text = string.Empty + level.GetScoreForStar(i).ToString();
                    }
                } else {
                    stars[i].SetActive(true);
                    starsEmpty[i].SetActive(false);
                }
            }

            if (EquipmentUpgradeManager.Instance.HasAnyRecentlyDiscovered()) {
                newIngredient.SetActive(true);
            } else {
                newIngredient.SetActive(false);
            }
        }

        public void Play() {
            BMSoundManager.PlaySound("menu1");
            SceneManager.LoadScene(BMScenesList.Loading, LoadSceneMode.Single);
        }

        public void Home() {
            BMSoundManager.PlaySound("menu1");
            SceneManager.LoadScene(BMScenesList.MainMenu, LoadSceneMode.Single);
        }

        public void KitchenUpgrades()
        {
            BMSoundManager.PlaySound("menu1");
            // Stores the current scene's name as parent before leaving it.
            UIScreen.ParentScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(BMScenesList.FoodUpgrade, LoadSceneMode.Single);
        }

        public void InteriorUpgrades()
        {
            BMSoundManager.PlaySound("menu1");
            UIScreen.ParentScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(BMScenesList.Decoration, LoadSceneMode.Single);
        }
    }
}
