/*
 * Drives the pizza game's equipment and decoration shops through taps and scroll selection, then
 * reads levels, prices and the wallet back from PMUserCareer and UserCareer. Each test starts from
 * StartPizza's fresh career and adds enough money for its purchases. It opens a shop, picks an
 * item by index on the scroll, and steps the host so the screen redraws before its texts and
 * button are read. The third test reaches the shops from the info popup to check the oven, plate
 * and chair tutorials and their congratulation texts.
 */
using Example;
using GalleNo;
using GalleNo.PizzaManager;
using UnityEngine;
using Xunit;

public class PizzaShopTests : PizzaTest
{
	/// <summary>
	/// Both static start indices are zeroed before the tap, so the loaded shop starts at item 0.
	/// The index-based checks in the tests below rely on that.
	/// </summary>
	static void Shop(string button, string scene)
	{
		PMEquipmentScroll.startActiveItem = 0;
		PMDecorationScroll.startActiveItem = 0;
		Player.Tap(button);
		Go(scene);
	}

	[Fact]
	public void TheEquipmentShopSellsTheNextLevelOfAnItemAndRefusesWhenTheMoneyIsShort()
	{
		StartPizza();
		// 400 pays for the ketchup upgrade at 150 and the oven upgrade at 250 exactly, so the
		// wallet ends at 0 and the last item cannot be afforded.
		UserCareer.Instance.AddMoney(400);
		Shop("KitchenButton", PMScenesList.FoodUpgrade);
		PMEquipmentScreen screen = Find<PMEquipmentScreen>();
		PMEquipmentScroll scroll = Find<PMEquipmentScroll>();

		// Index 4 is the ketchup item. Step lets the screen redraw its name, price and gain texts
		// before they are read.
		scroll.Active(4);
		UnityHost.Step();
		Assert.Contains("Ketchup", Player.Texts());
		Assert.Contains("Price", Player.Texts());
		Assert.Equal("150", screen.upgradeButtonText.text);
		Assert.Equal("+1", screen.value1AddText.text);
		Assert.True(screen.upgradeButton.interactable);
		// The purchase deducts the shown price, 400 − 150 = 250, and raises the ketchup level to
		// 1.
		Player.Tap("Upgrade");
		Assert.Equal(1, PMUserCareer.equipment[PMEquipmentParam.eKetchup].GetCurrentLevel());
		Assert.Equal(3f, PMUserCareer.equipment[PMEquipmentParam.eKetchup].GetPrice());
		Assert.Equal(250f, UserCareer.Instance.Money);

		// Index 2 is the oven-count item. Its 250 price spends the rest of the wallet, 250 − 250 =
		// 0, and its level becomes 1.
		scroll.Active(2);
		UnityHost.Step();
		Assert.Contains("Portions", Player.Texts());
		Assert.Equal("250", screen.upgradeButtonText.text);
		Player.Tap("Upgrade");
		Assert.Equal(1, PMUserCareer.equipment[PMEquipmentParam.eOvenNum].GetCurrentLevel());
		Assert.Equal(0f, UserCareer.Instance.Money);

		// With 0 money left, the item at index 0 leaves the Upgrade button non-interactable.
		scroll.Active(0);
		UnityHost.Step();
		Assert.False(screen.upgradeButton.interactable);

		// Loading gameplay directly shows that the bought oven level activates the second oven
		// object.
		UnityEngine.SceneManagement.SceneManager.LoadScene(PMScenesList.Gameplay);
		Go(PMScenesList.Gameplay);
		Assert.True(Player.Find("Oven2").activeSelf);
	}

