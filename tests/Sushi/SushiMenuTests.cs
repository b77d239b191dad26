/*
 * Walks through the sushi game's menus: main menu buttons and Escape, level select and level info,
 * settings with music, sound and career reset, the exit prompt outside the chooser, the
 * encyclopedia's locks and the console codes. The tests drive the UI with Player.Execute commands
 * and check the active scene, the current UIScreen and the visible texts.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.SushiManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SushiMenuTests : SushiTest
{
	[Fact]
	public void TheMainMenuButtonsLeadToTheirScenesAndBackReturns()
	{
		StartSushi();
		// Each pair is a button and the scene it loads, and Escape returns from each to the main
		// menu.
		foreach (string[] button in new[] { new[] { "PlayButton", "sm_level_select" }, new[] { "KitchenButton", "sm_food_upgrade" }, new[] { "DecorationButton", "sm_encyklopedia" }, new[] { "Console", "sm_console" } })
		{
			Player.Execute("tap " + button[0]);
			Assert.Equal(button[1], ActiveScene);
			Player.Execute("key escape");
			Assert.Equal("sm_main_menu", ActiveScene);
		}

		Player.Execute("tap Settings");
		Assert.IsType<BMSettingsScreen>(UIScreen.CurrentScreen);
		Assert.Contains("Settings", Player.Texts());
		// Settings is a screen inside the main menu scene, so onBack returns to the main menu
		// screen rather than loading a scene.
		Player.Execute("tap onBack");
		Assert.IsType<BMMainMenuScreen>(UIScreen.CurrentScreen);

		// In chooser mode, Escape on the main menu returns to the chooser scene.
		Player.Execute("key escape");
		Assert.Equal("SelectBar", ActiveScene);
	}

	[Fact]
	public void ALevelIsPlayedThroughItsInfoAndTheLoadingScreenAndALockedOneCannotBe()
	{
		StartSushi();
		Player.Execute("tap PlayButton");
		BMSelectLevelScreen select = Object.FindObjectOfType<BMSelectLevelScreen>();
		// There are 65 levels; only the first starts unlocked, and a locked item hides its number.
		Assert.Equal(65, select.items.Length);
		Assert.True(select.items[0].button.interactable);
		Assert.False(select.items[1].button.interactable);
		Assert.False(select.items[1].levelNumber.gameObject.activeSelf);

		select.items[0].Play();
		UnityHost.Run(0.5f);
		Assert.Equal("sm_level_info", ActiveScene);
		Assert.Contains("Level 1", Player.Texts());
		// Level info shows level 1's first star goal.
		Assert.Contains("" + BMUserCareer.levelInfo[0].starsScore[0], Player.Texts());

		Player.Execute("tap Play");
		Assert.Equal("sm_loading", ActiveScene);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "sm_gameplay", 5f));
		Assert.Equal(1, BMUserCareer.currentLevel);
	}

	[Fact]
	public void SettingsToggleMusicAndSoundAndResetTheCareerThroughYesNo()
	{
		StartSushi();
		Player.Execute("tap Console");
		Console("101");
		Player.Execute("key escape");
		Player.Execute("tap Settings");
		Player.Execute("tap Music");
		Player.Execute("tap Sound");
		Assert.False(BMUserCareer.music);
		Assert.False(BMUserCareer.sound);

		Player.Execute("tap Reset");
		Assert.Contains("sm_yesno", UnityHost.LoadedScenes);
		Assert.Contains("Reset all progress?", Player.Texts());
		Player.Execute("tap NoButton");
		// No keeps the 1000 from code 101; Yes sets the money to zero both in memory and in the
		// saved Money preference, then returns to settings.
		Assert.Equal(1000f, UserCareer.Instance.Money);

		Player.Execute("tap Reset");
		Player.Execute("tap YesButton");
		Assert.IsType<BMSettingsScreen>(UIScreen.CurrentScreen);
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.Equal(0, PlayerPrefs.GetInt("Money"));

		Player.Execute("tap Credits");
		Assert.IsType<BMCreditsScreen>(UIScreen.CurrentScreen);
		Assert.Contains("Sushi Manager\n\nVersion 1.0\nMade by GalleNo", Player.Texts());
	}

	[Fact]
	public void OutsideTheChooserBackAsksToExitAndYesQuits()
	{
		StartSushi();
		// With chooser mode off, Escape on the main menu asks to exit instead of returning to the
		// chooser, and Yes requests a quit.
		GalleNo.Dispatcher.DispInit.IsAmalgamation = false;
		Player.Execute("tap PlayButton");
		Player.Execute("key escape");
		Player.Execute("tap Settings");
		Player.Execute("tap onBack");
		Player.Execute("key escape");
		Assert.Equal("sm_main_menu", ActiveScene);
		Assert.Contains("Do you want to exit?", Player.Texts());
		Player.Execute("tap YesButton");
		Assert.True(UnityHost.QuitRequested);
	}

	[Fact]
	public void TheEncyclopediaShowsEveryDishWithItsIngredientsLockedUntilUnlocked()
	{
		StartSushi();
		Player.Execute("tap DecorationButton");
		EncyklopediaContentDescription[] dishes = Object.FindObjectsOfType<EncyklopediaContentDescription>();
		Assert.Empty(UnityHost.Errors);
		// There are 17 dishes; at the start only one is unlocked, with all its ingredients
		// unlocked and two ingredient images shown.
		Assert.Equal(17, dishes.Length);
		Assert.Equal(1, dishes.Count(x => !x.dishLock.enabled));
		Assert.Equal(1, dishes.Count(x => x.ingredientLocks.All(y => !y.enabled)));
		Assert.Equal(2, dishes.Single(x => !x.dishLock.enabled).ingredientImages.Count(x => x.enabled));
	}

	[Fact]
	public void ConsoleCodesGiveMoneyOpenLevelsThePopupsAndTheCongratulations()
	{
		StartSushi();
		Player.Execute("tap Console");
		Console("101");
		Assert.Equal(1000f, UserCareer.Instance.Money);
		Console("104");
		Assert.True(BMUserCareer.levelInfo.All(x => x.available));

		// Code 203 shows the decoration popup; GoToShop opens the shop on its decoration screen,
		// and Escape from there goes to level info.
		Console("203");
		UnityHost.Run(0.5f);
		Assert.Contains("Decorations make customers wait longer and tip more.", Player.Texts());
		Player.Execute("tap GoToShop");
		Assert.Equal("sm_food_upgrade", ActiveScene);
		Assert.NotNull(Object.FindObjectOfType<BMDecorationScreen>());
		Assert.Null(Object.FindObjectOfType<BMEquipmentScreen>());
		Assert.Empty(UnityHost.Errors);

		Player.Execute("key escape");
		Assert.Equal("sm_level_info", ActiveScene);
		Player.Execute("tap Home");
		Player.Execute("tap Console");
		// Code 205 loads the congratulations scene showing 0 of 195 stars, which is 65 levels × 3.
		Console("205");
		UnityHost.Run(0.5f);
		Assert.Equal("sm_congratulations", ActiveScene);
		Assert.Contains("Congratulations!", Player.Texts());
		Assert.Contains("0/195", Player.Texts());
	}
}
