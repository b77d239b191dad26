/*
 * Exercises UI screen navigation and two visual widgets in the engine test host. Back moves from a
 * child screen to its parent panel, or loads a parent scene once no parent panel is left. An
 * upgrade bar shows its value and a preview, and a kitchen upgrade has level objects and a grow
 * animation. Each test gets its screens through Scenes and advances frames with UnityHost.Step or
 * Run.
 */
using Example;
using GalleNo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : EngineTest
{
	[Fact]
	public void BackReturnsToTheParentPanelOrLoadsTheParentSceneAndIsIgnoredWhileDisabled()
	{
		// Settings is disabled and credits enabled, so credits is the current screen with settings
		// as its parent; ParentScene is the scene Back loads when no parent panel is left.
		UIScreen settings = Scenes.Screen<UIScreen>("Settings");
		GalleNo.BurgerManager.BMCreditsScreen credits = Scenes.Screen<GalleNo.BurgerManager.BMCreditsScreen>("Credits");
		credits.parentScreen = settings;
		UIScreen.ParentScene = "SelectBar";
		settings.DisableScreen();
		credits.EnableScreen();
		UnityHost.Step();

		// While the current screen is disabled, Back does nothing, so credits stays active.
		credits.DisableScreen();
		UIScreen.Back();
		Assert.True(credits.gameObject.activeSelf);

		credits.EnableScreen();
		UIScreen.Back();
		Assert.Same(settings, UIScreen.CurrentScreen);
		Assert.True(settings.IsEnable());
		Assert.False(credits.gameObject.activeSelf);
		// Returning to a parent panel loads no scene, so ActiveScene stays empty.
		UnityHost.Step();
		Assert.Equal("", ActiveScene);

		// Settings has no parent screen, so this Back loads ParentScene.
		UIScreen.Back();
		UnityHost.Step();
		Assert.Equal("SelectBar", ActiveScene);
	}

	[Fact]
	public void TheUpgradeBarPreviewsAnUpgradeAndMovesToItWhenAccepted()
	{
		BMUpgradeBar bar = Scenes.Screen<BMUpgradeBar>();
		bar.maxValue = 10f;
		bar.SetValue(2f);
		bar.SetUpgrade(3f);
		// Fills are fractions of maxValue: the value image shows 2/10 = 0.2, and the upgrade image
		// shows value plus upgrade, (2+3)/10 = 0.5.
		Assert.Equal(0.2f, bar.valueImage.fillAmount, 3);
		Assert.Equal(0.5f, bar.upgradeImage.fillAmount, 3);

		// Accept makes value plus upgrade (5) the destination, and the value image moves there
		// over time, so after two seconds it fills 0.5.
		bar.Accept();
		Assert.Equal(5f, bar.GetDestValue());
		UnityHost.Run(2f);
		Assert.Equal(0.5f, bar.valueImage.fillAmount, 3);
	}

	[Fact]
	public void TheKitchenUpgradeShowsItsLevelHidesAndGrowsIn()
	{
		BMKitchenUpgrade upgrade = Scenes.Screen<BMKitchenUpgrade>();
		upgrade.upgradeLevels = new[] { new GameObject("level1"), new GameObject("level2") };
		GameObject particle = UnityHost.CreatePrefab("sparkle");

		// SetUpgrade(1) shows the object at index 1 and hides index 0; -1 hides the shown one.
		upgrade.SetUpgrade(1);
		Assert.False(upgrade.upgradeLevels[0].activeSelf);
		Assert.True(upgrade.upgradeLevels[1].activeSelf);
		upgrade.SetUpgrade(-1);
		Assert.False(upgrade.upgradeLevels[1].activeSelf);

		upgrade.Hide();
		Assert.False(upgrade.gameObject.activeSelf);
		upgrade.Show();
		upgrade.InitGrowEffect(0.5f, particle);
		UnityHost.Step();
		// The grow effect starts at scale 0, reaches 1 within two seconds and spawns a clone of
		// the sparkle prefab.
		Assert.Equal(0f, upgrade.transform.localScale.x);
		UnityHost.Run(2f);
		Assert.Equal(1f, upgrade.transform.localScale.x);
		Assert.NotNull(GameObject.Find("sparkle(Clone)"));
	}
}
