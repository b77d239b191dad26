/*
 * Checks that translated texts follow the game picked in the current run. After one game is played
 * and Back returns to the chooser, a second game's text component turns the same key into that
 * game's own title. Label steps one frame so the component can replace its text before it is read.
 */
using Example;
using GalleNo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextsTests : EngineTest
{
	static Text Label(UIText label)
	{
		UnityHost.Step();
		return label.GetComponent<Text>();
	}

	[Fact]
	public void TheSecondGamePickedInOneRunShowsItsOwnTexts()
	{
		StartProgram();
		Player.Tap("LoadGame", "sm_init");
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "sm_main_menu", 10f));
		GalleNo.SushiManager.BMUIText sushiLabel = new GameObject("title").AddComponent<GalleNo.SushiManager.BMUIText>();
		sushiLabel.GetComponent<Text>().text = "GAME_TITLE";
		Assert.Equal("Sushi Manager", Label(sushiLabel).text);

		UIScreen.Back();
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "SelectBar", 2f));
		Player.Tap("LoadGame", "br_init");
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_main_menu", 10f));
		GalleNo.BreakfastManager.BMUIText breakfastLabel = new GameObject("title").AddComponent<GalleNo.BreakfastManager.BMUIText>();
		breakfastLabel.GetComponent<Text>().text = "GAME_TITLE";
		Assert.Equal("Breakfast Bar", Label(breakfastLabel).text);
	}
}
