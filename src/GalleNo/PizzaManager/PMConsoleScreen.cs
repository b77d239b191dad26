/*
 * Collects three-digit codes entered one digit at a time and runs a career or scene action for
 * each known code. Codes 100–102 add money, 103–105 unlock levels and equipment, and 200–203 open
 * the info popup with different content. Code 205 jumps to the congratulations scene and 999
 * resets the career. Any other code is ignored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMConsoleScreen : UIScreen
	{
		public Text codeText;
		/// <summary>
		/// The number of digits entered so far in the current code, from 0 to 2 between calls.
		/// </summary>
		int counter;
		int code;
		
		void Awake()
		{
			// Loads the menu bar on top of this scene and sets the main menu as the screen to
			// return to.
			SceneManager.LoadScene(PMScenesList.MenuBar, LoadSceneMode.Additive);
			ParentScene = PMScenesList.MainMenu;
			CurrentScreen = this;
		}

		public override void Start ()
		{
			counter = 0;
			code = 0;
			codeText.text = "";
		}
		
		void CheckCode()
		{
			if (code == 100)
				UserCareer.Instance.AddMoney(100);
			else
			if (code == 101)
				UserCareer.Instance.AddMoney(1000);
			else
			if (code == 102)
				UserCareer.Instance.AddMoney(10000);
			else
			if (code == 103)
			{
				// Equipment whose current level is negative is unlocked at level 0. After that,
				// every level is made available and CheckUnlockEquipment runs.
				int n = PMUserCareer.equipment.Length;
				for (int i = 0;i<n;++i)
					if (PMUserCareer.equipment[i].GetCurrentLevel() < 0)
						PMUserCareer.equipment[i].Unlock(0);
				n = PMUserCareer.levelInfo.Length;
				for (int i = 0;i<n;++i)
					PMUserCareer.levelInfo[i].available = true;
				PMUserCareer.CheckUnlockEquipment();
			}
			else
			if (code == 104)
			{
				int n = PMUserCareer.levelInfo.Length;
				for (int i = 0;i<n;++i)
					PMUserCareer.levelInfo[i].available = true;
				PMUserCareer.CheckUnlockEquipment();
			}
			else
			if (code == 105)
			{
				// Only the first level that is still unavailable is opened, in array order, so
				// each entry of 105 unlocks one more level.
				int n = PMUserCareer.levelInfo.Length;
				for (int i = 0;i<n;++i)
					if (!PMUserCareer.levelInfo[i].available)
					{
						PMUserCareer.levelInfo[i].available = true;
						break;
					}
				PMUserCareer.CheckUnlockEquipment();
			}
			else
			if (code == 200)
			{
				// Each Init call runs before the popup scene is loaded, so the popup starts with
				// the chosen content.
				PMInfoScreen.InitOven();
				SceneManager.LoadScene(PMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else
			if (code == 201)
			{
				PMInfoScreen.InitPlate();
				SceneManager.LoadScene(PMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else
			if (code == 202)
			{
				PMInfoScreen.InitIngredient();
				SceneManager.LoadScene(PMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else
			if (code == 203)
			{
				PMInfoScreen.InitDecoration();
				SceneManager.LoadScene(PMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else
			if (code == 205)
			{
				PMSoundManager.PlaySound("menu1");

				ParentScene = PMScenesList.EmptyScene;
				SceneManager.LoadScene(PMScenesList.Congratulations, LoadSceneMode.Single);			
			}
			else
			if (code == 999)
			{
				PMUserCareer.Reset();
			}
			
			
		}
		
		public void AddValue(int value)
		{
			// The first digit is not shifted, so entering 1, 0, 2 builds 1, then 10, then 102.
			if (counter > 0)
				code *= 10;
							
			code += value;
			codeText.text = "" + code;
			
			++counter;
			
			// After the third digit the code is checked and all state is cleared. A leading zero
			// therefore gives a smaller number, for example 0, 5, 0 becomes 50, which matches no
			// action.
			if (counter >= 3)
			{
				CheckCode();
				counter = 0;
				code = 0;
				codeText.text = "";
			}			
		}
		
	}
}
