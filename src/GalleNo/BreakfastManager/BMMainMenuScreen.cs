/*
 * Runs the main menu. It loads the menu bar alongside, starts the menu music and shows upgrade
 * progress and the new-unlock badge. Its buttons lead to level select, the upgrade scenes, the
 * console scene and the settings screen. Back opens a yes/no confirmation scene additively and
 * disables this screen. While the screen is enabled, Update reads the confirmation's answer,
 * saving and quitting on yes and clearing the answer either way.
 */
using GalleNo.Dispatcher;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
    public class BMMainMenuScreen : UIScreen
    {
        public UIScreen onBackScreen;
        public UIScreen settingsScreen;

        public Image interiorUpgradeProgress;
        public Image kitchenUpgradeProgress;
        public GameObject newIngredient;

        public Text playText;
        public Text foodUpgradesText;
        public Text interiorUpgradesText;
        public Text newIngredientText;
        private void Awake()
        {
            SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
            // When DispInit.IsAmalgamation is set, the parent scene is the dispatcher's select
            // bar; otherwise it is cleared.
            if (DispInit.IsAmalgamation)
                UIScreen.ParentScene = DispLevels.SelectBar;
            else
                UIScreen.ParentScene = string.Empty;
            BMSoundManager.PlayMusic("music_01");
        }
        public override void Start()
        {
            base.Start();
            UIScreen.CurrentScreen = this;

            playText.text = BMLanguagePack.GetTranslatedString("TID_PLAY", "default");
            foodUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_FOOD_UPGRADES", "default");
            interiorUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_INTERIOR_UPGRADES", "default");
            newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW", "default");

            // Upgrade state is recalculated before each fill is read. Update afterwards only
            // rereads the progress values.
            BMUserCareer.UpdateInteriorUpgrade();
            interiorUpgradeProgress.fillAmount = BMUserCareer.GetInteriorProgress();
            BMUserCareer.UpdateEquipmentUpgrade();
            kitchenUpgradeProgress.fillAmount = BMUserCareer.GetEquipmentProgress();
            if (BMUserCareer.newUnlockList.Count > 0)
            {
                newIngredient.SetActive(true);
            }
            else
            {
                newIngredient.SetActive(false);
            }
        }
        /// <summary>
        /// Progress and the badge are refreshed every frame, so changes made while the menu is open
        /// show at once.
        /// </summary>
        void Update()
        {
            interiorUpgradeProgress.fillAmount = BMUserCareer.GetInteriorProgress();
            kitchenUpgradeProgress.fillAmount = BMUserCareer.GetEquipmentProgress();
            if (BMUserCareer.newUnlockList.Count > 0)
            {
                newIngredient.SetActive(true);
            }
            else
            {
                newIngredient.SetActive(false);
            }
            // The answer is only read while this screen is enabled, and onBack disables it when
            // the dialog opens. Reset clears the answer so it is not acted on twice.
            if (IsEnable())
            {
                if (BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
                {
                    BMUserCareer.Save();
                    BMApplicationData.Quit();
                    BMYesNoScreen.Reset();
                }
                else if (BMYesNoScreen.GetState() == BMYesNoScreen.stateNo)
                {
                    BMYesNoScreen.Reset();
                }
            }
        }
        public void PlayButton()
        {
            BMSoundManager.PlaySound("menu1");

            SceneManager.LoadSceneAsync(BMScenesList.LevelSelect);
        }
        public void DecorationButton()
        {
            BMSoundManager.PlaySound("menu1");

            // Recording this scene as the parent gives the decoration scene a scene to go back to.
            UIScreen.ParentScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(BMScenesList.Decoration);
        }
        public void KitchenButton()
        {
            BMSoundManager.PlaySound("menu1");

            // Same parent-scene recording as the decoration button, for the food upgrade scene.
            UIScreen.ParentScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(BMScenesList.FoodUpgrade);
        }
        public void Console()
        {
            BMSoundManager.PlaySound("menu1");
            SceneManager.LoadScene(BMScenesList.Console);
        }
        public void Settings()
        {
            BMSoundManager.PlaySound("menu1");
            BMSoundManager.PlaySound("screen_open");
            // This screen is disabled and set as the settings screen's parent, so backing out of
            // settings leads back here.
            DisableScreen();
            settingsScreen.ShowScreen();
            settingsScreen.EnableScreen();
            settingsScreen.ParentScreen = this;
        }
        public override void onBack()
        {
            base.onBack();
            // In amalgamation mode, back does nothing beyond the base handling and no exit prompt
            // is shown.
            if (GalleNo.Dispatcher.DispInit.IsAmalgamation)
                return;
            UIScreen.CurrentScreen = this;
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_EXIT", "default"));
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
            DisableScreen();
        }
    }
}
