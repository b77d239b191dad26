/*
 * Start Breakfast from the chooser and check what it loads: the scene order, the menu texts and
 * wallet, and the level data. Also check a second entry and the save and load of the career. The
 * last test saves, swaps the host's data path and loads again. Loading from the same path brings
 * the data back, and a new path starts fresh.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BreakfastStartTests : BreakfastTest
{
	[Fact]
	public void PickingBreakfastLoadsItsDataAndShowsTheMainMenu()
	{
		StartProgram();
		Player.Find("Breakfast").GetComponent<Button>().onClick.Invoke();
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_main_menu", 10f));
		UnityHost.Run(1f);
		// The first loaded scene is skipped. The next three are init, main menu and menu bar, in
		// that order.
		Assert.Equal(new[] { "br_init", "br_main_menu", "br_menu_bar" }, UnityHost.LoadedScenes.Skip(1).Take(3).ToArray());
		Assert.Contains("Play", Player.Texts());
		Assert.Contains("Food upgrades", Player.Texts());
		Assert.Contains("Settings", Player.Texts());
		Assert.Equal("" + (int)UserCareer.Instance.Money, Object.FindObjectOfType<BMMenuBar>().moneyText.text);
		// The kitchen bar fills to the career's equipment progress.
		Assert.Equal(BMUserCareer.GetEquipmentProgress(), Object.FindObjectOfType<BMMainMenuScreen>().kitchenUpgradeProgress.fillAmount);
		// After init, 45 levels have orders loaded.
		Assert.Equal(45, BMUserCareer.levelInfo.Count(l => l.orderList.Count > 0));
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void BreakfastPickedASecondTimeShowsItsMenuBarAndWallet()
	{
		StartBreakfast();
		UnityHost.PressKey(KeyCode.Escape);
		UnityHost.Run(0.5f);
		Assert.Equal("SelectBar", ActiveScene);
		// Entering again goes through br_init, and only one sound manager may exist afterwards.
		Player.Execute("tap LoadGame br_init");
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_main_menu", 10f));
		UnityHost.Run(1f);
		Assert.Equal("" + (int)UserCareer.Instance.Money, Object.FindObjectOfType<BMMenuBar>().moneyText.text);
		Assert.NotNull(AdsManager.Instance);
		Assert.Single(Object.FindObjectsOfType<BMSoundManager>());
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void WhatOneRunSavesTheNextRunLoadsAndTheFirstRunStartsFresh()
	{
		StartBreakfast();
		BMUserCareer.levelInfo[1].available = true;
		BMUserCareer.levelInfo[0].userStars = 2;
		BMUserCareer.music = false;
		UserCareer.Instance.AddMoney(300f);
		BMUserCareer.Save();

		// The career is reset in memory before loading, so the asserted values come from what Save
		// wrote.
		UnityHost.Reset(DataPath);
		BMUserCareer.Reset();
		BMUserCareer.Load();
		Assert.True(BMUserCareer.levelInfo[1].available);
		Assert.Equal(2, BMUserCareer.levelInfo[0].userStars);
		Assert.False(BMUserCareer.music);
		Assert.Equal(300f, UserCareer.Instance.Money);

		// A path with no saved data gives a first run: only level 1 open and no money.
		UnityHost.Reset(DataPath + "-fresh");
		BMUserCareer.Load();
		Assert.False(BMUserCareer.levelInfo[1].available);
		Assert.True(BMUserCareer.levelInfo[0].available);
		Assert.Equal(0f, UserCareer.Instance.Money);
		// A default of 1 would show the first-run key was never written. The test expects it set
		// to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("BR_FirstInit", 1));
	}
}
