/*
 * Checks the Burger score screen and both shops by setting a level's result and the wallet
 * directly, then reading the career, PlayerPrefs and the screens. Results are fed in through the
 * score helper, which sets the level and amounts before the Score scene opens. The shop tests
 * start from a known wallet and buy in turn. Each buy is followed by a check of the remaining
 * money, the next price, and the kitchen a later level loads with.
 */
using Example;
using GalleNo;
using GalleNo.BurgerManager;
using UnityEngine;
using Xunit;

public class BurgerScoreAndShopTests : BurgerPlayTest
{
	// The score screen of a level that earned the given money and tip.
	static BMScoreScreen Score(int level, float money, float tip = 0f)
	{
		BMUserCareer.currentLevel = level;
		// In each pair the -1e9 add comes first, ahead of the amount the test wants the level to
		// have earned.
		BMGameplayManager.AddMoney(-1e9f);
		BMGameplayManager.AddMoney(money);
		BMGameplayManager.AddTipMoney(-1e9f);
		BMGameplayManager.AddTipMoney(tip);
		Open(BMScenesList.Score);
		return Find<BMScoreScreen>();
	}

	[Fact]
	public void StarsComeFromTheMoneyTheFirstOpensTheNextLevelAndNewEquipmentAndTheWalletIsPaidAndSaved()
	{
		StartFromChooser();
		BMLevelInfo level = BMUserCareer.levelInfo[0];
		// Money equals the second star's goal, and 3 of it is tip. The asserts expect two stars, a
		// stored best of starsScore[1] − 3 for the level, and the full starsScore[1] in the
		// wallet.
		BMScoreScreen score = Score(1, level.starsScore[1], 3f);

		Assert.Equal("Level 1 completed!", score.titleText.text);
		Assert.True(BMUserCareer.levelInfo[1].available);
		Assert.Contains(BMEquipmentParam.eFries, BMUserCareer.newUnlockList);
		Assert.Contains(BMEquipmentParam.eDeepFryerNum, BMUserCareer.newUnlockList);
		Assert.Equal(0, BMUserCareer.equipment[BMEquipmentParam.eFries].GetCurrentLevel());
		Assert.Equal(2, level.userStars);
		Assert.Equal(level.starsScore[1] - 3, level.userMoney);
		Assert.Equal(1, PlayerPrefs.GetInt("BM_AvailableLevel_2"));

		Wait(7f);
		Assert.True(score.stars[0].activeSelf && score.stars[1].activeSelf);
		Assert.False(score.stars[2].activeSelf);
		Assert.True(score.newIngredient.activeSelf);
		Assert.Equal(level.starsScore[1], (int)UserCareer.Instance.Money);
		Assert.Equal(level.starsScore[1], PlayerPrefs.GetInt("Money"));
		Assert.True(score.playButton.activeSelf);

		score.Play();
		Wait();
		Assert.Equal(BMScenesList.LevelInfo, ActiveScene);
		Assert.Equal(2, BMUserCareer.currentLevel);

		// A failed run below the first goal keeps the two stars but still pays the wallet, which
		// becomes starsScore[1] + starsScore[0] − 5.
		score = Score(1, level.starsScore[0] - 5);
		Assert.Equal("Level failed", score.titleText.text);
		Assert.Equal(2, level.userStars);
		score.Home();
		Assert.Equal(level.starsScore[1] + level.starsScore[0] - 5, (int)UserCareer.Instance.Money);

		// starsScore[1] − 2 beats the stored starsScore[1] − 3, so the level's best money rises
		// while its stars stay at 2.
		Score(1, level.starsScore[1] - 2);
		Assert.Equal(level.starsScore[1] - 2, level.userMoney);
		Assert.Equal(2, level.userStars);
	}