	[Fact]
	public void TheDecorationShopUpgradesInTurnAndSellsOrUsesVariantsWhichChangeWaitingTimeAndTip()
	{
		StartPizza();
		// 1000 funds the chairs at 200 and oven variant 2 at 450: 1000 − 200 = 800, then 800 − 450
		// = 350.
		UserCareer.Instance.AddMoney(1000);
		Shop("DecorationButton", PMScenesList.Decoration);
		PMDecorationScreen screen = Find<PMDecorationScreen>();
		PMDecorationScroll scroll = Find<PMDecorationScroll>();
		Assert.Contains("Chairs", Player.Texts());
		Assert.Equal("200", screen.upgradeButtonText.text);
		Assert.Equal("+2", screen.waitingTimeValueText.text);

		Player.Tap("Upgrade");
		Assert.Equal(1, PMUserCareer.decorationUpgrade[PMDecorationParam.eChair].GetCurrentLevel());
		Assert.Equal(800f, UserCareer.Instance.Money);
		// After a step, the chairs price moves on to the next level's 450.
		UnityHost.Step();
		Assert.Equal("450", screen.upgradeButtonText.text);
		// Both update calls run before the getters, so the values reflect the new chair level.
		PMUserCareer.UpdateWaitingTime();
		PMUserCareer.UpdateTipAmount();
		Assert.Equal(42f, PMUserCareer.GetWaitingTime());
		Assert.Equal(1f, PMUserCareer.GetTipAmount());

		// items[6] is the oven decoration. SelectIcon picks a variant before Active(6) shows it,
		// so the screen prices that variant.
		PMUpgradeItem oven = scroll.items[6];
		oven.SelectIcon(2);
		scroll.Active(6);
		UnityHost.Step();
		Assert.Contains("Oven", Player.Texts());
		Assert.Equal("450", screen.upgradeButtonText.text);
		Player.Tap("Upgrade");
		Assert.Equal(2, PMUserCareer.decorationUpgrade[PMDecorationParam.eOven].GetCurrentLevel());
		Assert.Equal(350f, UserCareer.Instance.Money);
		PMUserCareer.UpdateWaitingTime();
		PMUserCareer.UpdateTipAmount();
		Assert.Equal(45f, PMUserCareer.GetWaitingTime());
		Assert.Equal(3f, PMUserCareer.GetTipAmount());

		// Variant 3 leaves the button disabled. Variant 0 shows "Use" instead of a price, and
		// tapping it sets the oven level to 0 without charging, while variant 2 stays available.
		oven.SelectIcon(3);
		scroll.Active(6);
		UnityHost.Step();
		Assert.False(screen.upgradeButton.interactable);
		oven.SelectIcon(0);
		scroll.Active(6);
		UnityHost.Step();
		Assert.Equal("Use", screen.upgradeButtonText.text);
		Player.Tap("Upgrade");
		Assert.Equal(0, PMUserCareer.decorationUpgrade[PMDecorationParam.eOven].GetCurrentLevel());
		Assert.Equal(350f, UserCareer.Instance.Money);
		Assert.True(PMUserCareer.decorationUpgrade[PMDecorationParam.eOven].IsAvailable(2));
	}

	/// <summary>
	/// Makes three popup-to-shop trips in order: oven, plate, chairs. Each Init call prepares the
	/// info popup, which is then loaded additively over the current scene and given 0.1 s to appear
	/// before GoToShop is tapped.
	/// </summary>
	[Fact]
	public void TheShopTutorialsLeadToTheOvenAndCongratulateTheOvenPlateAndChairPurchases()
	{
		StartPizza();
		UserCareer.Instance.AddMoney(2000);
		PMUserCareer.currentLevel = 1;
		PMInfoScreen.InitOven();
		UnityEngine.SceneManagement.SceneManager.LoadScene(PMScenesList.InfoPopup, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		UnityHost.Run(0.1f);
		Player.Tap("GoToShop");
		Go(PMScenesList.FoodUpgrade);
		PMEquipmentScreen screen = Find<PMEquipmentScreen>();
		PMTutorialEquipment tutorial = Find<PMTutorialEquipment>();
		// During the oven tutorial, ketchup at index 4 keeps Upgrade disabled. Only after the oven
		// item at index 2 is chosen does the upgrade hint show and the button enable.
		Assert.True(tutorial.ovenSelectCard.activeSelf);
		Assert.Contains("Select the ovens.", Player.Texts());
		Assert.False(screen.upgradeButton.interactable);

		Find<PMEquipmentScroll>().Active(4);
		UnityHost.Step();
		Assert.False(screen.upgradeButton.interactable);
		Find<PMEquipmentScroll>().Active(2);
		UnityHost.Run(0.1f);
		Assert.True(tutorial.ovenUpgrade.activeSelf);
		Assert.True(screen.upgradeButton.interactable);
		Player.Tap("Upgrade");
		UnityHost.Run(0.1f);
		Assert.Contains("Great! Now you can bake two pizzas at once.", Player.Texts());
		// Hiding the congratulation leads on to the level info scene.
		Player.Tap("HideCongratulation");
		Go(PMScenesList.LevelInfo);
		Assert.Equal(PMScenesList.LevelInfo, ActiveScene);

		PMInfoScreen.InitPlate();
		UnityEngine.SceneManagement.SceneManager.LoadScene(PMScenesList.InfoPopup, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		UnityHost.Run(0.1f);
		Player.Tap("GoToShop");
		Go(PMScenesList.FoodUpgrade);
		// The plate trip opens the equipment scroll with the current item already on the plate.
		Assert.Equal(PMEquipmentParam.ePlate1, Find<PMEquipmentScroll>().items[Find<PMEquipmentScroll>().GetCurrentItem()].equipmentParamID);
		Player.Tap("Upgrade");
		UnityHost.Run(0.1f);
		Assert.Contains("Great! Now you have one more plate.", Player.Texts());

		PMInfoScreen.InitDecoration();
		UnityEngine.SceneManagement.SceneManager.LoadScene(PMScenesList.InfoPopup, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		UnityHost.Run(0.1f);
		Player.Tap("GoToShop");
		Go(PMScenesList.Decoration);
		Player.Tap("Upgrade");
		UnityHost.Run(0.1f);
		Assert.Contains("Great! Customers will wait longer and tip more.", Player.Texts());
		Assert.Equal(1, PMUserCareer.decorationUpgrade[PMDecorationParam.eChair].GetCurrentLevel());
	}
}
