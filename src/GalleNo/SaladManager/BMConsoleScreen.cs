/*
 * Debug code console: digit buttons feed AddValue, which builds a three-digit number. Once the
 * third digit arrives, it runs CheckCode and clears the display. Codes grant money, unlock levels,
 * open upgrade info popups, jump to the congratulations screen or reset the career. Unmatched
 * codes do nothing.
 */
using GalleNo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.SaladManager
{
	public class BMConsoleScreen : UIScreen
	{
		public Text codeText;

		private int counter;
		private int code;

		#region Awake

		void Awake()
		{
			// The menu bar loads additively on top of this scene, and the main menu is set as the
			// scene to return to.
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);

			UIScreen.ParentScene = BMScenesList.MainMenu;
			UIScreen.CurrentScreen = this;
		}

		#endregion

		#region Start

		public override void Start()
		{
			base.Start();

			counter = 0;

			code = 0;

			codeText.text = string.Empty;
		}

		#endregion

		private void CheckCode()
		{
			//add money
			if (code == 100)
			{
				UserCareer.Instance.AddMoney(100);
			}
			else if (code == 101)
			{
				UserCareer.Instance.AddMoney(1000);
			}
			else if (code == 102)
			{
				UserCareer.Instance.AddMoney(10000);
			}
			else if (code == 103)
			{
				int lvlCount = LevelManager.Instance.GetLevelCount();
				LevelManager.Instance.EnableLevel(lvlCount);
				LevelManager.Instance.MarkAsDiscovered();
				LevelManager.Instance.CheckIfDiscovered();
			}
			else if (code == 104)
			{
				int lvlCount = LevelManager.Instance.GetLevelCount();
				LevelManager.Instance.EnableLevel(lvlCount);
			}
			else if (code == 105)
			{
				// Unlocks the level after the highest one unlocked so far.
				LevelManager.Instance.EnableLevel(LevelManager.Instance.MaxUnlockedLevel + 1);
			}
			else if (code == 106)
			{
				UserCareer.Instance.AddMoney(1000000);
			}
			else if (code == 200)
			{
				BMInfoScreen.InitUpgradeBowl();
				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if (code == 201)
			{
				BMInfoScreen.InitUpgradeIngredient();
				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if (code == 202)
			{
				BMInfoScreen.InitUpgradeYoghurtMachine();
				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if (code == 203)
			{
				BMInfoScreen.InitUpgradeDecorations();
				TutorialsList.MenuTutorial_UpgradeDecorations.Execute();

				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if (code == 205)
			{
				BMSoundManager.PlaySound("menu1");
				UIScreen.ParentScene = BMScenesList.EmptyScene;
				SceneManager.LoadScene(BMScenesList.Congratulations);
			}
			else if (code > 800 && code < 900)
			{
				int unlockLvl = code - 800 - 1;
				LevelManager.Instance.EnableLevel(unlockLvl);
				LevelManager.Instance.MarkAsDiscovered();
				LevelManager.Instance.CheckIfDiscovered();
			}
			else if (code == 999)
			{
				UserCareer.Instance.Reset(true);
			}
		}

		/// <summary>
		/// Digits are appended in decimal: pressing 1, 0, 5 gives 1, then 10, then 105, which is
		/// checked. A leading 0 leaves the value unchanged, so 0, 9, 9 checks 99.
		/// </summary>
		public void AddValue(int value)
		{
			if (counter > 0)
				code *= 10;

			code += value;

			codeText.text = string.Empty + code;

			counter++;

			// State is cleared after every check, whether or not the code matched.
			if (counter >= 3)
			{
				//check code
				CheckCode();

				counter = 0;
				code = 0;
				codeText.text = string.Empty;
			}
		}
	}
}
