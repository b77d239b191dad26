/*
 * Buy from the food and decoration shops and check prices, the wallet and the effect on gameplay
 * values. The shops act on the item selected in their scroll. The tests pick an item with Active
 * and run the host half a second so the info panel updates before Upgrade is tapped. Codes entered
 * on the console screen with AddValue taps come before the guided purchase and kitchen tests. The
 * last test loads gameplay to see the bought equipment take effect.
 */
using Example;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using Xunit;

public class BreakfastShopTests : BreakfastTest
{
	[Fact]
	public void TheFoodShopSellsTheNextLevelOfAnItemAndCookiesAndRefusesWithoutMoney()
	{
		StartBreakfast();
		UserCareer.Instance.AddMoney(200f);
		Load("br_food_upgrade");
		BMEquipmentScreen shop = Object.FindObjectOfType<BMEquipmentScreen>();
		Assert.Contains("Juice", Player.Texts());
		Assert.Equal("Price", shop.value1Text.text);
		// The first item shown is the juice at 150, which the 200 in the wallet covers.
		Assert.Equal("150", shop.upgradeButtonText.text);
		Assert.True(shop.upgradeButton.interactable);

		Player.Execute("tap Upgrade");
		Assert.Equal(1, BMUserCareer.equipment[(int)BMEquipmentParam.EquipmentId.DrinkJuice].GetCurrentLevel());
		Assert.Equal(5f, BMIngredients.GetCurrentPrice(BMIngredient.JuiceGlass));
		Assert.Equal(50f, UserCareer.Instance.Money);
		// 200 - 150 leaves 50, which is below the next level's 400, so the button turns off.
		Assert.Equal("400", shop.upgradeButtonText.text);
		Assert.False(shop.upgradeButton.interactable);

		UserCareer.Instance.AddMoney(1000f);
		// The candy buy button is shown only once the last scroll item is active.
		shop.equipmentScroll.Active(shop.equipmentScroll.items.Length - 1);
		UnityHost.Run(0.5f);
		Assert.True(shop.candyBuyBtn.activeSelf);
		for (int i = 0; i < 8; i++)
		{
			Player.Execute("tap BuyCandy");
		}
		Assert.Equal(8, BMUserCareer.candyCurrNum);
		// The wallet held 50 + 1000 = 1050, and eight buys at 50 each leave 650.
		Assert.Equal(1050f - 8 * 50f, UserCareer.Instance.Money);
		// After the eighth buy, the test expects no further purchase to be offered.
		Assert.False(shop.candyBuyBtn.GetComponent<UnityEngine.UI.Button>().interactable);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void TheInteriorShopSellsDecorationsInTurnAndVariantsThatChangePatienceAndTip()
	{
		StartBreakfast();
		UserCareer.Instance.AddMoney(300f);
		float waiting = BMUserCareer.GetWaitingTime();
		Load("br_decoration");
		BMDecorationScreen shop = Object.FindObjectOfType<BMDecorationScreen>();
		Assert.Contains("Chairs", Player.Texts());
		// Chairs cost 250 and add 4 to the waiting time.
		Assert.Equal("250", shop.upgradeButtonText.text);
		Assert.Equal("+4", shop.waitingTimeValueText.text);
		Player.Execute("tap Upgrade");
		Assert.Equal(1, BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel());
		Assert.Equal(50f, UserCareer.Instance.Money);
		// Both values are recomputed explicitly before they are read back.
		BMUserCareer.UpdateWaitingTime();
		BMUserCareer.UpdateTipAmount();
		Assert.Equal(waiting + 4f, BMUserCareer.GetWaitingTime());
		Assert.Equal(1f, BMUserCareer.GetTipAmount());
		// The 50 left is short of the next chair price.
		Assert.False(shop.upgradeButton.interactable);

		// The counter at item 4 has variants picked through its icons, and variant 1 is bought
		// here.
		BMUpgradeItem counter = shop.decorationScroll.items[4];
		shop.decorationScroll.Active(4);
		counter.SelectIcon(1);
		// The static flag is raised after the variant changes, and the run that follows lets the
		// screen pick up the change.
		BMDecorationScreen.updateInfo = true;
		UserCareer.Instance.AddMoney(200f);
		UnityHost.Run(0.5f);
		Player.Execute("tap Upgrade");
		BMDecorationParam param = BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenCounter];
		Assert.True(param.IsAvailable(1));
		Assert.Equal(1, param.GetCurrentLevel());
		// 50 + 200 = 250, which covers the variant exactly.
		Assert.Equal(0f, UserCareer.Instance.Money);

		counter.SelectIcon(0);
		BMDecorationScreen.updateInfo = true;
		UnityHost.Run(0.5f);
		// Going back to variant 0 costs nothing: the button reads Use, and applying it leaves the
		// wallet at 0 and the level at 0.
		Assert.Equal("Use", shop.upgradeButtonText.text);
		Player.Execute("tap Upgrade");
		Assert.Equal(0, param.GetCurrentLevel());
		Assert.Equal(0f, UserCareer.Instance.Money);
		Assert.Empty(UnityHost.Errors);
	}

