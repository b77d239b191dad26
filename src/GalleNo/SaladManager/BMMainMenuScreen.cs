/*
 * Drives the main menu screen. On load it adds the menu bar scene on top, clears ParentScene and
 * starts the menu music. Start localizes the button labels and fills the two upgrade progress bars
 * from UserCareer, and Update re-reads those bars and the new-ingredient badge every frame. The
 * decoration and food upgrade buttons store this scene as ParentScene before switching scenes.
 * Back opens the shared yes/no scene additively, and Update polls that dialog's static state: yes
 * saves and quits, no just clears the answer.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo;
using UnityEngine.SceneManagement;

namespace GalleNo.SaladManager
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
            // An empty ParentScene, together with a current screen that has no ParentScreen, makes
            // BMMenuBar show the home sprite instead of the back sprite.
            ParentScene = string.Empty;

            BMSoundManager.PlayMusic("music_01");
		}

		public override void Start()
        {
            base.Start();

            CurrentScreen = this;

            playText.text = BMLanguagePack.GetTranslatedString("TID_PLAY");
            foodUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_FOOD_UPGRADES");
            interiorUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_INTERIOR_UPGRADES");
            newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");

			// The upgrade state is recomputed before its progress is read. Unity clamps fillAmount
			// to the 0..1 range.
			UserCareer.Instance.UpdateInteriorUpgrade();
            interiorUpgradeProgress.fillAmount = UserCareer.Instance.GetInteriorProgress();

			UserCareer.Instance.UpdateEquipmentUpgrade();
			kitchenUpgradeProgress.fillAmount = UserCareer.Instance.GetEquipmentProgress();

			if (EquipmentUpgradeManager.Instance.HasAnyRecentlyDiscovered())
			{
				newIngredient.SetActive(true);
			}
			newIngredient.SetActive(false);
		}

		private void Update()
        {
            // Progress is re-read every frame without recomputing it, so changes made while this
            // screen is open show up at once.
            interiorUpgradeProgress.fillAmount = UserCareer.Instance.GetInteriorProgress();
			kitchenUpgradeProgress.fillAmount = UserCareer.Instance.GetEquipmentProgress();

			if (EquipmentUpgradeManager.Instance.HasAnyRecentlyDiscovered())
			{
				newIngredient.SetActive(true);
			}
			else
			{
				newIngredient.SetActive(false);
			}

            // The dialog answer is handled only while this screen is enabled. onBack disables it
            // right after opening the dialog, so an answer is ignored until the screen is enabled
            // again.
            if (IsEnable())
            {
                if (BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
                {
                    // The career is saved before quitting, and the dialog state is reset so the
                    // same answer is not handled again on the next frame.
                    UserCareer.Instance.Save();

                    ApplicationData.Quit();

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

			SceneManager.LoadSceneAsync(BMScenesList.LevelSelect, LoadSceneMode.Single);
        }

        public void DecorationButton()
        {
            BMSoundManager.PlaySound("menu1");

            // Storing the active scene name in ParentScene makes BMMenuBar switch its exit button
            // to the back sprite in the loaded scene.
            ParentScene = SceneManager.GetActiveScene().name;
			SceneManager.LoadScene(BMScenesList.Decoration, LoadSceneMode.Single);
		}

        public void KitchenButton()
        {
            BMSoundManager.PlaySound("menu1");

            ParentScene = SceneManager.GetActiveScene().name;
			SceneManager.LoadScene(BMScenesList.FoodUpgrade, LoadSceneMode.Single);
        }

		public void Console()
		{
			BMSoundManager.PlaySound("menu1");

			SceneManager.LoadScene(BMScenesList.Console, LoadSceneMode.Single);
		}

        public void Settings()
        {
            BMSoundManager.PlaySound("menu1");
            BMSoundManager.PlaySound("screen_open");

            DisableScreen();
            settingsScreen.ShowScreen();
            settingsScreen.EnableScreen();
            // With ParentScreen set to this screen, BMMenuBar sees a current screen with a parent
            // and shows its back sprite.
            settingsScreen.ParentScreen = this;
        }

        public override void onBack()
        {
            base.onBack();

            // This screen stays current while the dialog scene is added on top; Update here then
            // reads the answer.
            CurrentScreen = this;

			BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_EXIT"));
			SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
            
            DisableScreen();
        }
    }
}
