/*
 * Plays the Burger tutorials step by step and checks the text shown after each action, the pause
 * flag, and the stored tutorial flags. Gameplay tutorials are driven with the shared drags and
 * waits. Each step is performed only after the text asking for it appears. The shop tutorials are
 * reached by preparing an info popup, loading it over the current scene, and following its Go to
 * shop into a guided purchase.
 */
using System.Linq;
using Example;
using GalleNo;
using GalleNo.BurgerManager;
using UnityEngine;
using Xunit;

public class BurgerTutorialTests : BurgerPlayTest
{
	static bool Shows(string text)
	{
		// Trimming lets a shown text match regardless of the whitespace around it.
		return Player.Texts().Any(shown => shown.Trim() == text);
	}

	[Fact]
	public void TheFirstLevelTeachesEachStepAsThePlayerDoesIt()
	{
		StartFromChooser();
		PlayLevel(1);
		Assert.True(Shows("Welcome to your burger bar!"));
		Wait(1.5f);
		Assert.True(BMGameplayManager.pause);

		Player.Tap("TapToContinue");
		Wait();
		Assert.True(Shows("Put a roll on the plate."));
		BMCustomer first = NextCustomer();
		// Beef dragged before the roll leaves the roll step on screen, so the steps advance only
		// in order.
		Drag("Beef", "BurgerPlate1");
		Assert.True(Shows("Put a roll on the plate."));
		Drag("Roll", "BurgerPlate1");
		Assert.True(Shows("Put the beef in the frying pan."));
		Drag("Beef", "FryingPan1");
		Assert.True(Shows("Wait until the beef is fried."));
		Assert.True(UnityHost.RunUntil(() => Shows("Put the fried beef on the roll."), 10f));
		Drag("FryingPan1", "BurgerPlate1");
		Assert.True(Shows("Give the burger to the customer."));
		Drag("BurgerPlate1", first.transform.position);
		Assert.True(Shows("Tap the money to collect it."));
		Wait();
		TapAt(CashOf(first).transform.position);
		Assert.True(Shows("Give the juice to the customer."));
		BMCustomer second = NextCustomer();
		Assert.True(UnityHost.RunUntil(() => Held("Juice") != null && Held("Juice").GetComponent<BMFoodContainer>().state == 1, 5f));
		Drag("Juice", second.transform.position);
		Assert.True(Shows("Well done! Now serve the other customers."));
		Assert.True(BMGameplayManager.pause);

		Player.Tap("TapToContinue");
		Wait();
		Assert.False(BMTutorial.isTutorial);
		Assert.False(BMGameplayManager.pause);
		Assert.Equal(0, PlayerPrefs.GetInt("BM_TutorialAvailable_1"));
		// The closing message pauses again until TapToContinue. With two customers served during
		// the tutorial, 2 remain.
		Assert.Equal(2, BMGameplayManager.GetRemainderCustomers());
	}

	[Fact]
	public void TheWelcomeCanBeSkippedAndTheLevelPlaysOn()
	{
		StartFromChooser();
		PlayLevel(1);
		// Skipping clears the welcome flag both in memory and in PlayerPrefs, and the level's
		// clock keeps running.
		Player.Tap("TapToSkip");
		Wait();
		Assert.False(BMTutorial.isTutorial);
		Assert.False(BMTutorial.available[BMTutorial.tutorialWelcome]);
		Assert.Equal(0, PlayerPrefs.GetInt("BM_TutorialAvailable_1"));
		Assert.NotNull(NextCustomer());
		Assert.True(BMGameplayManager.GetLevelTime() > 0f);
	}

