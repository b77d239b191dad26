/*
 * Buys upgrades in the salad game's two shops with 1000 coins seeded in PlayerPrefs. Items are
 * selected through the shops' scroll lists, and the upgrade button is pressed through Press, which
 * clicks only when a player could. Each purchase is checked against the descriptor's new level, a
 * changed stat and the remaining money, so the expected amounts chain from one step to the next.
 * The last steps check how the button refuses or hides when an item can't be bought.
 */
using Example;
using GalleNo;
using GalleNo.SaladManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SaladShopTests : SaladTest
{
	// A press on a button does what the player's tap does: nothing while it is hidden or disabled.
	static void Press(Button button)
	{
		if (button.interactable && button.gameObject.activeInHierarchy)
		{
			button.onClick.Invoke();
		}
		// Time runs even when nothing is clicked, so the screen has refreshed before the next
		// check.
		UnityHost.Run(0.2f);
	}

	[Fact]
	public void TheKitchenShopSellsTheNextLevelOfBowlsMachineAndIngredientsAndRefusesWithoutMoney()
	{
		PlayerPrefs.SetInt("Money", 1000);
		StartSalad();
		Player.Tap("KitchenButton");
		UnityHost.Run(0.5f);
		BMEquipmentScreen shop = Find<BMEquipmentScreen>();
		EquipmentUpgradeManager equipment = EquipmentUpgradeManager.Instance;
		Assert.Contains("Salad bowls", Player.Texts());
		// 150 is the price of the bowls' next level, so 1000 falls to 850 after the press.
		Assert.Contains("150", Player.Texts());

		Press(shop.upgradeButton);
		Assert.Equal(2, equipment.GetDescriptor(EquipmentItem.CREATOR_VegetableSalads).EQ_UpgradeLevel);
		Assert.Equal(850f, UserCareer.Instance.Money);

		// Index 21 of the scroll list is the yoghurt machine, which also costs 150: 850 to 700.
		shop.equipmentScroll.Active(21);
		UnityHost.Run(0.2f);
		Assert.Contains("Yoghurt machine", Player.Texts());
		Press(shop.upgradeButton);
		Assert.Equal(2, equipment.GetDescriptor(EquipmentItem.CREATOR_YoghurtMachine).EQ_UpgradeLevel);
		Assert.Equal(700f, UserCareer.Instance.Money);

		// Lettuce at index 1 costs 110 (700 to 590), and its level 2 raises the ingredient's price
		// to 3.
		shop.equipmentScroll.Active(1);
		UnityHost.Run(0.2f);
		Assert.Contains("Lettuce", Player.Texts());
		Assert.Contains("Price", Player.Texts());
		Assert.Contains("110", Player.Texts());
		Press(shop.upgradeButton);
		Assert.Equal(2, equipment.GetDescriptor(EquipmentItem.VBI_Lettuce).EQ_UpgradeLevel);
		Assert.Equal(3f, VegetableSaladIngredientManager.Instance.GetDescriptor(VegetableSaladBaseIngredient.Lettuce).Price);
		Assert.Equal(590f, UserCareer.Instance.Money);

		shop.equipmentScroll.Active(0);
		UnityHost.Run(0.2f);
		// Bowls level 3 costs 400, leaving 190; the next level's 800 can't be afforded, so the
		// button is disabled and a second Press changes nothing.
		Press(shop.upgradeButton);
		Assert.Equal(3, equipment.GetDescriptor(EquipmentItem.CREATOR_VegetableSalads).EQ_UpgradeLevel);
		Assert.Equal(190f, UserCareer.Instance.Money);
		Assert.Contains("800", Player.Texts());
		Assert.False(shop.upgradeButton.interactable);
		Press(shop.upgradeButton);
		Assert.Equal(3, equipment.GetDescriptor(EquipmentItem.CREATOR_VegetableSalads).EQ_UpgradeLevel);
		Assert.Equal(190f, UserCareer.Instance.Money);

		// For the item at index 2 the upgrade button is hidden altogether.
		shop.equipmentScroll.Active(2);
		UnityHost.Run(0.2f);
		Assert.False(shop.upgradeButton.gameObject.activeSelf);
	}

	[Fact]
	public void TheInteriorShopRaisesWaitingTimeAndTip()
	{
		PlayerPrefs.SetInt("Money", 1000);
		StartSalad();
		Player.Tap("DecorationButton");
		UnityHost.Run(0.5f);
		BMDecorationScreen shop = Find<BMDecorationScreen>();
		Assert.Contains("Chairs", Player.Texts());
		// +2 is the waiting time chairs add, which the level 2 purchase must add to the base
		// measured below.
		Assert.Contains("+2", Player.Texts());
		float waiting = UserCareer.Instance.GetWaitingTime();

		Press(shop.upgradeButton);
		Assert.Equal(DecorationUpgradeLevel.Level2, DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.Chair).Level);
		Assert.Equal(waiting + 2f, UserCareer.Instance.GetWaitingTime());
		Assert.Equal(1f, UserCareer.Instance.GetTipAmount());
		// Chairs cost 400, leaving 600, and bring the tip to 1.
		Assert.Equal(600f, UserCareer.Instance.Money);

		// Selecting an icon doesn't refresh the info panel by itself; the static updateInfo flag
		// makes the screen redraw it on the next frame.
		shop.decorationScroll.Active(5);
		shop.decorationScroll.items[5].SelectIcon(1);
		BMDecorationScreen.updateInfo = true;
		UnityHost.Run(0.2f);
		Assert.Contains("Tables", Player.Texts());
		Press(shop.upgradeButton);
		Assert.True(DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.KitchenTable).IsLevelUnlocked(DecorationUpgradeLevel.Level2));
		// Tables level 2 costs 550 (600 to 50) and adds another 2 s of waiting and 1 of tip.
		Assert.Equal(waiting + 4f, UserCareer.Instance.GetWaitingTime());
		Assert.Equal(2f, UserCareer.Instance.GetTipAmount());
		Assert.Equal(50f, UserCareer.Instance.Money);

		// The icon at index 3 costs more than the 50 coins left, so the button is disabled.
		shop.decorationScroll.items[5].SelectIcon(3);
		BMDecorationScreen.updateInfo = true;
		UnityHost.Run(0.2f);
		Assert.False(shop.upgradeButton.interactable);

		// Icon 0 is the level already owned; its button reads Use and switches the tables back to
		// level 1 without charging, while level 2 stays unlocked.
		shop.decorationScroll.items[5].SelectIcon(0);
		BMDecorationScreen.updateInfo = true;
		UnityHost.Run(0.2f);
		Assert.Contains("Use", Player.Texts());
		Press(shop.upgradeButton);
		Assert.Equal(DecorationUpgradeLevel.Level1, DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.KitchenTable).Level);
		Assert.Equal(50f, UserCareer.Instance.Money);
	}
}
