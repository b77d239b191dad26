/*
 * Finish screen shown when the game is complete: on Start it plays the open sound, registers
 * itself as the current screen, fills its texts from the language pack, and totals the player's
 * stars and upgrade progress. MainMenu leaves for the main menu scene, and onBack hands control
 * back to the parent screen when there is one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.SushiManager
{
    //Script for handling Finish screen(Congratulations window)
    //Congratulations screen shown after Player finished the game
    public class BMCongratulationsScreen : UIScreen
    {
        public Text title;
        public Text text1;
        public Text text2;
        public Text stars;
        public Text shop1;
        public Text shop2;
        public Image interiorUpgradeProgress;
        public Image kitchenUpgradeProgress;

        public override void Start()
        {
            base.Start();
            BMSoundManager.PlaySound("screen_open");
            // Set before any later back navigation, so onBack on this screen knows which screen is
            // active.
            UIScreen.CurrentScreen = this;

            //Translation TAGs
            title.text = BMLanguagePack.GetTranslatedString("TID_CONGRATULATIONS");
            text1.text = BMLanguagePack.GetTranslatedString("TID_FINISH_GAME");
            text2.text = BMLanguagePack.GetTranslatedString("TID_MORE_INFO");

            int levelNum = BMUserCareer.levelInfo.Length;
            int userStarCnt = 0;
            // Each level gives at most three stars, so 10 levels give a maximum of 30.
            int maxStarCnt = levelNum * 3;
            //Calculate User stars
            for (int i = 0; i < levelNum; i++)
            {
                userStarCnt += BMUserCareer.levelInfo[i].userStars;
            }

            // Shown as collected over possible, for example "24/30".
            stars.text = "" + userStarCnt + "/" + maxStarCnt;
            //calculate upgrades (total)
            BMUserCareer.UpdateInteriorUpgrade();
            float interiorProgress = BMUserCareer.GetInteriorProgress();
            BMUserCareer.UpdateEquipmentUpgrade();
            // The kitchen figure is the mean of equipment and interior progress, for example (0.5
            // + 0.7) / 2 = 0.6.
            float kitchenProgress = (BMUserCareer.GetEquipmentProgress() + interiorProgress) / 2;
            kitchenUpgradeProgress.fillAmount = kitchenProgress;
            //Show result;
            shop1.text = "" + (int)((kitchenProgress) * 100) + "%";
        }

        void Update()
        {
        }

        //Button action for back to main menu
        public void MainMenu()
        {
            BMSoundManager.PlaySound("menu1");
            UIScreen.ParentScene = null;
            // Single mode unloads the current scene along with this screen.
            SceneManager.LoadScene(BMScenesList.MainMenu, LoadSceneMode.Single);
        }

        //Trigger on back button functionality
        public override void onBack()
        {
            base.onBack();

            // With no parent screen, only the base back behaviour runs.
            if (parentScreen != null)
            {
                parentScreen.EnableScreen();
                UIScreen.CurrentScreen = parentScreen;
            }
        }
    }
}
