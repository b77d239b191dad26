/*
 * Builds each scene of the salad game in code: AddSalad stores one action per BMScenesList name,
 * and each action creates that scene's objects, fills their fields and wires their buttons. The
 * Salad helpers below make the repeated pieces, such as prefabs with sprite children, positioned
 * kitchen sites, chained tutorial stages, and ingredient and equipment descriptors. Init puts the
 * descriptors under a single "ApplicationData" object. FoodUpgrade later reads the equipment lists
 * in the layout SaladEquipment builds: Items holding the bowls creator and then the yoghurt
 * machine creator, followed by one array for each ingredient kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalleNo;
using GalleNo.SaladManager;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Assigning through the indexer replaces any action already stored under the same scene
		/// name, where Add would throw. Nothing here runs a scene; each lambda only runs when the
		/// table's caller invokes it.
		/// </summary>
		static partial void AddSalad(Dictionary<string, Action> table)
		{
			// The game's data and managers (kept for the whole game), sounds, logo and splash.
			table[BMScenesList.Init] = () =>
			{
				// Every manager and every descriptor child made by SaladIngredients and
				// SaladEquipment hangs off this one object.
				GameObject data = new GameObject("ApplicationData");
				data.AddComponent<ApplicationData>();
				data.AddComponent<LevelManager>();
				data.AddComponent<DecorationUpgradeManager>();
				SaladIngredients(data);
				SaladEquipment(data);

				BMSoundManager sound = new GameObject("BMSoundManager").AddComponent<BMSoundManager>();
				sound.mixer = new AudioMixer();
				// Menu sounds and music get separate arrays, both created under the sound
				// manager's transform.
				sound.sounds = AudioSources(sound.transform, "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm");
				sound.music = AudioSources(sound.transform, "music_01", "gameplay_01");

				BMSplashScreen splash = Screen<BMSplashScreen>();
				// The splash starts inactive and is only referenced here, as the logo's
				// nextScreen.
				splash.gameObject.SetActive(false);
				BMLogoQuamelix logo = Screen<BMLogoQuamelix>();
				logo.gameObject.AddComponent<Animator>().Play("logoQuamelix_Out");
				logo.nextScreen = splash;
			};

			table[BMScenesList.MenuBar] = () =>
			{
				BMMenuBar bar = Screen<BMMenuBar>();
				// Wire is given a button, a target component and a method name, and it returns the
				// button, so two targets can be wired to one button by nesting calls.
				Wire(bar.exitButton.gameObject.AddComponent<Button>(), bar, "onBack");
			};

			table[BMScenesList.MainMenu] = () =>
			{
				BMMainMenuScreen menu = Screen<BMMainMenuScreen>();
				Panel(menu.newIngredient, menu.newIngredientText);
				BMSettingsScreen settings = Screen<BMSettingsScreen>();
				BMCreditsScreen credits = Screen<BMCreditsScreen>();
				BMExitScreen exit = Screen<BMExitScreen>();
				exit.gameObject.AddComponent<Animator>();
				// Menu and exit point back at each other, and settings holds credits. Only the
				// main menu is left active; the other three screens are switched off below.
				menu.settingsScreen = settings;
				menu.onBackScreen = exit;
				exit.onBackScreen = menu;
				settings.creditsScreen = credits;
				settings.gameObject.SetActive(false);
				credits.gameObject.SetActive(false);
				exit.gameObject.SetActive(false);
			};

			// Only the popup's mainObject is switched on; the screen component itself isn't kept.
			table[BMScenesList.YesNo] = () => Screen<BMYesNoScreen>().mainObject.SetActive(true);

			table[BMScenesList.LevelSelect] = () =>
			{
				BMSelectLevelScreen screen = Screen<BMSelectLevelScreen>();
				// There is one card per level. The cards are named from 1, so with three levels
				// index 0 becomes "Level1" and index 2 becomes "Level3".
				screen.items = new BMSelectLevelItem[LevelManager.LevelCount];
				for (int i = 0; i < screen.items.Length; i++)
				{
					GameObject card = new GameObject("Level" + (i + 1));
					card.transform.SetParent(screen.transform);
					screen.items[i] = card.AddComponent<BMSelectLevelItem>();
					// The card's Button, as Wire returns it, is stored on the item, and clicking
					// it calls Play on that same item.
					screen.items[i].button = Wire(card.AddComponent<Button>(), screen.items[i], "Play");
					Fill(screen.items[i]);
				}
			};

			table[BMScenesList.LevelInfo] = () =>
			{
				BMLevelInfoScreen screen = Screen<BMLevelInfoScreen>();
				Panel(screen.newIngredient, screen.newIngredientText);
				// SaladFill doesn't size these arrays. It replaces the slots the screen already
				// has, so the number of stars comes from the existing array lengths.
				SaladFill(screen.stars, "star", screen.transform);
				SaladFill(screen.starsEmpty, "starEmpty", screen.transform);
				SaladFill(screen.goalPointer, "goalPointer", screen.transform);
			};

			table[BMScenesList.Loading] = () => Screen<BMLoadingScreen>();

			table[BMScenesList.Console] = () => Console<BMConsoleScreen>();

			table[BMScenesList.InfoPopup] = () =>
			{
				BMInfoScreen screen = Screen<BMInfoScreen>();
				// The popup treats its own object as mainObject, and it gets four blank icon
				// sprites.
				screen.mainObject = screen.gameObject;
				screen.spriteIcons = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
			};

			table[BMScenesList.Congratulations] = () => Screen<BMCongratulationsScreen>();

			// The smallest kitchen that plays the levels: four bowls, the vegetables, the fruit bowl and fruits,
			// the yoghurt machine, the trash, three seats with their money places, and the HUD with its pause panel.
			table[BMScenesList.Gameplay] = () =>
			{
				new GameObject("Main Camera").AddComponent<Camera>();
				GameplayManager gameplay = Screen<GameplayManager>();
				gameplay.MoneyTextFlyoutPrefab = SaladPrefab<MoneyTextFlyout>("MoneyTextFlyout");
				// The prefab returned is a GameObject, so the flyout component is fetched again to
				// set its time to one second.
				gameplay.MoneyTextFlyoutPrefab.GetComponent<MoneyTextFlyout>().FlyoutTime = 1f;
				new GameObject("DragAndDropManager").AddComponent<DragAndDropManager>();
				TutorialSystem tutorials = Screen<TutorialSystem>();
				DecorationUpgradeSite interior = Screen<DecorationUpgradeSite>();
				// The chained assignments leave all six renderer fields sharing one zero-length
				// array, and the same goes for all six sprite fields.
				interior.Walls = interior.Floor = interior.Ceiling = interior.Chairs = interior.Plants = interior.Lamps = new SpriteRenderer[0];
				interior.WallSprites = interior.FloorSprites = interior.CeilingSprites = interior.ChairSprites = interior.PlantSprites = interior.LampSprites = new Sprite[0];

				CustomerManager customers = Screen<CustomerManager>();
				customers.SortingLayer = 100;
				customers.VegetableSaladOrderPrefab = SaladPrefab<VegetableSaladOrderPrefabDescriptor>("VegetableSaladOrder");
				// Five children named "layer1" to "layer5" are made under the order prefab and
				// handed to its descriptor as the ingredient layers.
				customers.VegetableSaladOrderPrefab.GetComponent<VegetableSaladOrderPrefabDescriptor>().IngredientLayers = SaladSprites(customers.VegetableSaladOrderPrefab.transform, "layer", 5);
				customers.FruitSaladOrderPrefab = SaladPrefab<SpriteRenderer>("FruitSaladOrder");
				// This makes MaxIngredientsCount + 1 children, for example fruit1 to fruit4 when
				// the maximum is 3. They are found only as children of the prefab, because the
				// returned array isn't stored.
				SaladSprites(customers.FruitSaladOrderPrefab.transform, "fruit", FruitSaladOrder.MaxIngredientsCount + 1);
				customers.YoghurtOrderPrefab = SaladPrefab<YoghurtOrderPrefabDescriptor>("YoghurtOrder");
				// Ingredient must already be a GameObject when this runs, since the Animator is
				// added straight to it.
				customers.YoghurtOrderPrefab.GetComponent<YoghurtOrderPrefabDescriptor>().Ingredient.AddComponent<Animator>();
				customers.OrderPlatePrefab = SaladPrefab<CustomerOrderPlate>("OrderPlate");
				customers.TimerPrefab = SaladPrefab<CustomerOrderTimer>("OrderTimer");
				customers.MoneyWithTipPrefab = SaladPrefab<SpriteRenderer>("MoneyWithTip");
				customers.MoneyWithoutTipPrefab = SaladPrefab<SpriteRenderer>("MoneyWithoutTip");
				GameObject customer = SaladPrefab<Customer>("Customer");
				Customer customerComponent = customer.GetComponent<Customer>();
				// Customer is passed where a ConstructionSite is expected, so its constructed
				// object, pivot and grow target are cleared like those of any kitchen site.
				SaladClearSite(customerComponent);
				customerComponent.MoveSpeed = 10f;
				customerComponent.Faces = new[] { new Sprite(), new Sprite(), new Sprite() };
				customerComponent.AnimationsName = new[] { "eyes_idle", "eyes_look" };
				customerComponent.CustomerType = 1;
				customerComponent.Eyes.AddComponent<Animator>();
				customerComponent.EyesClosed.AddComponent<Animator>();
				customers.CustomerPrefabs = new[] { customer };
				customers.ClientPlaces = new GameObject[3];
				customers.MoneyPlaces = new GameObject[3];
				for (int i = 0; i < 3; i++)
				{
					// Client places sit at x = -4, 0 and 4 with y = 4. The money place below each
					// one uses the same x with y = 2.5, so i = 2 gives (4, 4) and (4, 2.5).
					customers.ClientPlaces[i] = SaladPlace("ClientPlace" + (i + 1), -4f + 4f * i, 4f);
					customers.MoneyPlaces[i] = SaladSite<MoneyPlaceConstructionSite>("MoneyPlace" + (i + 1), -4f + 4f * i, 2.5f).gameObject;
				}
				// Both start places share (-12, 4), and both end places share (12, 4), at the left
				// and right edges.
				customers.StartPlace = new[] { SaladPlace("StartPlace1", -12f, 4f), SaladPlace("StartPlace2", -12f, 4f) };
				customers.EndPlace = new[] { SaladPlace("EndPlace1", 12f, 4f), SaladPlace("EndPlace2", 12f, 4f) };
				// A single "voice" source array is shared by all four voice fields.
				customers.MaleVoiceHappy = customers.MaleVoiceAngry = customers.FemaleVoiceHappy = customers.FemaleVoiceAngry = AudioSources(customers.transform, "voice");

				for (int i = 0; i < 4; i++)
				{
					// The bowls sit at x = -6, -4, -2 and 0. Their names count from 1 while Index
					// counts from 0, so "Bowl1", which the tutorial looks up by name, has Index 0.
					VegetableSaladOrderConstructionSite bowl = SaladSite<VegetableSaladOrderConstructionSite>("Bowl" + (i + 1), -6f + 2f * i, 0f);
					bowl.Index = i;
					bowl.RestoreOnDrop = true;
					bowl.PrefabDescriptor = customers.VegetableSaladOrderPrefab;
					bowl.PutOnSound = new AudioSource[0];
				}
				// Each ingredient's x comes from its enum value (-8 + 2 × value), so value 1 lands
				// at -6 and value 2 at -4. None is skipped, and any gap in the enum values leaves
				// a gap on the row.
				foreach (VegetableSaladBaseIngredient ingredient in Enum.GetValues(typeof(VegetableSaladBaseIngredient)))
				{
					if (ingredient != VegetableSaladBaseIngredient.None)
					{
						SaladIngredientSite(SaladSite<VegetableSaladBaseIngredientConstructionSite>(ingredient.ToString(), -8f + 2f * (int)ingredient, -2f)).Ingredient = ingredient;
					}
				}
				// The vegetable ingredients use the same x rule as the base ingredients, one row
				// lower at y = -4.
				foreach (VegetableSaladIngredient ingredient in Enum.GetValues(typeof(VegetableSaladIngredient)))
				{
					if (ingredient != VegetableSaladIngredient.None)
					{
						SaladIngredientSite(SaladSite<VegetableSaladIngredientConstructionSite>(ingredient.ToString(), -8f + 2f * (int)ingredient, -4f)).Ingredient = ingredient;
					}
				}
				FruitSaladOrderConstructionSite fruitBowl = SaladSite<FruitSaladOrderConstructionSite>("FruitBowl", 4f, 0f);
				fruitBowl.PrefabDescriptor = customers.FruitSaladOrderPrefab;
				fruitBowl.RestoreOnDrop = true;
				foreach (FruitSaladIngredient ingredient in Enum.GetValues(typeof(FruitSaladIngredient)))
				{
					if (ingredient != FruitSaladIngredient.None)
					{
						// Fruits are named by their enum value alone, which is how the tutorial
						// later finds "Kiwi" and "Strawberries".
						SaladIngredientSite(SaladSite<FruitSaladIngredientConstructionSite>(ingredient.ToString(), 2f + 2f * (int)ingredient, -6f)).Ingredient = ingredient;
					}
				}
				foreach (FruitSaladToppingIngredient topping in Enum.GetValues(typeof(FruitSaladToppingIngredient)))
				{
					if (topping != FruitSaladToppingIngredient.None)
					{
						// The "Topping" suffix keeps topping objects distinct by name from the
						// fruits, and toppings start further right at x = 10 + 2 × value.
						SaladIngredientSite(SaladSite<FruitSaladToppingIngredientConstructionSite>(topping + "Topping", 10f + 2f * (int)topping, -6f)).Ingredient = topping;
					}
				}
				YoghurtOrderConstructionSite machine = SaladSite<YoghurtOrderConstructionSite>("YoghurtMachine", 8f, 0f);
				machine.PrefabDescriptor = customers.YoghurtOrderPrefab;
				machine.CreationTime = 2f;
				machine.RestoreOnDrop = true;
				// The machine gets four blank upgrade sprites. The stream object must already
				// exist, because it receives an Animator and a SpriteRenderer.
				machine.Upgrades = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
				machine.YoghurtStream.AddComponent<Animator>();
				machine.YoghurtStream.AddComponent<SpriteRenderer>();
				List<GameObject> buttons = new List<GameObject>();
				foreach (YoghurtIngredient ingredient in Enum.GetValues(typeof(YoghurtIngredient)))
				{
					if (ingredient != YoghurtIngredient.None)
					{
						// Buttons are named "Yoghurt" plus the ingredient, and the third tutorial
						// looks one up by that name. Each button stores the machine's object as
						// its construction site.
						YoghurtMachineIngredientButton button = SaladSite<YoghurtMachineIngredientButton>("Yoghurt" + ingredient, 6f + 2f * (int)ingredient, 2f);
						button.Ingredient = ingredient;
						button.ConstructionSite = machine.gameObject;
						buttons.Add(button.gameObject);
					}
				}
				machine.Buttons = buttons.ToArray();
				machine.IngredientIndicators = new GameObject[0];
				// The trash is only created here, and the fourth tutorial later finds it by its
				// name "Trash".
				SaladSite<TrashDestructionSite>("Trash", 10f, -2f);

				BMHudScreen hud = Screen<BMHudScreen>();
				Button callButton = (Button)Placeholder(typeof(Button), "CallCustomerButton", hud.transform);
				TutorialButtonClick callClick = callButton.gameObject.AddComponent<TutorialButtonClick>();
				// The inner Wire calls CallNextCustomer on the HUD, and the outer one adds DoClick
				// on the TutorialButtonClick, so the fifth tutorial can react to the same press.
				Wire(Wire(callButton, hud, "CallNextCustomer"), callClick, "DoClick");

				// The tutorials: each stage waits for one action on its objects.
				GameObject bowl1 = GameObject.Find("Bowl1");
				// The tutorials are handed to the third money place, the one at x = 4, as the one
				// to click.
				GameObject machineObject = machine.gameObject;
				GameObject moneyPlace = customers.MoneyPlaces[2];
				// Each chain is written innermost first, because SaladStage takes its next stage
				// as an argument. GameObject.Find only works because all the named sites were
				// created above this line.
				TutorialStage[] firstStages = new[]
				{
					SaladStage("tutorial_1_stage_0", TutorialAction.DragAndDrop, GameObject.Find("Lettuce"), bowl1,
						SaladStage("tutorial_1_stage_1", TutorialAction.DragAndDrop, GameObject.Find("Tomato"), bowl1,
							SaladStage("tutorial_1_stage_2", TutorialAction.GiveCustomer, bowl1, null,
								SaladStage("tutorial_1_stage_3", TutorialAction.Click, moneyPlace, null, null)))),
					SaladStage("tutorial_2_stage_0", TutorialAction.DragAndDrop, GameObject.Find("Kiwi"), fruitBowl.gameObject,
						SaladStage("tutorial_2_stage_1", TutorialAction.DragAndDrop, GameObject.Find("Strawberries"), fruitBowl.gameObject,
							SaladStage("tutorial_2_stage_2", TutorialAction.GiveCustomer, fruitBowl.gameObject, null,
								SaladStage("tutorial_2_stage_3", TutorialAction.Click, moneyPlace, null, null)))),
					SaladStage("tutorial_3_stage_1", TutorialAction.Click, GameObject.Find("YoghurtVanilla"), null,
						SaladStage("tutorial_3_stage_2", TutorialAction.Cooloff, machineObject, null,
							SaladStage("tutorial_3_stage_3", TutorialAction.GiveCustomer, machineObject, null,
								SaladStage("tutorial_3_stage_4", TutorialAction.Click, moneyPlace, null, null)))),
					SaladStage("tutorial_4_stage_0", TutorialAction.DragAndDrop, null, GameObject.Find("Trash"), null),
					SaladStage("tutorial_5_stage_0", TutorialAction.Click, callButton.gameObject, null, null),
				};
				List<TutorialStage> stages = new List<TutorialStage>();
				// Following Next from each head adds every stage in play order. That gives 4 + 4 +
				// 4 + 1 + 1 = 14 stages for the tutorial system.
				foreach (TutorialStage first in firstStages)
				{
					for (TutorialStage stage = first; stage != null; stage = stage.Next)
					{
						stages.Add(stage);
					}
				}
				tutorials.Stages = stages.ToArray();
				SaladFill(hud.stars, "star", hud.transform);
				SaladFill(hud.starsEmpty, "starEmpty", hud.transform);
				BMPauseScreen pause = Screen<BMPauseScreen>();
				SaladFill(pause.stars, "star", pause.transform);
				SaladFill(pause.starsEmpty, "starEmpty", pause.transform);
				SaladFill(pause.goalPointer, "goalPointer", pause.transform);
				// The pause screen starts hidden and is reachable through the HUD's pauseScreen
				// field.
				pause.gameObject.SetActive(false);
				hud.pauseScreen = pause;
			};

			// The kitchen shop: one row for each equipment item, the bowls first and the yoghurt machine last.
			table[BMScenesList.FoodUpgrade] = () =>
			{
				TutorialSystem tutorials = Screen<TutorialSystem>();
				BMEquipmentScreen screen = Screen<BMEquipmentScreen>();
				Wire(screen.upgradeButton, screen, "Upgrade");
				Panel(screen.upgradeButton.gameObject, screen.upgradeButtonText);
				screen.value1Bar = Screen<BMUpgradeBar>("value1Bar");
				screen.value2Bar = Screen<BMUpgradeBar>("value2Bar");
				Panel(screen.value1Bar.gameObject, screen.value1AddText);
				Panel(screen.value2Bar.gameObject, screen.value2AddText);
				screen.equipmentScroll = Screen<BMEquipmentScroll>();
				screen.equipmentScroll.gameObject.AddComponent<RectTransform>();
				EquipmentUpgradeManager equipment = EquipmentUpgradeManager.Instance;
				// The row order is the bowls creator (Items[0]), then each ingredient list in
				// turn, then the yoghurt machine creator (Items[1]), which matches the layout
				// SaladEquipment builds.
				List<EquipmentUpgradeDescriptor> items = new List<EquipmentUpgradeDescriptor> { equipment.Items[0] };
				items.AddRange(equipment.VBI_Items);
				items.AddRange(equipment.VI_Items);
				items.AddRange(equipment.FI_Items);
				items.AddRange(equipment.FIT_Items);
				items.AddRange(equipment.YI_Items);
				items.Add(equipment.Items[1]);
				screen.equipmentScroll.items = new BMEquipmentItem[items.Count];
				for (int i = 0; i < items.Count; i++)
				{
					BMEquipmentItem row = Screen<BMEquipmentItem>(items[i].Item.ToString());
					row.transform.SetParent(screen.equipmentScroll.transform);
					row.gameObject.AddComponent<RectTransform>();
					row.icon.gameObject.AddComponent<Image>();
					row.Item = items[i].Item;
					// An item counts as a creator when none of its BIT_TypeMask bits are set.
					// Ingredient items use Price granularity, the bowls use Portion, and any other
					// creator, here the yoghurt machine, uses Speedup.
					bool creator = (items[i].Item & EquipmentItem.BIT_TypeMask) == 0;
					row.GranularityType = !creator ? EquipmentItemGranularityType.Price : (items[i].Item == EquipmentItem.CREATOR_VegetableSalads ? EquipmentItemGranularityType.Portion : EquipmentItemGranularityType.Speedup);
					// Creator rows get one more level sprite and one more icon sprite than
					// ingredient rows (4 and 5 against 3 and 4).
					row.upgradeLevelSprite = Sprites(creator ? 4 : 3);
					row.upgradeIcon = Sprites(creator ? 5 : 4);
					GameObject newIngredient = new GameObject("newIngredient");
					newIngredient.transform.SetParent(row.transform);
					GameObject newText = new GameObject("new_1_txt");
					newText.transform.SetParent(newIngredient.transform);
					newText.AddComponent<Text>();
					row.newEquipment = newIngredient;
					// The extra argument i is passed to Active, so the scroll is told which row
					// was pressed, and the row's own HandleButtonClick runs as well.
					Wire(Wire(row.gameObject.AddComponent<Button>(), screen.equipmentScroll, "Active", i), row, "HandleButtonClick");
					screen.equipmentScroll.items[i] = row;
				}
				BMEquipmentItem[] rows = screen.equipmentScroll.items;
				// Three shop tutorials of three stages each, nine in total, point at the first row
				// (the bowls), the second row and the last row (the yoghurt machine). This needs
				// at least two rows.
				tutorials.Stages = SaladShopStages(1, rows[0].gameObject, screen.upgradeButton).Concat(SaladShopStages(2, rows[1].gameObject, screen.upgradeButton)).Concat(SaladShopStages(3, rows[rows.Length - 1].gameObject, screen.upgradeButton)).ToArray();
			};

			// The interior shop: the chairs, plants and lamps go up level by level, the walls change
			// between variants, the counter and the tables are bought one by one.
			table[BMScenesList.Decoration] = () =>
			{
				TutorialSystem tutorials = Screen<TutorialSystem>();
				BMDecorationScreen screen = Screen<BMDecorationScreen>();
				// The upgrade button both upgrades and reports a click to the tutorial through
				// TutorialButtonClick.
				Wire(Wire(screen.upgradeButton, screen, "Upgrade"), screen.upgradeButton.gameObject.AddComponent<TutorialButtonClick>(), "DoClick");
				Panel(screen.upgradeButton.gameObject, screen.upgradeButtonText);
				screen.waitingTimeBar = Screen<BMUpgradeBar>("waitingTimeBar");
				screen.tipAmountBar = Screen<BMUpgradeBar>("tipAmountBar");
				screen.tableSprite = Sprites(4);
				screen.counterSprite = Sprites(4);
				screen.decorationScroll = Screen<BMDecorationScroll>();
				screen.decorationScroll.gameObject.AddComponent<RectTransform>();
				DecorationItem[] decorations = { DecorationItem.Chair, DecorationItem.Plant, DecorationItem.Lamp, DecorationItem.Wall, DecorationItem.KitchenCounter, DecorationItem.KitchenTable };
				// This array runs parallel to decorations: type 0 is for chair, plant and lamp,
				// and 1, 2 and 3 are for the wall, counter and table.
				int[] informationTypes = { 0, 0, 0, 1, 2, 3 };
				screen.decorationScroll.items = new BMUpgradeItem[decorations.Length];
				for (int i = 0; i < decorations.Length; i++)
				{
					BMUpgradeItem row = Screen<BMUpgradeItem>(decorations[i].ToString());
					row.transform.SetParent(screen.decorationScroll.transform);
					row.gameObject.AddComponent<RectTransform>();
					row.decorationParamID = decorations[i];
					row.informationType = informationTypes[i];
					row.upgradeLevelSprite = Sprites(4);
					row.upgradeIcon = Sprites(4);
					// Type 0 rows show one icon. The other rows show four, and only those get
					// availability images; a single-icon row gets an empty availableIcon array.
					int icons = informationTypes[i] == 0 ? 1 : 4;
					row.icon = new RectTransform[icons];
					row.iconBG = new RectTransform[icons];
					row.availableIcon = new Image[icons == 1 ? 0 : icons];
					for (int j = 0; j < icons; j++)
					{
						row.icon[j] = (RectTransform)Placeholder(typeof(RectTransform), "icon" + j, row.transform);
						row.icon[j].gameObject.AddComponent<Image>();
						row.iconBG[j] = (RectTransform)Placeholder(typeof(RectTransform), "iconBG" + j, row.transform);
						if (icons > 1)
						{
							row.availableIcon[j] = (Image)Placeholder(typeof(Image), "available" + j, row.transform);
							// Clicking icon j selects that variant on the row and also makes the
							// row active in the scroll.
							Wire(Wire(row.icon[j].gameObject.AddComponent<Button>(), row, "SelectIcon", j), screen.decorationScroll, "Active", i);
						}
					}
					Wire(Wire(row.gameObject.AddComponent<Button>(), screen.decorationScroll, "Active", i), row.gameObject.AddComponent<TutorialButtonClick>(), "DoClick");
					screen.decorationScroll.items[i] = row;
				}
				// The decoration tutorial, numbered 4, walks through the first row, the chair.
				tutorials.Stages = SaladShopStages(4, screen.decorationScroll.items[0].gameObject, screen.upgradeButton);
			};

			table[BMScenesList.Score] = () =>
			{
				BMScoreScreen screen = Screen<BMScoreScreen>();
				Panel(screen.newIngredient, screen.ingredientPanel, screen.ingredientIcon, screen.ingredientName, screen.ingredientInfoText, screen.newIngredientText);
				// The arrays get three slots before SaladFill runs, because SaladFill only fills
				// slots that already exist.
				screen.stars = new GameObject[3];
				screen.starsEmpty = new GameObject[3];
				SaladFill(screen.stars, "star", screen.transform);
				SaladFill(screen.starsEmpty, "starEmpty", screen.transform);
				// These buttons hang off GameObject fields, so each Button is added first and then
				// wired.
				Wire(screen.playButton.AddComponent<Button>(), screen, "Play");
				Wire(screen.restartButton.AddComponent<Button>(), screen, "Restart");
				Wire(screen.homeButton.AddComponent<Button>(), screen, "Home");
			};
		}

		/// <summary>
		/// Any direct child of the new prefab that lacks a SpriteRenderer, Image or Text gets a
		/// SpriteRenderer, since foreach over a Transform visits direct children only. The method
		/// returns the GameObject, so callers fetch T again with GetComponent.
		/// </summary>
		static GameObject SaladPrefab<T>(string name) where T : Component
		{
			GameObject prefab = UnityHost.CreatePrefab(name);
			Fill(prefab.AddComponent<T>());
			foreach (Transform child in prefab.transform)
			{
				if (child.GetComponent<SpriteRenderer>() == null && child.GetComponent<Image>() == null && child.GetComponent<Text>() == null)
				{
					child.gameObject.AddComponent<SpriteRenderer>();
				}
			}
			return prefab;
		}

		// A tutorial stage with its popup, which shows the stage's text and whose button skips the tutorials.
		static TutorialStage SaladStage(string id, TutorialAction action, GameObject source, GameObject destination, TutorialStage next)
		{
			// The stage object is named after its ID. The popup is its child, holding the text
			// "TID_" plus the upper-cased ID, so "tutorial_1_stage_0" becomes
			// "TID_TUTORIAL_1_STAGE_0".
			TutorialStage stage = new GameObject(id).AddComponent<TutorialStage>();
			stage.ID = id;
			stage.Action = action;
			stage.Source = source;
			stage.Destination = destination;
			stage.Next = next;
			stage.Popup = new GameObject(id + "_popup");
			stage.Popup.transform.SetParent(stage.transform);
			stage.Popup.AddComponent<Text>().text = "TID_" + id.ToUpperInvariant();
			stage.Popup.AddComponent<BMUIText>();
			stage.Popup.AddComponent<TutorialButtonClick>();
			return stage;
		}

		// A shop tutorial: tap the item's card, buy the upgrade, then go back with the popup's button.
		static TutorialStage[] SaladShopStages(int tutorial, GameObject card, Button upgradeButton)
		{
			// With tutorial 2, the IDs run "menu_equipment_tutorial_2_stage_1" to "_stage_3".
			string id = "menu_equipment_tutorial_" + tutorial + "_stage_";
			// The stages are built from last to first so each one can take its successor.
			TutorialStage back = SaladStage(id + 3, TutorialAction.Click, null, null, null);
			// The back stage's source is its own popup. The popup's new Button runs DoBack on the
			// popup's TutorialButtonClick.
			back.Source = back.Popup;
			Wire(back.Popup.AddComponent<Button>(), back.Popup.GetComponent<TutorialButtonClick>(), "DoBack");
			TutorialStage upgrade = SaladStage(id + 2, TutorialAction.Click, upgradeButton.gameObject, null, back);
			// The stages are returned in play order: the card click, then the upgrade, then the
			// back stage.
			return new[] { SaladStage(id + 1, TutorialAction.Click, card, null, upgrade), upgrade, back };
		}

		/// <summary>
		/// Children are named from 1 ("layer1", "layer2" and so on), each with a SpriteRenderer. A
		/// count of 0 gives an empty array.
		/// </summary>
		static GameObject[] SaladSprites(Transform parent, string name, int count)
		{
			GameObject[] sprites = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				sprites[i] = new GameObject(name + (i + 1));
				sprites[i].transform.SetParent(parent);
				sprites[i].AddComponent<SpriteRenderer>();
			}
			return sprites;
		}

		/// <summary>
		/// The place is a bare object at (x, y) with z = 0, used as a position marker.
		/// </summary>
		static GameObject SaladPlace(string name, float x, float y)
		{
			GameObject place = new GameObject(name);
			place.transform.position = new Vector3(x, y, 0f);
			return place;
		}

		// A kitchen object at its place, with its sprite and collider.
		static T SaladSite<T>(string name, float x, float y) where T : Component
		{
			GameObject site = SaladPlace(name, x, y);
			site.AddComponent<SpriteRenderer>();
			site.AddComponent<BoxCollider2D>();
			T component = site.AddComponent<T>();
			Fill(component);
			// For a component that isn't a ConstructionSite, "as" gives null and SaladClearSite
			// does nothing.
			SaladClearSite(component as ConstructionSite);
			return component;
		}

		// What a construction site builds or moves is set by the code, not by the scene.
		static void SaladClearSite(ConstructionSite site)
		{
			if (site != null)
			{
				// The constructed object is destroyed at once rather than at the end of the frame,
				// and its field is emptied together with the pivot and grow target.
				UnityEngine.Object.DestroyImmediate(site.ConstructedObject);
				site.ConstructedObject = null;
				site.PlacementPivot = null;
				site.GrowEffectTargetObject = null;
			}
		}

		/// <summary>
		/// The site is returned so a caller can set Ingredient on it in the same expression.
		/// </summary>
		static T SaladIngredientSite<T>(T site) where T : IngredientConstructionSite
		{
			site.HideOnDrop = true;
			site.RestoreOnDrop = true;
			// The field is found by name on the runtime type, so that type must have a public
			// instance field "UpgradeSprites". Otherwise GetField returns null and the call
			// throws.
			site.GetType().GetField("UpgradeSprites").SetValue(site, new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() });
			return site;
		}

		// The ingredient descriptors of the three kinds, in the order of their enums.
		static void SaladIngredients(GameObject data)
		{
			VegetableSaladIngredientManager vegetables = data.AddComponent<VegetableSaladIngredientManager>();
			// Each kind's descriptor type has its own Ingredient field, which the generic helper
			// can't reach, so a lambda sets it.
			vegetables.BaseIngredients = SaladDescriptors<VegetableSaladBaseIngredient, VegetableSaladBaseIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
			vegetables.Ingredients = SaladDescriptors<VegetableSaladIngredient, VegetableSaladIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
			FruitSaladIngredientManager fruits = data.AddComponent<FruitSaladIngredientManager>();
			fruits.Ingredients = SaladDescriptors<FruitSaladIngredient, FruitSaladIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
			fruits.Toppings = SaladDescriptors<FruitSaladToppingIngredient, FruitSaladToppingIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
			YoghurtIngredientManager yoghurts = data.AddComponent<YoghurtIngredientManager>();
			yoghurts.Ingredients = SaladDescriptors<YoghurtIngredient, YoghurtIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
		}

		/// <summary>
		/// Enum values whose integer is 0 are skipped. Each other value gets a child of data named
		/// after the enum type and the value joined by "_", with a blank default sprite, and the
		/// children are returned in enum order.
		/// </summary>
		static GameObject[] SaladDescriptors<E, D>(GameObject data, Action<D, E> setIngredient) where D : IngredientDescriptorBase
		{
			List<GameObject> objects = new List<GameObject>();
			foreach (E ingredient in Enum.GetValues(typeof(E)))
			{
				if (Convert.ToInt32(ingredient) == 0)
				{
					continue;
				}
				GameObject child = new GameObject(typeof(E).Name + "_" + ingredient);
				child.transform.SetParent(data.transform);
				D descriptor = child.AddComponent<D>();
				descriptor.DefaultSprite = new Sprite();
				setIngredient(descriptor, ingredient);
				objects.Add(child);
			}
			return objects.ToArray();
		}

		// The equipment items: the creators, then each ingredient, with the text ids of sl_gameTexts.
		static void SaladEquipment(GameObject data)
		{
			EquipmentUpgradeManager equipment = data.AddComponent<EquipmentUpgradeManager>();
			// Items holds exactly two creators: the bowls at index 0 and the yoghurt machine at
			// index 1. FoodUpgrade reads them by those indexes.
			equipment.Items = new[] { SaladItem(data, EquipmentItem.CREATOR_VegetableSalads, "TID_EQ_BOWLS"), SaladItem(data, EquipmentItem.CREATOR_YoghurtMachine, "TID_EQ_YOGHURT_MACHINE") };
			equipment.VBI_Items = SaladItems<VegetableSaladBaseIngredient>(data, EquipmentItem.BIT_VegetableSaladBaseIngredientBit, "TID_EQ_");
			equipment.VI_Items = SaladItems<VegetableSaladIngredient>(data, EquipmentItem.BIT_VegetableSaladIngredientBit, "TID_EQ_");
			equipment.FI_Items = SaladItems<FruitSaladIngredient>(data, EquipmentItem.BIT_FruitSaladIngredient, "TID_EQ_");
			equipment.FIT_Items = SaladItems<FruitSaladToppingIngredient>(data, EquipmentItem.BIT_FruitSaladToppingIngredientBit, "TID_EQ_TOPPING_");
			equipment.YI_Items = SaladItems<YoghurtIngredient>(data, EquipmentItem.BIT_YoghurtIngredientBit, "TID_EQ_YOGHURT_");
		}

		static EquipmentUpgradeDescriptor[] SaladItems<E>(GameObject data, EquipmentItem bit, string tidPrefix)
		{
			List<EquipmentUpgradeDescriptor> items = new List<EquipmentUpgradeDescriptor>();
			foreach (E ingredient in Enum.GetValues(typeof(E)))
			{
				if (Convert.ToInt32(ingredient) != 0)
				{
					// An item's identifier is the kind bit ORed with the enum's integer, so value
					// 3 gives bit | 3. Its text ID is the prefix followed by the upper-cased value
					// name.
					items.Add(SaladItem(data, bit | (EquipmentItem)Convert.ToInt32(ingredient), tidPrefix + ingredient.ToString().ToUpperInvariant()));
				}
			}
			return items.ToArray();
		}

		static EquipmentUpgradeDescriptor SaladItem(GameObject data, EquipmentItem item, string tid)
		{
			// Each descriptor is a child of data named after its item and is marked to be notified
			// as discovered.
			GameObject child = new GameObject(item.ToString());
			child.transform.SetParent(data.transform);
			EquipmentUpgradeDescriptor descriptor = child.AddComponent<EquipmentUpgradeDescriptor>();
			descriptor.Item = item;
			descriptor.EQ_TID = tid;
			descriptor.EQ_NotifyAsDiscovered = true;
			descriptor.DefaultSprite = new Sprite();
			return descriptor;
		}

		/// <summary>
		/// The array must already exist, since its length sets how many placeholders are made.
		/// Slots are named from 1, for example "star1" and "star2", and each gets a RectTransform.
		/// </summary>
		static void SaladFill(GameObject[] objects, string name, Transform parent)
		{
			for (int i = 0; i < objects.Length; i++)
			{
				objects[i] = (GameObject)Placeholder(typeof(GameObject), name + (i + 1), parent);
				objects[i].AddComponent<RectTransform>();
			}
		}
	}
}