	/// <summary>
	/// Enters three digits on the console screen, one tap each.
	/// </summary>
	static void Code(int a, int b, int c)
	{
		Player.Execute("tap AddValue " + a);
		Player.Execute("tap AddValue " + b);
		Player.Execute("tap AddValue " + c);
	}

	[Fact]
	public void GoToShopLeadsTheFryingPanAndChairPurchasesToTheirCongratulations()
	{
		StartBreakfast();
		Load("br_console");
		// These codes come before GoToShop, which then opens the food shop with its purchase
		// tutorial.
		Code(1, 0, 4);
		Code(1, 0, 2);
		Code(2, 0, 0);
		Player.Execute("tap GoToShop");
		Assert.Equal("br_food_upgrade", ActiveScene);
		BMEquipmentScreen shop = Object.FindObjectOfType<BMEquipmentScreen>();
		BMTutorialEquipment tutorial = Object.FindObjectOfType<BMTutorialEquipment>();
		Assert.True(tutorial.ovenSelectCard.activeSelf);
		Assert.Contains("Select this item.", Player.Texts());
		Assert.False(shop.upgradeButton.interactable);
		shop.equipmentScroll.Active(1);
		// During the tutorial, selecting item 1 does not make it the current item.
		Assert.NotEqual(1, shop.equipmentScroll.GetCurrentItem());

		// Only the item named by the tutorial enables the upgrade button.
		shop.equipmentScroll.Active(tutorial.selectOvenID);
		UnityHost.Run(0.5f);
		Assert.True(tutorial.ovenUpgrade.activeSelf);
		Assert.True(shop.upgradeButton.interactable);
		Player.Execute("tap Upgrade");
		Assert.Equal(1, BMUserCareer.equipment[(int)BMEquipmentParam.EquipmentId.DeviceFryingPan].GetCurrentLevel());
		Assert.True(tutorial.congratulationScreen.activeSelf);
		Assert.Contains("You bought a new frying pan!", Player.Texts());
		// Closing the congratulation leads to the level info, not back to the shop.
		Player.Execute("tap HideCongratulation");
		Assert.Equal("br_level_info", ActiveScene);

		Load("br_console");
		Code(2, 0, 3);
		Player.Execute("tap GoToShop");
		// After this code, GoToShop opens the decoration shop, where the chair purchase is guided
		// the same way.
		Assert.Equal("br_decoration", ActiveScene);
		Player.Execute("tap Upgrade");
		Assert.Equal(1, BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel());
		Assert.Contains("You bought a decoration!", Player.Texts());
		Player.Execute("tap HideCongratulation");
		Assert.Equal("br_level_info", ActiveScene);
	}

	[Fact]
	public void BoughtPlatesAndToasterSpeedShowInTheKitchen()
	{
		StartBreakfast();
		Load("br_console");
		Code(1, 0, 4);
		Code(1, 0, 2);
		Load("br_food_upgrade");
		BMEquipmentScreen shop = Object.FindObjectOfType<BMEquipmentScreen>();
		foreach (BMEquipmentParam.EquipmentId id in new[] { BMEquipmentParam.EquipmentId.DevicePlate, BMEquipmentParam.EquipmentId.DeviceToaster })
		{
			// Items are found by their equipment id, not by their position in the scroll.
			shop.equipmentScroll.Active(System.Array.FindIndex(shop.equipmentScroll.items, item => item.equipmentParamID == id));
			UnityHost.Run(0.5f);
			Player.Execute("tap Upgrade");
		}
		// After the toaster, the panel's first value reads Speed.
		Assert.Equal("Speed", shop.value1Text.text);

		BMUserCareer.currentLevel = 5;
		Load("br_loading");
		Assert.True(UnityHost.RunUntil(() => ActiveScene == "br_gameplay", 5f));
		UnityHost.Run(0.5f);
		// The kitchen shows plate_2 but not plate_3 after one plate purchase.
		Assert.NotNull(GameObject.Find("plate_2"));
		Assert.Null(GameObject.Find("plate_3"));
		// The toaster's speed is the reciprocal of the career's second preparation time.
		Assert.Equal(1f / BMUserCareer.Toaster_PrepareTime2, Player.Find("toaster").GetComponent<ToasterDevice>().prepareSpeed);
	}
}
