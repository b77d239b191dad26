/*
 * Checks picking the sushi game: the init, main menu and menu bar scenes load with zero money and
 * orders for all 65 levels. What one run saves is loaded by the next run after a quit and a host
 * reset.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.SushiManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SushiStartTests : SushiTest
{
	[Fact]
	public void PickingSushiLoadsItsDataAndShowsTheMainMenu()
	{
		StartSushi();

		Assert.Equal("sm_main_menu", ActiveScene);
		Assert.Equal(new[] { "sm_init", "sm_main_menu", "sm_menu_bar" }, UnityHost.LoadedScenes.Where(x => x.StartsWith("sm_")).ToArray());
		Assert.Contains("Play", Player.Texts());
		Assert.Contains("Food upgrades", Player.Texts());
		Assert.Equal("0", Object.FindObjectOfType<BMMenuBar>().moneyText.text);
		Assert.Equal(0f, Object.FindObjectOfType<BMMainMenuScreen>().kitchenUpgradeProgress.fillAmount);
		Assert.Equal(65, BMUserCareer.levelInfo.Count(x => x.orderList.Count > 0));
	}

	[Fact]
	public void WhatOneRunSavesTheNextRunLoads()
	{
		StartSushi();
		Assert.Equal(0, PlayerPrefs.GetInt("SM_FirstInit", 1));
		Assert.True(BMUserCareer.levelInfo[0].available);
		Assert.False(BMUserCareer.levelInfo[1].available);

		Player.Execute("tap Console");
		Console("101");
		Console("105");
		Player.Execute("tap onBack");
		Assert.Equal("sm_main_menu", ActiveScene);
		BMMainMenuScreen menu = Object.FindObjectOfType<BMMainMenuScreen>();
		// Yes on the main menu's exit screen requests a quit.
		menu.onBackScreen.GetComponent<BMExitScreen>().YesButton();
		Assert.True(UnityHost.QuitRequested);

		// The host is reset on the same data path and its scene builder set again, so the second
		// start shows the saved 1000 money and level 2 open.
		UnityHost.Reset(DataPath);
		UnityHost.SceneBuilder = Scenes.Build;
		StartSushi();
		Assert.Equal(1000f, UserCareer.Instance.Money);
		Assert.Equal("1000", Object.FindObjectOfType<BMMenuBar>().moneyText.text);
		Assert.True(BMUserCareer.levelInfo[1].available);
	}
}
