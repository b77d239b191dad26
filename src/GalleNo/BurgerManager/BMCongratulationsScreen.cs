/*
 * Builds the end-of-game congratulations screen. On Start it fills the translated texts and adds
 * up the stars earned over all levels against a ceiling of three per level. It then shows interior
 * and equipment upgrade progress, each as a bar fill and as a whole percentage. MainMenu clears
 * ParentScene and loads the main menu as a single scene. onBack re-enables the parent screen and
 * makes it current, but only when a parent exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    public class BMCongratulationsScreen : UIScreen
    {
        // title
        public Text title;

        // first text
        public Text text1;

        // second text
        public Text text2;

        // stars text value
        public Text stars;

        // shop1 value
        public Text shop1;

        // shop2 value
        public Text shop2;

        // interior progress bar
        public Image interiorUpgradeProgress;

        // equipment progress bar
        public Image kitchenUpgradeProgress;

        public override void Start()
        {
            base.Start();
            BMSoundManager.PlaySound("screen_open");

            // Registers this screen as the current one, so back handling and other screen logic
            // act on it.
            CurrentScreen = this;

            // set text
            title.text = BMLanguagePack.GetTranslatedString("TID_CONGRATULATIONS");
            text1.text = BMLanguagePack.GetTranslatedString("TID_FINISH_GAME");
            text2.text = BMLanguagePack.GetTranslatedString("TID_MORE_INFO");

            // set stars stats
            int levelsNum = BMUserCareer.levelInfo.Length;
            int starsNum = 0;
            // The ceiling allows three stars per level; for example, 10 levels give a maximum of
            // 30.
            int maxStarsNum = levelsNum * 3;
            for(int i = 0; i < levelsNum; i++)
            {
                starsNum += BMUserCareer.levelInfo[i].userStars;
            }
            // Shown as earned over possible, for example "17/30".
            stars.text = "" + starsNum + "/" + maxStarsNum;

            // update interior upgrade progress
            BMUserCareer.UpdateInteriorUpgrade();

            // Progress is a 0..1 fraction, so it feeds fillAmount directly.
            float progress = BMUserCareer.GetInteriorProgress();
            interiorUpgradeProgress.fillAmount = progress;

            // The cast truncates rather than rounds, so 0.876 is shown as "87%".
            shop2.text = "" + ((int)(progress * 100)) + "%";

            // update equipment upgrade progress
            BMUserCareer.UpdateEquipmentUpgrade();

            float progress2 = BMUserCareer.GetEquipmentProgress();
            kitchenUpgradeProgress.fillAmount = progress2;

            // shop1 shows equipment progress and shop2 shows interior progress, matching the bars
            // set just above.
            shop1.text = "" + ((int)(progress2 * 100)) + "%";
        }

        void Update()
        {

        }

        // on button back pressed
        public void MainMenu()
        {
            BMSoundManager.PlaySound("menu1");
            // The parent scene is cleared before the single-mode load replaces every open scene.
            ParentScene = null;
            SceneManager.LoadScene(BMScenesList.MainMenu, LoadSceneMode.Single);
        }

        public override void onBack()
        {
            base.onBack();
            // Without a parent screen, only the base back handling runs.
            if(parentScreen != null)
            {
                parentScreen.EnableScreen();
                UIScreen.CurrentScreen = parentScreen;
            }
        }
    }
}
