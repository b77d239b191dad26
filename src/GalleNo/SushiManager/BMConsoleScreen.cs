/*
 * Handles a three-digit numeric code entry. Each AddValue call appends a digit, and after the
 * third the number is matched against fixed codes. The codes grant money, unlock levels and
 * equipment, open info popups, load the congratulations scene or reset the career. Awake loads the
 * menu bar additively and registers this screen as current, with the main menu as its parent
 * scene. Start and each completed entry clear the digit count, the code and the display.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
public class BMConsoleScreen : UIScreen
{
		
	public Text codeText = null;

	private int counter;

	private int code;
	
	private void Awake()
	{
		SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
		UIScreen.ParentScene = BMScenesList.MainMenu;
		UIScreen.CurrentScreen = this;
	}
	
	public override void Start()
	{
		base.Start();
		
		counter = 0;
		code = 0;
		codeText.text = string.Empty;
	}

	/// <summary>
	/// Runs only from AddValue once three values are entered. A code with no matching branch does
	/// nothing.
	/// </summary>
	private void CheckCode()
	{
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
			// Equipment with a level below zero counts as locked and is unlocked at level 0.
			// Pieces already unlocked keep their level.
			int count = BMUserCareer.equipment.Length;
			
			for (int i = 0; i < count; i++)
			{
				if (BMUserCareer.equipment[i].GetCurrentLevel() < 0)
				{
					BMUserCareer.equipment[i].Unlock(0);
				}
			}
			
			count = BMUserCareer.levelInfo.Length;
			
			for (int i = 0; i < count; i++)
			{
				BMUserCareer.levelInfo[i].available = true;
			}
			// The current level is set to the level count, which is one past the last index.
			BMUserCareer.currentLevel = count;
			
			BMUserCareer.CheckUnlockEquipment();
			BMUserCareer.UpdateDishesLock();
		}
		else if (code == 104)
		{
			int count = BMUserCareer.levelInfo.Length;
			
			for (int i = 0; i < count; i++)
			{
				BMUserCareer.levelInfo[i].available = true;
			}
			BMUserCareer.currentLevel = count;
			
			BMUserCareer.CheckUnlockEquipment();
			BMUserCareer.UpdateDishesLock();
		}
		else if (code == 105)
		{
			UnlockOneLevel();
			BMUserCareer.CheckUnlockEquipment();
		}
		else if (code == 106)
		{
			UserCareer.Instance.AddMoney(1000000);
		}
		else if (code == 200)
		{
			BMInfoScreen.InitOven();
			SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
		}
		else if (code == 201)
		{
			BMInfoScreen.InitPlate();
			SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
		}
		else if (code == 202)
		{
			BMInfoScreen.InitBeefBuy();
			SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
		}
		else if (code == 203)
		{
			BMInfoScreen.InitDecoration();
			SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
		}
		else if (code == 205)
		{
			BMSoundManager.PlaySound("menu1");
			
			UIScreen.ParentScene = BMScenesList.EmptyScene;
			SceneManager.LoadScene(BMScenesList.Congratulations, LoadSceneMode.Single);
		}
		else if (code > 800 && code < 900)
		{
			for (int i = 800; i < code; i++)
			{
				UnlockOneLevel();
			}
			
			BMUserCareer.UpdateDishesLock();
			BMUserCareer.CheckUnlockEquipment();
		}
		else if (code == 999)
		{
			BMUserCareer.Reset();
		}
	}

	/// <summary>
	/// Makes the first level that is not yet available available, gives it one star and sets it as
	/// current. Does nothing if every level is already available.
	/// </summary>
	private void UnlockOneLevel()
	{
		int count = BMUserCareer.levelInfo.Length;
		
		for (int i = 0; i < count; i++)
		{
			if (!BMUserCareer.levelInfo[i].available)
			{
				BMUserCareer.currentLevel = i;
				BMUserCareer.levelInfo[i].available = true;
				BMUserCareer.levelInfo[i].userStars = 1;
				break;
			}
		}
	}
	
	/// <summary>
	/// Builds the code in decimal: entering 4, 2, 7 gives 4, then 42, then 427. The first value is
	/// not multiplied, so a leading 0 shortens the code: 0, 1, 0 gives 10.
	/// </summary>
	public void AddValue(int value)
	{
		if (counter > 0)
		{
			code *= 10;
		}
		code += value;
		
		codeText.text = string.Empty + code;
		
		counter++;
		// CheckCode runs before the reset so that it sees the full number.
		if (counter >= 3)
		{
			CheckCode();
		
			counter = 0;
			code = 0;
			codeText.text = string.Empty;
		}
	}
}
}
