/*
 * Main menu screen that loads the menu bar on top, plays menu music, fills localized labels and
 * the interior and kitchen upgrade bars, and shows a marker while newly unlocked items exist.
 * Buttons lead to other scenes or to the settings screen. Back opens a Yes/No exit dialog, and
 * Update reads its answer each frame while this screen is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GalleNo.Dispatcher;

namespace GalleNo.BurgerManager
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

		void Awake ()
		{
			SceneManager.LoadScene (BMScenesList.MenuBar, LoadSceneMode.Additive);

			// Inside the dispatcher, back leads to its bar-selection level; otherwise no parent
			// scene is set.
			if (DispInit.IsAmalgamation) {
				ParentScene = DispLevels.SelectBar;
			} else {
				ParentScene = string.Empty;
			}

			BMSoundManager.PlayMusic ("music_01");
		}

		public override void Start ()
		{
			base.Start ();
			CurrentScreen = this;

			playText.text = BMLanguagePack.GetTranslatedString ("TID_PLAY");
			foodUpgradesText.text = BMLanguagePack.GetTranslatedString ("TID_FOOD_UPGRADES");
			interiorUpgradesText.text = BMLanguagePack.GetTranslatedString ("TID_INTERIOR_UPGRADES");
			newIngredientText.text = BMLanguagePack.GetTranslatedString ("TID_NEW");

			BMUserCareer.UpdateInteriorUpgrade ();
			interiorUpgradeProgress.fillAmount = BMUserCareer.GetInteriorProgress ();

			BMUserCareer.UpdateEquipmentUpgrade ();
			kitchenUpgradeProgress.fillAmount = BMUserCareer.GetEquipmentProgress ();

			if (BMUserCareer.newUnlockList.Count > 0) {
				newIngredient.SetActive (true);
			} else {
				newIngredient.SetActive (false);
			}
		}
	
		// Update is called once per frame
		void Update ()
		{
			// The bars and the marker are refreshed every frame, so they follow career changes
			// without a reload.
			interiorUpgradeProgress.fillAmount = BMUserCareer.GetInteriorProgress ();
			kitchenUpgradeProgress.fillAmount = BMUserCareer.GetEquipmentProgress ();

			if (BMUserCareer.newUnlockList.Count > 0) {
				newIngredient.SetActive (true);
			} else {
				newIngredient.SetActive (false);
			}

			// onBack disables this screen before opening the dialog, so the answer is only acted
			// on while the screen is enabled. Reset clears the state, so each answer is handled
			// once.
			if (IsEnable ()) {
				if (BMYesNoScreen.GetState () == BMYesNoScreen.stateYes) {
					BMUserCareer.Save ();
					BMApplicationData.Quit ();
					BMYesNoScreen.Reset ();
				} else if (BMYesNoScreen.GetState () == BMYesNoScreen.stateNo) {
					BMYesNoScreen.Reset ();
				}
			}
		}
		
		public void PlayButton ()
		{
			BMSoundManager.PlaySound ("menu1");
			// No parent scene is set here; the level select screen sets its own in Awake.
			SceneManager.LoadSceneAsync (BMScenesList.LevelSelect);
		}
		
		public void DecorationButton ()
		{
			BMSoundManager.PlaySound ("menu1");
			// Storing this scene's name as the parent lets the menu bar switch to its back icon,
			// which it chooses from ParentScene.
			ParentScene = SceneManager.GetActiveScene ().name;
			SceneManager.LoadScene (BMScenesList.Decoration);
		}
		
		public void KitchenButton ()
		{
			BMSoundManager.PlaySound ("menu1");
			ParentScene = SceneManager.GetActiveScene ().name;
			SceneManager.LoadScene (BMScenesList.FoodUpgrade);
		}
		
		public void Console ()
		{
			BMSoundManager.PlaySound ("menu1");
			SceneManager.LoadScene (BMScenesList.Console);
		}

		public void Settings ()
		{
			BMSoundManager.PlaySound ("menu1");
			BMSoundManager.PlaySound ("screen_open");
			DisableScreen ();
			settingsScreen.ShowScreen ();
			settingsScreen.EnableScreen ();
			// With this screen as the parent, the menu bar shows its back icon while settings is
			// open.
			settingsScreen.ParentScreen = this;
		}

		public override void onBack ()
		{
			base.onBack ();

			// Inside the dispatcher no exit dialog is offered, and base.onBack alone handles the
			// press.
			if (DispInit.IsAmalgamation) {
				return;
			}

			CurrentScreen = this;
			// The text is set before the dialog scene loads, so it is in place when the dialog
			// starts.
			BMYesNoScreen.SetText (BMLanguagePack.GetTranslatedString ("TID_SURE_EXIT"));
			SceneManager.LoadScene (BMScenesList.YesNo, LoadSceneMode.Additive);

			DisableScreen ();
		}
	}
}