	[Fact]
	public void AStarWithMoneyForTheNextFryingPanShowsItsShopHintAndTheLastLevelCongratulates()
	{
		StartFromChooser();
		// With 500 added to the wallet, the one-star result is followed by the frying pan hint
		// popup.
		UserCareer.Instance.AddMoney(500f);
		Score(1, BMUserCareer.levelInfo[0].starsScore[0]);
		Wait(6f);
		Assert.Contains(BMScenesList.InfoPopup, UnityHost.LoadedScenes);
		BMInfoScreen popup = Find<BMInfoScreen>();
		Assert.Equal("Frying pan", popup.name.text);
		Assert.False(BMUserCareer.tutorialOvenBuy);

		// Level 45 is index 44. Its one star plus level 1's one star make 2 of the 45 × 3 = 135
		// possible.
		BMUserCareer.levelInfo[44].available = true;
		Score(45, BMUserCareer.levelInfo[44].starsScore[0]);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Congratulations, 10f));
		Wait();
		Assert.Equal("2/135", Find<BMCongratulationsScreen>().stars.text);
	}

	[Fact]
	public void BuyingEquipmentTakesItsPriceAndChangesThePricesAndDevicesInPlay()
	{
		StartFromChooser();
		SkipTutorials();
		BMUserCareer.levelInfo[1].available = true;
		UserCareer.Instance.AddMoney(500f);
		Find<BMMainMenuScreen>().KitchenButton();
		Wait();
		BMEquipmentScreen shop = Find<BMEquipmentScreen>();
		Assert.Equal("Frying pans", shop.titleText.text);
		// From 500, the 200 upgrade leaves 300, which is below the next price of 400, so the
		// button turns off.
		Assert.Equal("200", shop.upgradeButtonText.text);
		Assert.True(shop.upgradeButton.interactable);

		shop.Upgrade();
		Wait();
		Assert.Equal(300f, UserCareer.Instance.Money);
		Assert.Equal(1, BMUserCareer.equipment[BMEquipmentParam.eFryingPanNum].GetCurrentLevel());
		Assert.Equal("400", shop.upgradeButtonText.text);
		Assert.False(shop.upgradeButton.interactable);

		UserCareer.Instance.AddMoney(500f);
		// Item 15 is Beef and item 2 is Deep fryers. With 300 + 500 = 800 in the wallet, the two
		// buys leave 800 − 120 − 250 = 430.
		shop.equipmentScroll.Active(15);
		Wait();
		Assert.Equal("Beef", shop.titleText.text);
		Assert.Equal("+5", shop.value1AddText.text);
		shop.Upgrade();
		shop.equipmentScroll.Active(2);
		Wait();
		Assert.Equal("Deep fryers", shop.titleText.text);
		shop.Upgrade();
		Wait();
		Assert.Equal(800f - 120f - 250f, UserCareer.Instance.Money);

		// Level 2 shows what was bought: a second frying pan, dish 1 priced at 35, and a deep
		// fryer whose speed is 1 over the level-2 prepare time.
		PlayLevel(2);
		Assert.True(Player.Find("FryingPan2").activeSelf);
		Assert.Equal(35f, Find<BMMenuCard>().GetDish(1).GetComponent<BMFoodContainer>().price);
		Assert.Equal(1f / BMUserCareer.deepFryerPrepareTime2, Player.Find("DeepFryer").GetComponent<BMDeepFryer>().prepareSpeed);
	}

	[Fact]
	public void AShortWalletCannotPressTheUpgradeButton()
	{
		StartFromChooser();
		// 100 pays for exactly one roll upgrade. With the wallet then at 0, the second tap on
		// Upgrade is expected to fail.
		UserCareer.Instance.AddMoney(100f);
		Player.Tap("KitchenButton");
		Wait();
		Player.Tap("EquipmentRoll");
		Wait();
		Assert.True(Player.Tap("Upgrade"));
		Wait();

		Assert.False(Player.Tap("Upgrade"));
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.Equal(1, BMUserCareer.equipment[BMEquipmentParam.eRoll].GetCurrentLevel());
	}

	[Fact]
	public void DecorationUpgradesAndVariantsChangeTheWaitingTimeAndTheTip()
	{
		StartFromChooser();
		SkipTutorials();
		UserCareer.Instance.AddMoney(700f);
		Find<BMMainMenuScreen>().DecorationButton();
		Wait();
		BMDecorationScreen shop = Find<BMDecorationScreen>();
		Assert.Equal("Chairs", shop.titleText.text);
		Assert.Equal("150", shop.upgradeButtonText.text);
		Assert.Equal("+2", shop.waitingTimeValueText.text);

		shop.Upgrade();
		Wait();
		Assert.Equal(550f, UserCareer.Instance.Money);
		Assert.Equal(1, BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel());

		// The chair takes 700 − 150 = 550. Wall variant 2 costs 300, leaving 250, and variant 1
		// then takes 150, leaving 100. Reselecting the owned variant 2 shows Use and costs
		// nothing.
		BMUpgradeItem wall = shop.decorationScroll.items[1];
		wall.SelectIcon(2);
		shop.decorationScroll.Active(1);
		Wait();
		Assert.Equal("300", shop.upgradeButtonText.text);
		shop.Upgrade();
		Wait();
		wall.SelectIcon(1);
		shop.decorationScroll.Active(1);
		Wait();
		shop.Upgrade();
		Wait();
		Assert.Equal(100f, UserCareer.Instance.Money);
		wall.SelectIcon(2);
		shop.decorationScroll.Active(1);
		Wait();
		Assert.Equal("Use", shop.upgradeButtonText.text);
		shop.Upgrade();
		Wait();
		Assert.Equal(100f, UserCareer.Instance.Money);
		Assert.Equal(2, BMUserCareer.decorationUpgrade[BMDecorationParam.eWall].GetCurrentLevel());

		PlayLevel(1);
		// The waiting time is the base 40 plus 2 from the chair and 5 from the wall, giving 47
		// seconds, and the tip is 1 plus 3. After 45 seconds, inside those 47, the customer is
		// still waiting.
		Assert.Equal(40f + 2f + 5f, BMUserCareer.GetWaitingTime());
		Assert.Equal(1f + 3f, BMUserCareer.GetTipAmount());
		BMCustomer customer = NextCustomer();
		Wait(45f);
		Assert.True(customer.GetComponent<BoxCollider2D>().enabled);
	}
}
