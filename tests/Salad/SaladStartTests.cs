/*
 * Checks the salad game's start and what it keeps between runs. The first test seeds PlayerPrefs
 * before StartSalad, then checks the scenes loaded, the main menu texts and what the managers read
 * from the seeds. The second changes progress in every manager and quits through the exit
 * question. It then calls Restart, which starts the engine again on the same data path, so every
 * change must come back from saved data.
 */
using Example;
using GalleNo;
using GalleNo.SaladManager;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SaladStartTests : SaladTest
{
	[Fact]
	public void PickingSaladLoadsItsDataAndShowsTheMainMenuWithTextsWalletAndProgress()
	{
		PlayerPrefs.SetInt("Money", 250);
		// A bowls level of 3, marked as discovered, gives the kitchen progress bar something to
		// show.
		PlayerPrefs.SetInt("SL_ConstructionSite_CREATOR_VegetableSalads_UpgradeLevel", 3);
		PlayerPrefs.SetInt("SL_ConstructionSite_CREATOR_VegetableSalads_WasDiscovered", 1);

		StartSalad();

		// Scenes load in this order: the game picker, the salad init scene, the main menu and the
		// menu bar over it.
		Assert.Equal(new[] { "SelectBar", "sl_init", "sl_main_menu", "sl_menu_bar" }, UnityHost.LoadedScenes.ToArray());
		Assert.Contains("Play", Player.Texts());
		Assert.Contains("Kitchen upgrades", Player.Texts());
		Assert.Contains("Interior upgrades", Player.Texts());
		Assert.Contains("250", Player.Texts());
		Assert.True(Find<BMMainMenuScreen>().kitchenUpgradeProgress.fillAmount > 0f);
		Assert.Equal(LevelManager.LevelCount, LevelManager.Instance.GetLevelCount());
		Assert.True(EquipmentUpgradeManager.Instance.IsAvailable(EquipmentItem.VBI_Lettuce));
		// Lettuce is available from the start while kiwi isn't.
		Assert.False(EquipmentUpgradeManager.Instance.IsAvailable(EquipmentItem.FI_Kiwi));
	}

	[Fact]
	public void WhatOneRunSavesTheNextRunLoads()
	{
		StartSalad();
		Player.Tap("Console");
		UnityHost.Run(0.5f);
		// Six console digits tapped one by one; the next run must show their effects: 1000 coins,
		// level 11 unlocked and kiwi available.
		foreach (int digit in new[] { 1, 0, 1, 8, 1, 2 })
		{
			Player.Tap("AddValue", digit.ToString());
		}
		UnityHost.Run(0.5f);
		EquipmentUpgradeManager.Instance.GetDescriptor(EquipmentItem.VI_Tomato).EQ_UpgradeToNextLevel();
		DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.Chair).UnlockLevel(DecorationUpgradeLevel.Level2);
		LevelManager.Instance.GetLevelDescriptor(0).PlayerBestScore = 40;
		TutorialsList.DumpToTrash.WasExecuted = true;
		UserCareer.Instance.IsMusicEnabled = false;
		// Cleared as Restart in the base class does, before the main menu is loaded directly.
		UIScreen.ParentScene = null;
		UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.MainMenu);
		UnityHost.Run(0.5f);
		UIScreen.Back();
		UnityHost.Run(0.5f);
		// The run ends through Yes on the exit question, the same path that saved money to
		// PlayerPrefs in the exit test.
		Player.Tap("YesButton");
		UnityHost.Run(0.5f);
		Assert.True(UnityHost.QuitRequested);

		Restart();

		Assert.Contains("1000", Player.Texts());
		Assert.Equal(11, LevelManager.Instance.MaxUnlockedLevel);
		Assert.True(EquipmentUpgradeManager.Instance.IsAvailable(EquipmentItem.FI_Kiwi));
		Assert.Equal(2, EquipmentUpgradeManager.Instance.GetDescriptor(EquipmentItem.VI_Tomato).EQ_UpgradeLevel);
		Assert.Equal(DecorationUpgradeLevel.Level2, DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.Chair).Level);
		Assert.Equal(40, LevelManager.Instance.GetLevelDescriptor(0).PlayerBestScore);
		Assert.True(TutorialsList.DumpToTrash.WasExecuted);
		Assert.False(UserCareer.Instance.IsMusicEnabled);
		float volume;
		Find<BMSoundManager>().mixer.GetFloat("musicVolume", out volume);
		// Music stays off after the restart, and the mixer is set to the muted level at start, not
		// only the flag.
		Assert.Equal(-80f, volume);
	}
}
