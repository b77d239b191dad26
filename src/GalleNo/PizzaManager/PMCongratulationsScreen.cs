/*
 * Shows the end-of-game congratulations screen. On Start it fills the localized texts, totals the
 * stars earned across all career levels, and draws the interior and kitchen progress bars with
 * their percentages. The back action returns control to the parent screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMCongratulationsScreen : UIScreen
	{
		public Text title;
		public Text text1;
		public Text text2;
		public Text stars;
		
		public Text shop1;
		public Text shop2;
		
		public Image interiorUpgradeProgress;		
		public Image kitchenUpgradeProgress;
		
		public override void Start ()
		{
			PMSoundManager.PlaySound("screen_open");			
			CurrentScreen = this;

			title.text = PMLanguagePack.GetTranslatedString("TID_CONGRATULATIONS");
			text1.text = PMLanguagePack.GetTranslatedString("TID_FINISH_GAME");
			text2.text = PMLanguagePack.GetTranslatedString("TID_MORE_INFO");
			// Each level can give at most three stars, so the maximum is the level count times
			// three; for example, 10 levels with 24 stars earned shows "24/30".
			int n = PMUserCareer.levelInfo.Length;
			int s = 0;
			int m = n * 3;
			for (int i=0;i<n;++i)
				s += PMUserCareer.levelInfo[i].userStars;			
			stars.text = "" + s + "/" + m;			
			
			// Each Update call is made before its matching Get read, so the bar and the label use
			// the refreshed value.
			PMUserCareer.UpdateInteriorUpgrade();			
			float p = PMUserCareer.GetInteriorProgress();
			interiorUpgradeProgress.fillAmount = p;			
			// The cast truncates toward zero rather than rounding, so 0.857 shows as "85%".
			shop2.text = "" + (int)(p * 100.0f) + "%";
			
			PMUserCareer.UpdateEquipmentUpgrade();			
			float p1 = PMUserCareer.GetEquipmentProgress();
			kitchenUpgradeProgress.fillAmount = p1;
			shop1.text = "" + (int)(p1 * 100.0f) + "%";

		}

		void Update ()
		{

		}
		public void MainMenu()
		{
			PMSoundManager.PlaySound("menu1");
			// ParentScene is cleared before the main menu replaces every loaded scene.
			ParentScene = null;
			SceneManager.LoadScene(PMScenesList.MainMenu, LoadSceneMode.Single);
		}
		
		public override void onBack()
		{
			base.onBack();
			
			// The parent screen is re-enabled and made current only if one exists; otherwise only
			// the base back handling runs.
			if (parentScreen != null)
			{
				parentScreen.EnableScreen();
				CurrentScreen = parentScreen;
			}
		}			
		
	}
}
