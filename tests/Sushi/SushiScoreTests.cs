/*
 * Checks the score screen that ends a level. Score fakes the end of a level: it sets the level,
 * zeroes the money and tip, adds the given amounts and loads the score scene. The tests cover the
 * title and texts, stars kept at their best, unlocks of the next level, dish and equipment, saved
 * money, the congratulations after the last level, and the popups that lead to the equipment and
 * decoration shop tutorials.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.SushiManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SushiScoreTests : SushiTest
{
	// Ends a level with the given takings, as the gameplay hands them to the score screen.
	static BMScoreScreen Score(int level, float money, float tip)
	{
		BMUserCareer.currentLevel = level;
		// No customers remain, as at the end of a level.
		BMGameplayManager.SetCustomers(0);
		// Adding the negative of the current value brings money and tip to zero, so the given
		// amounts become the totals.
		BMGameplayManager.AddMoney(-BMGameplayManager.GetMoney());
		BMGameplayManager.AddTipMoney(-BMGameplayManager.GetTip());
		BMGameplayManager.AddMoney(money);
		BMGameplayManager.AddTipMoney(tip);
		SceneManager.LoadScene(BMScenesList.Score);
		UnityHost.Run(0.5f);
		return Object.FindObjectOfType<BMScoreScreen>();
	}

	[Fact]
	public void TheFirstStarOpensTheNextLevelItsDishAndEquipmentAndTheMoneyIsSaved()
	{
		StartSushi();
		Player.Execute("tap Console");
		Console("801");
		BMLevelInfo level2 = BMUserCareer.levelInfo[1];
		// Money equals level 2's second star goal, of which 10 is tip. The stars earned are those
		// with goals up to that amount. The money text shows the goal minus 10, because tip is
		// shown apart; for a goal of 200 that is 190 and 10.
		BMScoreScreen score = Score(2, level2.starsScore[1], 10);

		Assert.Equal("Level 2 completed", score.titleText.text);
		Assert.Equal("" + (level2.starsScore[1] - 10), score.moneyText.text);
		Assert.Equal("10", score.tipText.text);
		Assert.Equal(level2.starsScore.Count(x => x <= level2.starsScore[1]), level2.userStars);
		// Earning a star opens level 3, unlocks the dish with order ID 4 and adds nori seaweed as
		// new equipment at level 0.
		Assert.True(BMUserCareer.levelInfo[2].available);
		Assert.True(score.newDish.activeSelf);
		Assert.True(BMFoodPrefabs.GetFood().dishes.Single(x => x.GetComponent<BMFoodContainer>().orderID == 4).GetComponent<BMFoodContainer>().isUnlocked);
		Assert.Equal(new[] { BMEquipmentParam.eNoriSeaweed }, BMUserCareer.newUnlockList);
		Assert.Equal(0, BMUserCareer.equipment[BMEquipmentParam.eNoriSeaweed].GetCurrentLevel());

		// After ten seconds the full takings are in the career money and saved as an int
		// preference.
		UnityHost.Run(10f);
		Assert.Equal(level2.starsScore[1], UserCareer.Instance.Money);
		Assert.Equal((int)UserCareer.Instance.Money, PlayerPrefs.GetInt("Money"));
		Assert.Equal("Nori seaweed", score.ingredientName.text);
		Assert.True(score.playButton.activeSelf);

		score.Play();
		UnityHost.Run(0.5f);
		Assert.Equal("sm_level_info", ActiveScene);
		// Play on the score screen goes to the next level's info.
		Assert.Equal(3, BMUserCareer.currentLevel);
	}

	[Fact]
	public void TheBestStarsAreKeptAndNoStarOpensNothing()
	{
		StartSushi();
		int[] goals = BMUserCareer.levelInfo[0].starsScore;
		Score(1, goals[2], goals[2] / 2);
		// Stars are never lowered: after three stars, a one-star run still leaves 3, while
		// userMoney takes the latest takings, goals[0] + 1.
		Assert.Equal(3, BMUserCareer.levelInfo[0].userStars);

		Score(1, goals[0] + 1, 0);
		Assert.Equal(3, BMUserCareer.levelInfo[0].userStars);
		Assert.Equal(goals[0] + 1, BMUserCareer.levelInfo[0].userMoney);

		// Money of 1 earns no star in level 2, so the title reads failed and level 3 stays closed.
		BMScoreScreen failed = Score(2, 1, 0);
		Assert.Equal("Level failed", failed.titleText.text);
		Assert.False(BMUserCareer.levelInfo[2].available);
	}

	[Fact]
	public void AfterTheLastLevelTheCongratulationsShow()
	{
		StartSushi();
		Player.Execute("tap Console");
		Console("104");
		// Level 65 at its top goal gives 3 of 195 stars, since the levels opened by code 104 have
		// none.
		Score(65, BMUserCareer.levelInfo[64].starsScore[2], 0);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "sm_congratulations", 10f));
		UnityHost.Run(0.5f);
		Assert.Contains("3/195", Player.Texts());
	}

	[Fact]
	public void WithEnoughMoneyTheScoreShowsTheRollerPopupOnceAndGoToShopOpensTheShop()
	{
		StartSushi();
		// With 300 after level 1, the info popup suggests the roller, and GoToShop opens the shop
		// and sets the equipment tutorial flag.
		Score(1, 300, 0);
		Assert.True(UnityHost.RunUntil(() => UnityHost.LoadedScenes.Contains("sm_info_popup"), 10f));
		UnityHost.Run(0.5f);
		Assert.Contains("Upgrade the sushi roller to roll faster.", Player.Texts());
		Assert.False(BMUserCareer.tutorialOvenBuy);
		Player.Execute("tap GoToShop");
		Assert.Equal("sm_food_upgrade", ActiveScene);
		Assert.True(BMTutorialEquipment.tutorialEquipment_FryingPanBuy);
	}

	[Fact]
	public void TheShopTutorialLeadsToTheRollerUpgradeAndCongratulates()
	{
		StartSushi();
		Score(1, 300, 0);
		Assert.True(UnityHost.RunUntil(() => UnityHost.LoadedScenes.Contains("sm_info_popup"), 10f));
		UnityHost.Run(0.5f);
		Player.Execute("tap GoToShop");
		BMTutorialEquipment tutorial = Object.FindObjectOfType<BMTutorialEquipment>();
		Assert.True(BMTutorialEquipment.isTutorial);
		Assert.Contains("Select this item", Player.Texts());

		// During the tutorial, selecting rice leaves the roller as the current item.
		SelectEquipment(BMEquipmentParam.eRice);
		Assert.Equal(BMEquipmentParam.eSushiRoller, Object.FindObjectOfType<BMEquipmentScroll>().GetCurrentItem());
		SelectEquipment(BMEquipmentParam.eSushiRoller);
		Assert.True(tutorial.upgradeButton.interactable);
		Assert.True(tutorial.ovenUpgrade.activeSelf);

		// The upgrade leaves 100 of 300, a cost of 200, the roller price shown in the shop tests.
		Object.FindObjectOfType<BMEquipmentScreen>().Upgrade();
		UnityHost.Run(0.5f);
		Assert.Equal(1, BMUserCareer.equipment[BMEquipmentParam.eSushiRoller].GetCurrentLevel());
		Assert.Equal(100f, UserCareer.Instance.Money);
		Assert.True(tutorial.congratulationScreen.activeSelf);
		Assert.Contains("The roller is faster now!", Player.Texts());
		// Hiding the congratulation leads to level info.
		tutorial.HideCongratulation();
		UnityHost.Run(0.5f);
		Assert.Equal("sm_level_info", ActiveScene);
	}

	[Fact]
	public void TheDecorationTutorialOpensTheBonsaiAndCongratulatesItsPurchase()
	{
		StartSushi();
		Player.Execute("tap Console");
		Console("101");
		// With 1000 money, code 203's popup leads to the decoration shop on the bonsai tree;
		// selecting and buying it raises its level to 1.
		Console("203");
		UnityHost.Run(0.5f);
		Player.Execute("tap GoToShop");
		Assert.True(BMTutorialDecoration.tutorialChairBuy);
		BMDecorationScreen shop = Object.FindObjectOfType<BMDecorationScreen>();
		Assert.Equal("Bonsai tree", shop.titleText.text);

		BMDecorationScroll scroll = Object.FindObjectOfType<BMDecorationScroll>();
		scroll.items[BMDecorationParam.eBonsaiTree].SelectIcon(1);
		scroll.Active(BMDecorationParam.eBonsaiTree);
		UnityHost.Run(0.5f);
		shop.Upgrade();
		UnityHost.Run(0.5f);
		Assert.Equal(1, BMUserCareer.decorationUpgrade[BMDecorationParam.eBonsaiTree].GetCurrentLevel());
		Assert.Contains("Customers will wait longer now!", Player.Texts());
	}

	[Fact]
	public void WithMoneyForTheTeaOnlyTheGreenTeaPopupLeadsToItsCard()
	{
		StartSushi();
		// With 160, the popup suggests the green tea instead, and the shop opens on its card.
		Score(1, 160, 0);
		Assert.True(UnityHost.RunUntil(() => UnityHost.LoadedScenes.Contains("sm_info_popup"), 10f));
		UnityHost.Run(0.5f);
		Assert.Contains("Upgrade the green teapot to pour tea faster.", Player.Texts());
		Player.Execute("tap GoToShop");
		BMEquipmentScroll scroll = Object.FindObjectOfType<BMEquipmentScroll>();
		Assert.Equal(BMEquipmentParam.eGreenTea, scroll.items[scroll.GetCurrentItem()].equipmentParamID);
		Object.FindObjectOfType<BMEquipmentScreen>().Upgrade();
		UnityHost.Run(0.5f);
		Assert.Contains("The green tea is faster now!", Player.Texts());
	}
}
