/*
 * Builds a three-digit number from button presses and, once the third digit arrives, runs the
 * action mapped to it in CheckCode. The actions add money, make levels available, unlock
 * equipment, open an info popup, load the congratulations scene or reset the career. counter holds
 * how many digits have been entered and code holds the number built so far. Both return to zero
 * after every third digit, whether or not the number matched anything, and unmatched numbers do
 * nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
	public class BMConsoleScreen : UIScreen
	{
		public Text codeText;
		private int counter = 0;
		private int code = 0;


		void Awake()
		{
			// Loading additively keeps this scene and layers the menu bar over it; this screen is
			// then registered as the current one.
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
			UIScreen.ParentScene = BMScenesList.MainMenu;
			UIScreen.CurrentScreen = this;
		}

		public override void Start ()
		{
			base.Start();
			counter = 0;
			code = 0;
			codeText.text = string.Empty;
		}

		/// <summary>
		/// Code 103 unlocks at level 0 each equipment entry whose level is below zero and makes
		/// every level available. 104 only makes every level available, 105 makes the first
		/// unavailable level available, and 110 makes up to ten of them available. Each of these
		/// then calls CheckUnlockEquipment.
		/// </summary>
		private void CheckCode()
		{
			if(code == 100)
			{
				UserCareer.Instance.AddMoney(100f);
			}
			else if(code == 101)
			{
				UserCareer.Instance.AddMoney(1000f);
			}
			else if(code == 102)
			{
				UserCareer.Instance.AddMoney(10000f);
			}
			else if(code == 103)
			{
				int i,maxCount;
				maxCount = BMUserCareer.equipment.Length;
				for(i=0;i<maxCount;i++)
				{
					if(BMUserCareer.equipment[i].GetCurrentLevel() < 0)
					{
						BMUserCareer.equipment[i].Unlock(0);
					}
				}
				maxCount = BMUserCareer.levelInfo.Length;
				for(i=0;i<maxCount;i++)
				{
					BMUserCareer.levelInfo[i].available = true;
				}
				BMUserCareer.CheckUnlockEquipment();
			}
			else if(code == 104)
			{
				int i,maxCount;
				maxCount = BMUserCareer.levelInfo.Length;
				for(i=0;i<maxCount;i++)
				{
					BMUserCareer.levelInfo[i].available = true;
				}
				BMUserCareer.CheckUnlockEquipment();
			}
			else if(code == 105)
			{
				int i,maxCount;
				maxCount = BMUserCareer.levelInfo.Length;
				for(i=0;i<maxCount;i++)
				{
					if(BMUserCareer.levelInfo[i].available == false)
					{
						BMUserCareer.levelInfo[i].available = true;
						break;
					}
				}		
				BMUserCareer.CheckUnlockEquipment();
			}
			else if(code == 106)
			{
				UserCareer.Instance.AddMoney(1000000f);
			}
			else if(code == 110)
			{
				int i,maxCount,unlock=0;
				maxCount = BMUserCareer.levelInfo.Length;
				for(i=0;i<maxCount;i++)
				{
					if(BMUserCareer.levelInfo[i].available == false)
					{
						BMUserCareer.levelInfo[i].available = true;
						unlock++;
						if(unlock >= 10)
						{
							break;
						}
					}
				}
				BMUserCareer.CheckUnlockEquipment();
			}
			else if(code == 200)
			{
				BMInfoScreen.InitOven();
				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if(code == 201)
			{
				BMInfoScreen.InitPlate();
				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if(code == 202)
			{
				BMInfoScreen.InitBeefBuy();
				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if(code == 203)
			{
				BMInfoScreen.InitDecoration();
				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if(code == 204)
			{
				BMInfoScreen.InitRollBuy();
				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if(code == 205)
			{
				BMSoundManager.PlaySound("menu1");
				UIScreen.ParentScene = BMScenesList.EmptyScene;
				SceneManager.LoadScene(BMScenesList.Congratulations, LoadSceneMode.Single);				
			}
			else if(code == 206)
			{
				BMInfoScreen.InitCheeseBuy();
				SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
			}
			else if(code == 999)
			{
				BMUserCareer.Reset();
			}			
		}
		
		public void AddValue(int value)
		{
			// The first digit is taken as it is and each later digit shifts the number left, so
			// presses 1, 0, 5 give 1, 10, then 105. A leading 0 still counts as a digit, so 0, 9,
			// 9 gives 99.
			if(counter > 0)
			{
				code *= 10;
			}
			code += value;
			codeText.text = string.Empty + code;
			counter++;
			if(counter >= 3)
			{
				CheckCode();
				counter = 0;
				code = 0;
				codeText.text = string.Empty;
			}
		}
	}
}
