/*
 * Fills an end-of-game screen. On Start it plays an opening sound, makes itself the current
 * screen, sets translated title and body texts, sums the stars earned over all career levels
 * against a maximum of three per level, and shows interior and kitchen upgrade progress as fill
 * bars with whole percentages. MainMenu clears the parent scene and loads the main menu scene,
 * while onBack returns control to the parent screen when one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.BreakfastManager
{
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
            CurrentScreen = this;
            title.text = BMLanguagePack.GetTranslatedString("TID_CONGRATULATIONS", "default");
            text1.text = BMLanguagePack.GetTranslatedString("TID_FINISH_GAME", "default");
            text2.text = BMLanguagePack.GetTranslatedString("TID_MORE_INFO", "default");

            int levelNumber = BMUserCareer.levelInfo.Length;
            int userStars = 0;
            // Each level can award at most three stars, so with 10 levels the label might read
            // 17/30.
            int maxStars = levelNumber * 3;
            for (int i = 0; i < levelNumber; i++)
            {
                userStars += BMUserCareer.levelInfo[i].userStars;
            }
            stars.text = "" + userStars + "/" + maxStars;

            // UpdateInteriorUpgrade is called before GetInteriorProgress so the bar and label
            // reflect that update.
            BMUserCareer.UpdateInteriorUpgrade();
            float interiorProgress = BMUserCareer.GetInteriorProgress();
            interiorUpgradeProgress.fillAmount = interiorProgress;
            // The cast truncates rather than rounds, so a progress of 0.678 shows as 67%.
            shop2.text = "" + (int)(interiorProgress * 100) + "%";

            BMUserCareer.UpdateEquipmentUpgrade();
            float equipmentProgress = BMUserCareer.GetEquipmentProgress();
            kitchenUpgradeProgress.fillAmount = equipmentProgress;
            shop1.text = "" + (int)(equipmentProgress * 100) + "%";
        }

        void Update()
        {
        }

        public void MainMenu()
        {
            BMSoundManager.PlaySound("menu1");
            ParentScene = null;
            SceneManager.LoadScene(BMScenesList.MainMenu);            
        }

        public override void onBack()
        {
            base.onBack();
            if (parentScreen != null)
            {
                parentScreen.EnableScreen();
                CurrentScreen = parentScreen;
            }
        }
    }
}
