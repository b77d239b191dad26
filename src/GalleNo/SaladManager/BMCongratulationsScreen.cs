/*
 * Fills the end-of-game screen with translated headings, the player's star total out of three per
 * level, and the interior and kitchen upgrade levels, each shown as a fill bar and a whole-number
 * percent. Back makes the parent screen current again. The main-menu button leaves the scene
 * entirely.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.SaladManager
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

			UIScreen.CurrentScreen = this;

			title.text = BMLanguagePack.GetTranslatedString("TID_CONGRATULATIONS");
			text1.text = BMLanguagePack.GetTranslatedString("TID_FINISH_GAME");
			text2.text = BMLanguagePack.GetTranslatedString("TID_MORE_INFO");

			int levels = LevelManager.Instance.GetLevelCount();
			int totalStars = 0;

			// Each level is worth at most three stars, so 12 levels give a maximum of 36.
			int maxStars = levels * 3;

			for (int i = 0; i < levels; i++)
			{
				LevelDescriptor desc = LevelManager.Instance.GetLevelDescriptor(i);
				totalStars += desc.PlayerStarsCount;
			}

			stars.text = string.Empty + totalStars + '/' + maxStars;


			UserCareer.Instance.UpdateInteriorUpgrade();
			float intProgress = UserCareer.Instance.GetInteriorProgress();
			interiorUpgradeProgress.fillAmount = intProgress;
			// The cast truncates, so a progress of 0.678 shows as 67%.
			shop2.text = string.Empty + ((int)(intProgress * 100)) + "%";



			UserCareer.Instance.UpdateEquipmentUpgrade();
			float kitchenProgress = UserCareer.Instance.GetEquipmentProgress();
			kitchenUpgradeProgress.fillAmount = kitchenProgress;
			// Only the kitchen text is capped at 100%; the bar's fill amount takes the raw value.
			shop1.text = string.Empty + ((int)(Mathf.Min(kitchenProgress, 1f) * 100)) + "%";
		}

		// Update is called once per frame
		private void Update()
		{
		}

		public void MainMenu()
		{
			BMSoundManager.PlaySound("menu1");
			UIScreen.ParentScene = null;
			// ParentScene is cleared before the single-mode load replaces the open scenes with the
			// main menu.
			SceneManager.LoadScene(BMScenesList.MainMenu);
		}

		/// <summary>
		/// Raises the back event.
		/// </summary>
		public override void onBack()
		{
			base.onBack();

			if (parentScreen != null)
			{
				parentScreen.EnableScreen();
				UIScreen.CurrentScreen = parentScreen;
			}
		}
	}
}
