/*
 * Drives the breakfast console, where each code is three taps on AddValue. The test checks what
 * the codes 101, 105, 200 and 205 do, and that 999 leaves money at 0 with no errors. It reloads
 * br_console between codes, because 200 leads to the food upgrade shop and 205 to the
 * congratulations screen.
 */
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using Xunit;

public class BreakfastConsoleTests : BreakfastTest
{
	static void Code(int a, int b, int c)
	{
		Player.Execute("tap AddValue " + a);
		Player.Execute("tap AddValue " + b);
		Player.Execute("tap AddValue " + c);
	}

	[Fact]
	public void ConsoleCodesGiveMoneyOpenLevelsPopupsAndTheCongratulations()
	{
		StartBreakfast();
		Player.Execute("tap Console");
		Code(1, 0, 1);
		Assert.Equal(1000f, UserCareer.Instance.Money);
		Code(1, 0, 5);
		Assert.True(BMUserCareer.levelInfo[1].available);
		Assert.False(BMUserCareer.levelInfo[2].available);

		Code(2, 0, 0);
		Assert.Contains("Frying pan", Player.Texts());
		Assert.Contains("Go to shop", Player.Texts());
		Player.Execute("tap GoToShop");
		Assert.Equal("br_food_upgrade", ActiveScene);
		Assert.True(BMTutorialEquipment.tutorialEquipment_FryingPanBuy);
		Assert.Equal(2, BMUserCareer.currentLevel);

		Load("br_console");
		Code(2, 0, 5);
		Assert.Equal("br_congratulations", ActiveScene);
		Assert.Contains("0/135", Player.Texts());
		Assert.Contains("Congratulations!", Player.Texts());
		Player.Execute("tap MainMenu");
		Assert.Equal("br_main_menu", ActiveScene);

		Load("br_console");
		Code(9, 9, 9);
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.Empty(UnityHost.Errors);
	}
}
