/*
 * Runs the main menu: it adds the menu bar scene, starts the menu music, fills the localized
 * labels and the combined kitchen progress bar, and sends buttons to level select, the
 * encyclopedia, food upgrades, the console or the settings overlay. Back opens an additive yes/no
 * exit dialog unless DispInit.IsAmalgamation is set. Update polls that dialog's shared state,
 * saving and quitting on yes and only resetting it on no. Before loading a screen that can return
 * here, the active scene name goes into UIScreen.ParentScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GalleNo.Dispatcher;

namespace GalleNo.SushiManager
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
			// ParentScene decides where back navigation leads from here: DispLevels.SelectBar when
			// IsAmalgamation is set, otherwise nowhere.
			if(DispInit.IsAmalgamation)
			{
				UIScreen.ParentScene = DispLevels.SelectBar;
			}else
			{
				UIScreen.ParentScene = string.Empty;
			}
			BMSoundManager.PlayMusic("music_01");
		}

		public override void Start() 
		{
			base.Start ();

			UIScreen.CurrentScreen = this;

			playText.text = BMLanguagePack.GetTranslatedString("TID_PLAY");
			foodUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_FOOD_UPGRADES");
			interiorUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_ENCYKLOPEDIA");
			newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");


			BMUserCareer.UpdateInteriorUpgrade();
			BMUserCareer.UpdateEquipmentUpgrade();

			// The fill is the mean of two progress values, so 0.4 and 0.8 give 0.6; Update repeats
			// it every frame so changes show at once.
			kitchenUpgradeProgress.fillAmount = (BMUserCareer.GetEquipmentProgress () + BMUserCareer.GetInteriorProgress ())/2.0f;

			if(BMUserCareer.newUnlockList.Count > 0)
			{

			}
			else
			{
				newIngredient.SetActive(false);
			}

		}

		void Update()
		{
			kitchenUpgradeProgress.fillAmount = (BMUserCareer.GetEquipmentProgress () + BMUserCareer.GetInteriorProgress ())/2.0f;

			if(BMUserCareer.newUnlockList.Count > 0)
			{

			}
			else
			{
				newIngredient.SetActive(false);
			}

			// The dialog answer is acted on only while this screen is enabled; onBack disables it
			// while the question is open.
			if(this.IsEnable())
			{
				//  Обработка экрана
				//  -- Сообщения от всплывающих окон
				if(BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
				{
					BMUserCareer.Save();
					BMApplicationData.Quit();
					// Reset clears the answer so it is not handled again on the next frame.
					BMYesNoScreen.Reset();
				}else
					if(BMYesNoScreen.GetState() == BMYesNoScreen.stateNo)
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
			UIScreen.ParentScene = SceneManager.GetActiveScene().name;
			SceneManager.LoadScene(BMScenesList.Encyklopedia, LoadSceneMode.Single);
		}

		public void KitchenButton()
		{
			BMSoundManager.PlaySound("menu1");
			UIScreen.ParentScene = SceneManager.GetActiveScene().name;
			SceneManager.LoadScene (BMScenesList.FoodUpgrade, LoadSceneMode.Single);
		}

		public void Console()
		{
			BMSoundManager.PlaySound("menu1");
			SceneManager.LoadScene(BMScenesList.Console, LoadSceneMode.Single);
		}

		public void Settings()
		{
			BMSoundManager.PlaySound ("menu1");
			BMSoundManager.PlaySound ("screen_open");
			// Settings take over input, and setting ParentScreen lets back return to this menu.
			this.DisableScreen();
			settingsScreen.ShowScreen();
			settingsScreen.EnableScreen();
			settingsScreen.ParentScreen = this;
		}
		
		public override void onBack()
		{
			base.onBack();
			if(DispInit.IsAmalgamation){

			}else{
			UIScreen.CurrentScreen = this;
			BMYesNoScreen.SetText (BMLanguagePack.GetTranslatedString ("TID_SURE_EXIT"));

			// The additive load keeps the menu under the dialog, and disabling it stops its
			// buttons while the question is open.
			SceneManager.LoadScene (BMScenesList.YesNo, LoadSceneMode.Additive);
			this.DisableScreen ();
			}
		}
	}
}