	[Fact]
	public void TheSecondLevelTeachesTheDeepFryer()
	{
		StartFromChooser();
		BMUserCareer.levelInfo[1].available = true;
		// Level 2 is opened first and then equipment unlocks are checked, so the deep fryer is
		// active when the level loads.
		BMUserCareer.CheckUnlockEquipment();
		PlayLevel(2);
		Assert.True(Shows("This is the deep fryer."));
		Assert.True(Player.Find("DeepFryer").activeInHierarchy);

		Player.Tap("TapToContinue");
		Wait();
		Assert.True(Shows("Put the fries in the deep fryer."));
		BMCustomer customer = NextCustomer();
		Drag("RawFries", "DeepFryer");
		Assert.True(Shows("Wait for the fries."));
		Assert.True(UnityHost.RunUntil(() => Shows("Give the fries to the customer."), 10f));
		// Within 10 seconds the fries are ready, and the ready place holds a container whose first
		// ingredient is fries.
		Assert.Equal(BMIngredient.Fries, Held("ReadyFries").GetComponent<BMFoodContainer>().ingredients[0]);
		Drag("ReadyFries", customer.transform.position);
		Assert.True(Shows("Great! You can use the deep fryer now."));
		Player.Tap("TapToContinue");
		Wait();
		Assert.False(BMTutorial.isTutorial);
		Assert.False(BMTutorial.available[BMTutorial.tutorial_UsingDeepFryier_Intro]);
		Assert.True(UnityHost.RunUntil(() => CashOf(customer).GetContainer() != null, 5f));
		// The customer's money place fills within 5 seconds with at least 15.
		Assert.True(CashOf(customer).GetMoney() >= 15f);
	}

	[Fact]
	public void TheShopTutorialsGuideTheirPurchases()
	{
		StartFromChooser();
		UserCareer.Instance.AddMoney(1000f);
		// InitOven prepares the popup before its additive load. In the shop, the oven tutorial
		// card shows and the back button is hidden.
		BMInfoScreen.InitOven();
		OpenPopup(BMScenesList.InfoPopup);
		Find<BMInfoScreen>().GoToShop();
		Wait();
		BMEquipmentScreen shop = Find<BMEquipmentScreen>();
		BMTutorialEquipment tutorial = Find<BMTutorialEquipment>();
		Assert.True(tutorial.ovenSelectCard.activeSelf);
		Assert.False(BackButtonShown());
		// While this tutorial runs, item 3 cannot be bought, but item 0, the frying pans, can.
		shop.equipmentScroll.Active(3);
		Wait();
		Assert.False(shop.upgradeButton.interactable);
		shop.equipmentScroll.Active(0);
		Wait();
		Assert.True(tutorial.ovenUpgrade.activeSelf);
		Assert.True(shop.upgradeButton.interactable);
		shop.Upgrade();
		Wait();
		Assert.True(tutorial.congratulationScreen.activeSelf);
		Assert.Equal("Now you have a second frying pan!", tutorial.congratulationBuyText.text);
		// Hiding the congratulation returns to LevelInfo.
		tutorial.HideCongratulation();
		Wait();
		Assert.Equal(BMScenesList.LevelInfo, ActiveScene);

		// Plate, beef and decoration follow the same pattern: prepare the popup, go to the shop,
		// buy, then read the congratulation text.
		BMInfoScreen.InitPlate();
		OpenPopup(BMScenesList.InfoPopup);
		Find<BMInfoScreen>().GoToShop();
		Wait();
		shop = Find<BMEquipmentScreen>();
		Assert.Equal("Burger plates", shop.titleText.text);
		shop.Upgrade();
		Wait();
		Assert.Equal("Now you have another plate!", Find<BMTutorialEquipment>().congratulationBuyText.text);
		Find<BMTutorialEquipment>().HideCongratulation();
		Wait();

		BMInfoScreen.InitBeefBuy();
		OpenPopup(BMScenesList.InfoPopup);
		Find<BMInfoScreen>().GoToShop();
		Wait();
		shop = Find<BMEquipmentScreen>();
		Assert.Equal("Beef", shop.titleText.text);
		shop.Upgrade();
		Wait();
		Assert.Equal("Your beef is better now!", Find<BMTutorialEquipment>().congratulationBuyText.text);
		Find<BMTutorialEquipment>().HideCongratulation();
		Wait();

		BMInfoScreen.InitDecoration();
		OpenPopup(BMScenesList.InfoPopup);
		Find<BMInfoScreen>().GoToShop();
		Wait();
		BMDecorationScreen decoration = Find<BMDecorationScreen>();
		Assert.Equal("Chairs", decoration.titleText.text);
		decoration.Upgrade();
		Wait();
		Assert.Equal("Your restaurant looks better now!", Find<BMTutorialDecoration>().congratulationBuyText.text);
	}

	static void OpenPopup(string scene)
	{
		// The load is additive, so the popup opens over the current scene rather than replacing
		// it.
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		Wait();
	}

	static bool BackButtonShown()
	{
		// An enabled exit button on the menu bar counts as the back button being shown.
		return Find<BMMenuBar>().exitButton.enabled;
	}
}
