/*
 * Drive the Breakfast menus by tapping named buttons and checking which scene is active
 * afterwards. One test takes each main-menu button out and back, then tries the settings panel and
 * the back button. The other opens the first level through its info and loading screens. Both
 * start from StartBreakfast, so the career state they check begins from a reset.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using Xunit;

public class BreakfastMenuTests : BreakfastTest
{
	[Fact]
	public void MainMenuButtonsLeadToTheirScenesAndBackReturnsToTheChooser()
	{
		StartBreakfast();
		Player.Execute("tap PlayButton");
		Assert.Equal("br_level_select", ActiveScene);
		// Escape on the level select goes back one step, and the half-second run lets the scene
		// change finish before the check.
		UnityHost.PressKey(KeyCode.Escape);
		UnityHost.Run(0.5f);
		Assert.Equal("br_main_menu", ActiveScene);

		// Each pair is a button name and the scene it should open. Reloading the main menu after
		// each tap puts the next tap back on the same screen.
		foreach (string[] button in new[] { new[] { "KitchenButton", "br_food_upgrade" }, new[] { "DecorationButton", "br_decoration" }, new[] { "Console", "br_console" } })
		{
			Player.Execute("tap " + button[0]);
			Assert.Equal(button[1], ActiveScene);
			Load("br_main_menu");
		}

		Player.Execute("tap Settings");
		Assert.True(Object.FindObjectOfType<BMSettingsScreen>().IsEnable());
		Assert.Equal("Settings", Object.FindObjectOfType<BMSettingsScreen>().titleText.text);
		Player.Execute("tap onBack");
		// Back on the settings panel destroys it rather than hiding it, so no instance is found
		// afterwards.
		Assert.Null(Object.FindObjectOfType<BMSettingsScreen>());

		// A second back, from the main menu itself, leaves Breakfast for the chooser scene.
		Player.Execute("tap onBack");
		Assert.Equal("SelectBar", ActiveScene);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void ALevelIsPlayedThroughItsInfoAndLoadingScreensAndALockedOneCannotBe()
	{
		StartBreakfast();
		Player.Execute("tap PlayButton");
		BMSelectLevelItem[] items = Object.FindObjectOfType<BMSelectLevelScreen>().items;
		Assert.True(items[0].button.interactable);
		Assert.False(items[1].button.interactable);
		// A locked level's button is disabled and its number is hidden.
		Assert.False(items[1].levelNumber.gameObject.activeSelf);

		Player.Execute("tap Play");
		Assert.Equal("br_level_info", ActiveScene);
		Assert.Contains("Level 1", Player.Texts());
		Assert.Contains("Play", Player.Texts());
		BMLevelInfo level = BMUserCareer.levelInfo[0];
		// The info screen's goal is level 1's one-star money threshold, shown as plain text.
		Assert.Equal("" + level.starsScore[0], Object.FindObjectOfType<BMLevelInfoScreen>().goalMoneyText.text);

		Player.Execute("tap Play");
		Assert.Equal("br_loading", ActiveScene);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_gameplay", 5f));
		Assert.Empty(UnityHost.Errors);
	}
}
