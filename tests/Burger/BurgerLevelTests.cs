/*
 * Plays burger levels through the BurgerPlayTest helpers and checks customer service, cash and
 * tips, the cost of burnt or trashed food, device cook and burn timers, the level time limit, and
 * the pause menu. Each test skips the tutorials first. Some tests change career data, such as
 * level time, unlocks or money, before starting a level, so that timings and totals are known.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.BurgerManager;
using UnityEngine;
using Xunit;

public class BurgerLevelTests : BurgerPlayTest
{
	[Fact]
	public void PlayingTheFirstLevelServesEachCustomerCollectsTheCashAndEndsOnTheScore()
	{
		// Reaches level 1 through the main menu, the level list and the level info screen instead
		// of a direct load.
		StartFromChooser();
		SkipTutorials();
		Find<BMMainMenuScreen>().PlayButton();
		Wait();
		Find<BMSelectLevelScreen>().items[0].button.onClick.Invoke();
		Wait();
		Find<BMLevelInfoScreen>().Play();
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));
		Wait();
		BMHudScreen hud = Find<BMHudScreen>();
		// Level 1 has four customers.
		Assert.Equal("4", hud.customerText.text);

		// Each customer is served and their cash is collected once it appears.
		for (int i = 0; i < 4; i++)
		{
			BMCustomer customer = NextCustomer();
			BMPlaceStore cash = CashOf(customer);
			Serve(customer);
			Assert.True(UnityHost.RunUntil(() => cash.GetContainer() != null, 5f));
			TapAt(cash.transform.position);
		}
		Wait();
		Assert.Equal("0", hud.customerText.text);
		float money = BMGameplayManager.GetMoney();
		Assert.True(money >= 110f);
		Assert.Equal("" + (int)money, hud.moneyText.text);

		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Score, 10f));
		Wait();
		BMScoreScreen score = Find<BMScoreScreen>();
		// The score screen shows the money without the tip, and the tip on its own line.
		Assert.Equal("" + (int)(money - BMGameplayManager.GetTip()), score.moneyText.text);
		Assert.Equal("" + (int)BMGameplayManager.GetTip(), score.tipText.text);
	}

	[Fact]
	public void AQuickServiceAddsATipAndALateOneDoesNot()
	{
		StartFromChooser();
		SkipTutorials();
		PlayLevel(1);

		BMCustomer first = NextCustomer();
		BMPlaceStore firstCash = CashOf(first);
		Serve(first);
		Assert.True(UnityHost.RunUntil(() => firstCash.GetContainer() != null, 5f));
		float tip = BMGameplayManager.GetTip();
		Assert.True(tip > 0f);
		// A quick service pays 30 plus a tip that is above 0.
		Assert.Equal(30f + tip, firstCash.GetMoney());
		TapAt(firstCash.transform.position);
		Assert.Equal(30f + tip, BMGameplayManager.GetMoney());

		BMCustomer second = NextCustomer();
		BMPlaceStore secondCash = CashOf(second);
		Wait(31f);
		Serve(second);
		Assert.True(UnityHost.RunUntil(() => secondCash.GetContainer() != null, 5f));
		// After 31 s of waiting, the second customer pays 10 and the total tip stays the same.
		Assert.Equal(10f, secondCash.GetMoney());
		Assert.Equal(tip, BMGameplayManager.GetTip());
	}

	[Fact]
	public void BurntAndTrashedFoodCostTheirPrice()
	{
		StartFromChooser();
		SkipTutorials();
		PlayLevel(1);
		BMGameplayManager.AddMoney(50f);

		Drag("Beef", "FryingPan1");
		Assert.True(UnityHost.RunUntil(() => BMGameplayManager.GetMoney() < 50f, 20f));
		// Beef left in the pan burns within 20 s and costs 20, leaving 30. State 2 marks the burnt
		// food.
		Assert.Equal(30f, BMGameplayManager.GetMoney());
		Assert.Equal(2, Held("FryingPan1").GetComponent<BMFoodContainer>().state);

		Drag("FryingPan1", "Trash");
		Assert.Null(Held("FryingPan1"));
		// Trashing the burnt beef costs nothing more, while trashing a roll costs 10.
		Assert.Equal(30f, BMGameplayManager.GetMoney());
		Drag("Roll", "Trash");
		Assert.Equal(20f, BMGameplayManager.GetMoney());

		// Beef is rejected on an empty plate and is not added on top of a roll.
		Drag("Beef", "BurgerPlate1");
		Assert.Null(Held("BurgerPlate1"));
		Drag("Roll", "BurgerPlate1");
		Drag("Beef", "BurgerPlate1");
		Assert.Equal(BMIngredient.Roll, Held("BurgerPlate1").GetComponent<BMFoodContainer>().ingredients.Single());
	}

	[Fact]
	public void TheDevicesCookAndThenBurnOnTheirTimers()
	{
		StartFromChooser();
		SkipTutorials();
		// Makes every level available and unlocks equipment so that level 20 has all the devices.
		foreach (BMLevelInfo info in BMUserCareer.levelInfo)
		{
			info.available = true;
		}
		BMUserCareer.CheckUnlockEquipment();
		BMUserCareer.equipment[BMEquipmentParam.eFryingPanNum].Unlock(3);
		BMUserCareer.equipment[BMEquipmentParam.eCake2].Unlock(0);
		PlayLevel(20);
		BMGameplayManager.AddMoney(100f);

		Drag("Beef", "FryingPan1");
		Drag("RawFries", "ReadyFries");
		Drag("RawFries", "DeepFryer");
		Assert.True(UnityHost.RunUntil(() => Held("Cola").GetComponent<BMFoodContainer>().state == 1, 3f));
		Assert.Equal(4, Held("Cola").GetComponent<BMFoodContainer>().orderID);
		Drag("Crust", "Oven");

		// After 5.5 s, each device holds cooked food and no money has been lost.
		Wait(5.5f);
		Assert.Equal(10, Held("IceCreamVanilla").GetComponent<BMFoodContainer>().orderID);
		Assert.Equal(13, Held("IceCreamChocolate").GetComponent<BMFoodContainer>().orderID);
		Assert.Equal(3, Held("DeepFryer").GetComponent<BMFoodContainer>().orderID);
		Assert.Null(Held("FryingPan1"));
		Assert.Equal(0, Held("Oven").GetComponent<BMFoodContainer>().state);
		Assert.Equal(1, Held("Heater1").GetComponent<BMFoodContainer>().state);
		Assert.Equal(100f, BMGameplayManager.GetMoney());

		Wait(10f);
		// In the next 10 s, the melting ice cream and the burnt food cost 45 in total.
		Assert.Equal(55f, BMGameplayManager.GetMoney());
		Assert.Equal(1, Held("Heater1").GetComponent<BMFoodContainer>().state);
		Assert.Equal("MeltedVanilla", Held("IceCreamVanilla").GetComponent<BMFoodContainer>().name);
		Assert.Equal("MeltedChocolate", Held("IceCreamChocolate").GetComponent<BMFoodContainer>().name);
		Assert.Equal(BMIngredient.BurntDeepFryierFries, Held("DeepFryer").GetComponent<BMFoodContainer>().ingredients[0]);
		Assert.Equal(1, Held("Oven").GetComponent<BMFoodContainer>().state);

		Wait(3f);
		// The oven crust burns 3 s later and costs another 5.
		Assert.Equal(50f, BMGameplayManager.GetMoney());
		Assert.Equal("BurntSquareCrust", Held("Oven").GetComponent<BMFoodContainer>().name);
	}

	[Fact]
	public void TheLevelEndsWhenItsTimeIsUp()
	{
		StartFromChooser();
		SkipTutorials();
		// Sets level 1's time to 20 s so that the end falls between the two waits below.
		BMUserCareer.levelInfo[0].time = 20f;
		PlayLevel(1);

		Wait(19f);
		Assert.False(BMGameplayManager.endLevel);
		Wait(2f);
		Assert.True(BMGameplayManager.endLevel);
		// Once the time is up, no customer is left waiting and the score screen reports the level
		// as failed.
		Assert.Null(WaitingCustomer());
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Score, 10f));
		Wait();
		Assert.Equal("Level failed", Find<BMScoreScreen>().titleText.text);
	}

	[Fact]
	public void PauseStopsTheLevelResumesAndRestartsOrGoesHomeThroughYesNo()
	{
		StartFromChooser();
		SkipTutorials();
		PlayLevel(1);
		BMHudScreen hud = Find<BMHudScreen>();
		BMPauseScreen pause = (BMPauseScreen)hud.pauseScreen;

		UnityHost.PressKey(KeyCode.Escape);
		Wait();
		Assert.True(BMGameplayManager.pause);
		Assert.True(pause.gameObject.activeSelf);
		Assert.Equal("Level 1", pause.titleText.text);
		float time = BMGameplayManager.GetLevelTime();
		Wait(2f);
		// Level time does not move while the game is paused.
		Assert.Equal(time, BMGameplayManager.GetLevelTime());

		pause.Resume();
		Wait();
		Assert.False(BMGameplayManager.pause);
		Assert.False(pause.gameObject.activeSelf);
		Assert.True(BMGameplayManager.GetLevelTime() > time);

		// Pausing the application also pauses the game.
		UnityHost.ApplicationPause(true);
		Wait();
		Assert.True(BMGameplayManager.pause);
		pause.Restart();
		Wait();
		Find<BMYesNoScreen>().NoButton();
		Wait();
		Assert.Equal(BMScenesList.Gameplay, ActiveScene);
		// Saying no to the restart prompt leaves the game paused.
		Assert.True(BMGameplayManager.pause);
		// Resets the customer manager while paused, before the restart is confirmed.
		Find<BMCustomerManager>().Reset();
		pause.Restart();
		Wait();
		Find<BMYesNoScreen>().YesButton();
		Wait();
		Assert.False(BMGameplayManager.pause);
		Assert.True(UnityHost.RunUntil(() => ActiveScene == BMScenesList.Gameplay, 5f));

		Wait();
		Find<BMHudScreen>().Pause();
		Wait();
		((BMPauseScreen)Find<BMHudScreen>().pauseScreen).Home();
		Wait();
		// Going home asks for confirmation before returning to the main menu.
		Assert.Equal("Do you want to quit this level?", Find<BMYesNoScreen>().windowText.text);
		Find<BMYesNoScreen>().YesButton();
		Wait();
		Assert.Equal(BMScenesList.MainMenu, ActiveScene);
		Assert.False(BMGameplayManager.pause);
	}
}
