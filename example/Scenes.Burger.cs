/*
 * Builds Burger Manager's scenes from code. AddBurger maps each BMScenesList name to a builder
 * that creates the scene's screens and fills the fields their scripts read. BurgerGameplay
 * assembles a working kitchen from Place, which adds a positioned station with empty arrays, and
 * Dish, which makes a food prefab from an order id, a state and ingredients. BurgerDishes creates
 * a new set of ordered dish prefabs on every call: once for BMFoodPrefabs in the init scene and
 * once more for the gameplay menu card. In the shop builders, each card's index in its list is the
 * number its button passes to the scroll's Active.
 */
using System;
using System.Collections.Generic;
using GalleNo;
using GalleNo.BurgerManager;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	// Burger Manager's scenes.
	public static partial class Scenes
	{
		static partial void AddBurger(Dictionary<string, Action> table)
		{
			table[BMScenesList.Init] = () =>
			{
				BMFoodPrefabs food = new GameObject("FoodPrefabs").AddComponent<BMFoodPrefabs>();
				// BurgerDishes makes fresh prefabs here. The gameplay scene builds its own set
				// again, so the two scenes hold different objects for the same dishes.
				food.dishes = BurgerDishes();

				BMSoundManager sound = Screen<BMSoundManager>("SoundManager");
				// The sound and music names form the sounds and music arrays, in this order.
				sound.sounds = AudioSources(sound.transform, "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm");
				sound.music = AudioSources(sound.transform, "music_01", "gameplay_01");
				sound.mixer = new AudioMixer();

				new GameObject("ApplicationData").AddComponent<BMApplicationData>();

				BMSplashScreen splash = Screen<BMSplashScreen>("Splash");
				splash.gameObject.SetActive(false);
				// The splash is hidden and set only as the logo's nextScreen. The logo's new
				// Animator is then told to play its out state.
				BMLogoQuamelix logo = Screen<BMLogoQuamelix>("Logo");
				logo.nextScreen = splash;
				logo.gameObject.AddComponent<Animator>().Play("logoQuamelix_Out");
			};

			table[BMScenesList.MainMenu] = () =>
			{
				BMMainMenuScreen menu = Screen<BMMainMenuScreen>("MainMenu");
				// The new-ingredient text is moved under its marker object.
				menu.newIngredientText.transform.SetParent(menu.newIngredient.transform);
				BMSettingsScreen settings = Screen<BMSettingsScreen>("Settings");
				// Each icon pair is two blank sprites.
				settings.musicIcons = new[] { new Sprite(), new Sprite() };
				settings.soundIcons = new[] { new Sprite(), new Sprite() };
				BMCreditsScreen credits = Screen<BMCreditsScreen>("Credits");
				settings.creditsScreen = credits;
				menu.settingsScreen = settings;
				// Settings and credits start hidden once they are wired to the menu.
				settings.gameObject.SetActive(false);
				credits.gameObject.SetActive(false);
			};

			table[BMScenesList.MenuBar] = () =>
			{
				BMMenuBar bar = Screen<BMMenuBar>("MenuBar");
				bar.exitButtonSprites = new[] { new Sprite(), new Sprite() };
			};

			table[BMScenesList.LevelSelect] = () =>
			{
				BMSelectLevelScreen select = Screen<BMSelectLevelScreen>("LevelSelect");
				// Four blank star sprites for the level cards.
				select.stars = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
				// One card per level up to BMUserCareer.maxLevel, named Level_1 to Level_N. Each
				// card's Button is wired to Play on its own item and stored as that item's button.
				select.items = new BMSelectLevelItem[BMUserCareer.maxLevel];
				for (int i = 0; i < select.items.Length; i++)
				{
					GameObject card = new GameObject("Level_" + (i + 1));
					card.transform.SetParent(select.transform);
					BMSelectLevelItem item = card.AddComponent<BMSelectLevelItem>();
					item.button = Wire(card.AddComponent<Button>(), item, "Play");
					Fill(item);
					select.items[i] = item;
				}
			};

			table[BMScenesList.LevelInfo] = () =>
			{
				BMLevelInfoScreen info = Screen<BMLevelInfoScreen>("LevelInfo");
				// Children names the placeholders with a zero-based suffix, star0 to star2, unlike
				// Breakfast's star_1 to star_3.
				info.stars = Children(info, "star", 3);
				info.starsEmpty = Children(info, "starEmpty", 3);
				info.goalPointer = Children(info, "goalPointer", 3);
				info.newIngredientText.transform.SetParent(info.newIngredient.transform);
			};

			table[BMScenesList.Loading] = () => Screen<BMLoadingScreen>("Loading");

			table[BMScenesList.YesNo] = () => Screen<BMYesNoScreen>("YesNo");

			table[BMScenesList.Console] = () => Console<BMConsoleScreen>("Console");

			table[BMScenesList.InfoPopup] = () =>
			{
				BMInfoScreen popup = Screen<BMInfoScreen>("InfoPopup");
				popup.mainObject = popup.gameObject;
				// Six blank icon sprites. The popup's mainObject is its own GameObject.
				popup.spriteIcons = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
			};

			table[BMScenesList.Gameplay] = BurgerGameplay;

			table[BMScenesList.Score] = () =>
			{
				BMScoreScreen score = Screen<BMScoreScreen>("Score");
				score.stars = Children(score, "star", 3);
				score.starsEmpty = Children(score, "starEmpty", 3);
				// One blank sprite per equipment id up to BMEquipmentParam.eMax.
				score.ingredientsSprites = Sprites(BMEquipmentParam.eMax);
				// ingredientPanel is one of the items given with newIngredient. The icon and name
				// are then moved under ingredientPanel itself.
				Panel(score.newIngredient, score.ingredientPanel, score.ingredientInfoText, score.newIngredientText);
				score.ingredientIcon.transform.SetParent(score.ingredientPanel);
				score.ingredientName.transform.SetParent(score.ingredientPanel);
				Wire(score.playButton.AddComponent<Button>(), score, "Play");
				Wire(score.homeButton.AddComponent<Button>(), score, "Home");
				Wire(score.restartButton.AddComponent<Button>(), score, "Restart");
			};

			table[BMScenesList.Congratulations] = () => Screen<BMCongratulationsScreen>("Congratulations");

			table[BMScenesList.FoodUpgrade] = () =>
			{
				BMEquipmentScreen shop = Screen<BMEquipmentScreen>("FoodUpgrade");
				BMEquipmentScroll scroll = Screen<BMEquipmentScroll>("EquipmentScroll");
				scroll.gameObject.AddComponent<RectTransform>();
				// The scroll is made a child of the shop. The two value bars are separate objects.
				scroll.transform.SetParent(shop.transform);
				shop.equipmentScroll = scroll;
				shop.value1Bar = Screen<BMUpgradeBar>("value1Bar");
				shop.value2Bar = Screen<BMUpgradeBar>("value2Bar");
				Wire(shop.upgradeButton, shop, "Upgrade");
				shop.upgradeButtonText.transform.SetParent(shop.upgradeButton.transform);
				// the shop's cards, in the order the info popups point at (1 plates, 3 rolls, 4 cheese, 15 beef)
				int[] cards = { BMEquipmentParam.eFryingPanNum, BMEquipmentParam.eBurgerPlate, BMEquipmentParam.eDeepFryerNum, BMEquipmentParam.eRoll,
					BMEquipmentParam.eCheeseForBurger, BMEquipmentParam.eJuice, BMEquipmentParam.eCola, BMEquipmentParam.eFries,
					BMEquipmentParam.eOnionRings, BMEquipmentParam.eHotWings, BMEquipmentParam.eNuggets, BMEquipmentParam.eIceCreamNum,
					BMEquipmentParam.eIceCreamVanilla, BMEquipmentParam.eIceCreamChocolate, BMEquipmentParam.ePoultry, BMEquipmentParam.eBeef,
					BMEquipmentParam.eBaconForBurger, BMEquipmentParam.eTomatoesForBurger, BMEquipmentParam.eSalad, BMEquipmentParam.eOnionForBurger,
					BMEquipmentParam.eIceCreamIcingCacao, BMEquipmentParam.eIceCreamIcingStrawberry, BMEquipmentParam.eIceCreamIcingCaramel,
					BMEquipmentParam.eIceCreamToppingChestnut, BMEquipmentParam.eIceCreamToppingWhiteChocolate, BMEquipmentParam.eIceCreamToppingDarkChocolate };
				// 26 cards, one per entry in cards. A card's position in the array is the index
				// its button passes to Active.
				scroll.items = new BMEquipmentItem[cards.Length];
				for (int i = 0; i < cards.Length; i++)
				{
					// The card's GameObject takes its nameXML entry as its name.
					GameObject card = new GameObject(BMEquipmentParam.nameXML[cards[i]]);
					card.AddComponent<RectTransform>();
					card.transform.SetParent(scroll.transform);
					BMEquipmentItem item = card.AddComponent<BMEquipmentItem>();
					Wire(card.AddComponent<Button>(), scroll, "Active", i);
					item.equipmentParamID = cards[i];
					// Kind 2 is for the deep fryer and ice-cream machine counts, and kind 1 for
					// the frying pan count and burger plate. Every other card gets kind 0.
					item.informationType = cards[i] == BMEquipmentParam.eDeepFryerNum || cards[i] == BMEquipmentParam.eIceCreamNum ? 2
						: cards[i] == BMEquipmentParam.eFryingPanNum || cards[i] == BMEquipmentParam.eBurgerPlate ? 1 : 0;
					Fill(item);
					// levels stops at the first index from 1 whose upgrade price is not positive,
					// or at Count(). For example, with Count() 4 and positive prices at 1 and 2
					// but 0 at 3, levels ends at 3. If Count() is 1 or less, levels stays 1.
					int levels = 1;
					while (levels < BMUserCareer.equipment[cards[i]].Count() && BMUserCareer.equipment[cards[i]].GetUpgradePrice(levels) > 0)
					{
						levels++;
					}
					// With levels 3, the card gets 3 level sprites and 4 icons.
					item.upgradeLevelSprite = Sprites(levels);
					item.upgradeIcon = Sprites(levels + 1);
					// A newIngredient child holding a new_1_txt Text becomes the card's
					// new-equipment marker.
					GameObject mark = new GameObject("newIngredient");
					mark.transform.SetParent(card.transform);
					item.newEquipment = mark;
					GameObject label = new GameObject("new_1_txt");
					label.transform.SetParent(mark.transform);
					label.AddComponent<Text>();
					// item.icon is dereferenced only after Fill has run for the item.
					item.icon.gameObject.AddComponent<Image>();
					scroll.items[i] = item;
				}
				BMTutorialEquipment tutorial = Screen<BMTutorialEquipment>("TutorialEquipment");
				tutorial.upgradeButton = shop.upgradeButton;
				// Index 0 is cards[0], which is eFryingPanNum.
				tutorial.selectOvenID = 0;
				tutorial.ovenSelectCardText.transform.SetParent(tutorial.ovenSelectCard.transform);
				tutorial.ovenUpgradeText.transform.SetParent(tutorial.ovenUpgrade.transform);
				tutorial.congratulationBuyText.transform.SetParent(tutorial.congratulationScreen.transform);
				Wire(tutorial.congratulationScreen.transform, "OkButton", tutorial, "HideCongratulation");
			};

			table[BMScenesList.Decoration] = () =>
			{
				BMDecorationScreen shop = Screen<BMDecorationScreen>("Decoration");
				BMDecorationScroll scroll = Screen<BMDecorationScroll>("DecorationScroll");
				scroll.gameObject.AddComponent<RectTransform>();
				scroll.transform.SetParent(shop.transform);
				shop.decorationScroll = scroll;
				shop.waitingTimeBar = Screen<BMUpgradeBar>("waitingTimeBar");
				shop.tipAmountBar = Screen<BMUpgradeBar>("tipAmountBar");
				// Four blank sprites each for tables and counters.
				shop.tableSprite = Sprites(4);
				shop.counterSprite = Sprites(4);
				Wire(shop.upgradeButton, shop, "Upgrade");
				shop.upgradeButtonText.transform.SetParent(shop.upgradeButton.transform);
				// chairs first (the decoration popup points at item 0); 0 ribbon, 1 picture, 2 counter, 3 table
				int[,] cards = { { BMDecorationParam.eChair, 0 }, { BMDecorationParam.eWall, 1 }, { BMDecorationParam.ePlant, 0 },
					{ BMDecorationParam.eLamp, 0 }, { BMDecorationParam.eKitchenCounter, 2 }, { BMDecorationParam.eKitchenTables, 3 } };
				// One card per row of the two-column array, with column 0 the decoration id and
				// column 1 its kind.
				scroll.items = new BMUpgradeItem[cards.GetLength(0)];
				for (int i = 0; i < scroll.items.Length; i++)
				{
					GameObject card = new GameObject(BMDecorationParam.nameXML[cards[i, 0]]);
					card.AddComponent<RectTransform>();
					card.transform.SetParent(scroll.transform);
					BMUpgradeItem item = card.AddComponent<BMUpgradeItem>();
					Wire(card.AddComponent<Button>(), scroll, "Active", i);
					item.decorationParamID = cards[i, 0];
					item.informationType = cards[i, 1];
					Fill(item);
					item.upgradeLevelSprite = Sprites(4);
					item.upgradeIcon = Sprites(4);
					// A kind-0 card gets one icon and no availability images. Other kinds, such as
					// eWall with kind 1, get four icons and four availability images, and only
					// they make each icon a button.
					int icons = cards[i, 1] == 0 ? 1 : 4;
					item.icon = new RectTransform[icons];
					item.iconBG = new RectTransform[icons];
					item.availableIcon = new Image[cards[i, 1] == 0 ? 0 : 4];
					for (int j = 0; j < icons; j++)
					{
						// Placeholders are named icon0 to icon3 and iconBG0 to iconBG3, and each
						// icon gets an Image.
						item.icon[j] = (RectTransform)Placeholder(typeof(RectTransform), "icon" + j, card.transform);
						item.icon[j].gameObject.AddComponent<Image>();
						if (icons > 1)
						{
							// The inner Wire returns the icon's button, which is wired again, so
							// one click calls both SelectIcon(j) and the scroll's Active(i).
							Wire(Wire(item.icon[j].gameObject.AddComponent<Button>(), item, "SelectIcon", j), scroll, "Active", i);
						}
						item.iconBG[j] = (RectTransform)Placeholder(typeof(RectTransform), "iconBG" + j, card.transform);
					}
					for (int j = 0; j < item.availableIcon.Length; j++)
					{
						// Availability images are placeholders named available0 to available3.
						item.availableIcon[j] = (Image)Placeholder(typeof(Image), "available" + j, card.transform);
					}
					scroll.items[i] = item;
				}
				BMTutorialDecoration tutorial = Screen<BMTutorialDecoration>("TutorialDecoration");
				tutorial.congratulationBuyText.transform.SetParent(tutorial.congratulationScreen.transform);
				Wire(tutorial.congratulationScreen.transform, "OkButton", tutorial, "HideCongratulation");
			};
		}

		// The smallest kitchen that plays the first levels: rolls, beef, two frying pans with their heaters,
		// two burger plates, juice, cola, the ice-cream machines, the deep fryer station, an oven with its
		// crust, the trash, two customer places with their money. Each device shows as its equipment's level says.
		static void BurgerGameplay()
		{
			// The camera keeps its default position; all stations sit at z = 0.
			new GameObject("Camera").AddComponent<Camera>();
			BMMenuCard menuCard = new GameObject("MenuCard").AddComponent<BMMenuCard>();
			// Beef exists as prefabs that share BMIngredient.Beef and differ only in state:
			// RawBeef 0, FriedBeef 1, and BurntBeef 2, which each pan builds below.
			GameObject rawBeef = Dish("RawBeef", 0, 0, BMIngredient.Beef);
			GameObject friedBeef = Dish("FriedBeef", 0, 1, BMIngredient.Beef);
			GameObject roll = Dish("Roll", 0, 0, BMIngredient.Roll);
			GameObject rawJuice = Dish("JuiceGlass", 0, 0, BMIngredient.Juice);
			GameObject rawFries = Dish("RawFries", 0, 0, BMIngredient.Fries);
			List<GameObject> dishes = new List<GameObject>(BurgerDishes());
			dishes.Add(friedBeef);
			// The menu card holds the 21 ordered dishes plus FriedBeef, 22 prefabs in all.
			menuCard.dishes = dishes.ToArray();

			// Creators hand out their ingredient prefab: Roll at (0, 0) and RawBeef at (3, 0).
			BMPlaceStore rollCreator = Place<BMPlaceStore>("Roll", 0, 0, BMStoreType.Creator, menuCard);
			rollCreator.ingredient = roll;
			BMPlaceStore beefCreator = Place<BMPlaceStore>("Beef", 3, 0, BMStoreType.Creator, menuCard);
			beefCreator.ingredient = rawBeef;

			BMFryingPan[] pans = new BMFryingPan[2];
			GameObject[] heaters = new GameObject[2];
			for (int i = 0; i < pans.Length; i++)
			{
				// The pans sit at x = 6 and 9 on y = 0, with their heaters below at y = -3. Each
				// pan accepts only RawBeef in state 0 and gets its own three burnt prefabs.
				pans[i] = Place<BMFryingPan>("FryingPan" + (i + 1), 6 + 3 * i, 0, BMStoreType.Plate, menuCard);
				pans[i].requiredType = new[] { rawBeef };
				pans[i].requiredState = new[] { 0 };
				pans[i].onlyRequired = true;
				// door is dereferenced only after Place has run Fill on the pan.
				pans[i].door.AddComponent<SpriteRenderer>();
				pans[i].burntFryingPanBurger = Dish("BurntBeef", 0, 2, BMIngredient.Beef);
				pans[i].burntFryingPanBacon = Dish("BurntBacon", 0, 2, BMIngredient.BaconForBurger);
				pans[i].burntFryingPanPoultry = Dish("BurntPoultry", 0, 2, BMIngredient.Poultry);
				heaters[i] = Place<BMHeater>("Heater" + (i + 1), 6 + 3 * i, -3, BMStoreType.Plate, menuCard).gameObject;
			}
			BMFryingPanUpgradeManager panUpgrades = Screen<BMFryingPanUpgradeManager>("FryingPans");
			// Both pans and both heaters go to the upgrade manager in the same order, with four
			// door sprites each for closed and open.
			panUpgrades.ovenPlate = new[] { pans[0].gameObject, pans[1].gameObject };
			panUpgrades.heaters = heaters;
			panUpgrades.doorClose = Sprites(4);
			panUpgrades.doorOpen = Sprites(4);

			BMPlaceStore[] plates = new BMPlaceStore[2];
			for (int i = 0; i < plates.Length; i++)
			{
				// The plates sit at x = 0 and 3 on y = -3. Each requires a Roll, lists RawBeef as
				// ignored and gets an empty BMKitchenUpgrade.
				plates[i] = Place<BMPlaceStore>("BurgerPlate" + (i + 1), 3 * i, -3, BMStoreType.Plate, menuCard);
				plates[i].requiredType = new[] { roll };
				plates[i].IgnoredObjectsWithState = new[] { rawBeef };
				plates[i].gameObject.AddComponent<BMKitchenUpgrade>().upgradeLevels = new GameObject[0];
			}

			// The juice creator at (0, 3) hands out the JuiceGlass prefab.
			BMJuice juice = Place<BMJuice>("Juice", 0, 3, BMStoreType.Creator, menuCard);
			juice.ingredient = rawJuice;
			juice.visible = true;
			juice.prepareSpeed = 0.5f;

			BMColaUpgradeManager colaUpgrades = new GameObject("ColaMachines").AddComponent<BMColaUpgradeManager>();
			colaUpgrades.juice = new GameObject[3];
			for (int i = 0; i < colaUpgrades.juice.Length; i++)
			{
				// All three cola machines sit at the same spot (-3, 3), each with its own
				// ColaGlass prefab. prepareSpeed rises by 0.25 per index: 0.5, 0.75 and 1.0.
				BMCola cola = Place<BMCola>("Cola", -3, 3, BMStoreType.Creator, menuCard);
				cola.ingredient = Dish("ColaGlass", 0, 0, BMIngredient.Cola);
				cola.visible = true;
				cola.prepareSpeed = 0.5f + 0.25f * i;
				colaUpgrades.juice[i] = cola.gameObject;
			}

			BMIceCreamMachineUpgrade iceCream = new GameObject("IceCreamMachines").AddComponent<BMIceCreamMachineUpgrade>();
			iceCream.UpgradeLevels = new GameObject[4];
			for (int i = 0; i < iceCream.UpgradeLevels.Length; i++)
			{
				// Each of the four levels is a group holding its own vanilla machine at (-3, 0)
				// and chocolate machine at (-3, -3), eight machines in all.
				iceCream.UpgradeLevels[i] = new GameObject("IceCreamLevel" + (i + 1));
				BMIceCreamMachine vanilla = Place<BMIceCreamMachine>("IceCreamVanilla", -3, 0, BMStoreType.Creator, menuCard);
				vanilla.ingredient = Dish("VanillaCone", 0, 0, BMIngredient.IceCreamVanilla);
				vanilla.meltVanilla = Dish("MeltedVanilla", 0, 2, BMIngredient.IceCreamVanilla);
				BMIceCreamMachine chocolate = Place<BMIceCreamMachine>("IceCreamChocolate", -3, -3, BMStoreType.Creator, menuCard);
				chocolate.ingredient = Dish("ChocolateCone", 0, 0, BMIngredient.IceCreamChocolate);
				chocolate.meltChocolate = Dish("MeltedChocolate", 0, 2, BMIngredient.IceCreamChocolate);
				// Once both machines of a level exist, each is given both melted prefabs of that
				// level, so the pair share one MeltedVanilla and one MeltedChocolate.
				foreach (BMIceCreamMachine machine in new[] { vanilla, chocolate })
				{
					machine.visible = true;
					machine.door.AddComponent<SpriteRenderer>();
					machine.meltVanilla = vanilla.meltVanilla;
					machine.meltChocolate = chocolate.meltChocolate;
					machine.transform.SetParent(iceCream.UpgradeLevels[i].transform);
				}
			}

			BMTrash trash = Place<BMTrash>("Trash", 6, 3, BMStoreType.Trash, menuCard);
			trash.openFrames = Sprites(2);
			trash.closeFrames = Sprites(2);
			trash.trashAnimSpeed = 10f;
			// The trash animates through the SpriteRenderer that Place added to it.
			trash.animRenderer = trash.GetComponent<SpriteRenderer>();

			// ReadyFries at (12, -3), the fryer at (12, 0) and the RawFries creator at (12, 3) are
			// parented under this group, which the kitchen manager takes as deepFryer.
			GameObject fryerStation = new GameObject("DeepFryerStation");
			BMPlaceStore readyFries = Place<BMPlaceStore>("ReadyFries", 12, -3, BMStoreType.Plate, menuCard);
			BMDeepFryer fryer = Place<BMDeepFryer>("DeepFryer", 12, 0, BMStoreType.Plate, menuCard);
			fryer.requiredType = new[] { rawFries };
			fryer.requiredState = new[] { 0 };
			fryer.onlyRequired = true;
			fryer.door.AddComponent<SpriteRenderer>();
			// The fryer accepts only RawFries in state 0, has autoPutOnDestPlace set, and has
			// ReadyFries as its only destination.
			fryer.autoPutOnDestPlace = true;
			fryer.destPlaceStore = new[] { readyFries.gameObject };
			// These burnt prefabs keep state 0 and are told apart by their own BurntDeepFryier
			// ingredients. The burnt beef and crust prefabs use state 2 instead.
			fryer.burntFries = Dish("BurntFries", 0, 0, BMIngredient.BurntDeepFryierFries);
			fryer.burntOnionRings = Dish("BurntOnionRings", 0, 0, BMIngredient.BurntDeepFryierOnionRings);
			fryer.burntHotWings = Dish("BurntHotWings", 0, 0, BMIngredient.BurntDeepFryierHotWings);
			fryer.burntNuggets = Dish("BurntNuggets", 0, 0, BMIngredient.BurntDeepFryierNuggets);
			BMPlaceStore friesCreator = Place<BMPlaceStore>("RawFries", 12, 3, BMStoreType.Creator, menuCard);
			friesCreator.ingredient = rawFries;
			foreach (BMPlaceStore place in new[] { readyFries, fryer, friesCreator })
			{
				place.transform.SetParent(fryerStation.transform);
			}
			BMDeepFryerUpgradeManager fryerUpgrades = Screen<BMDeepFryerUpgradeManager>("DeepFryers");
			fryerUpgrades.ovenPlate = new[] { fryer.gameObject };
			fryerUpgrades.doorClose = Sprites(4);
			fryerUpgrades.doorOpen = Sprites(4);

			// the square crust (Cake2): CakeRound has no equipment to price it
			BMOven oven = Place<BMOven>("Oven", 9, 3, BMStoreType.Plate, menuCard);
			oven.requiredType = new[] { Dish("Crust", 0, 0, BMIngredient.Cake2) };
			oven.requiredState = new[] { 0 };
			oven.onlyRequired = true;
			oven.door.AddComponent<SpriteRenderer>();
			oven.burntRound = Dish("BurntRoundCrust", 0, 2, BMIngredient.CakeRound);
			oven.burntSquare = Dish("BurntSquareCrust", 0, 2, BMIngredient.CakeSquare);
			// The crust creator at (3, 3) hands out the very prefab object the oven requires.
			Place<BMPlaceStore>("Crust", 3, 3, BMStoreType.Creator, menuCard).ingredient = oven.requiredType[0];

			BMKitchenUpgradeManager kitchen = Screen<BMKitchenUpgradeManager>("Kitchen");
			// The kitchen gets both plates, with slots 3 and 4 left null, the fryer group, and the
			// object parenting the ice-cream levels.
			kitchen.burgerPlate_1 = plates[0].gameObject;
			kitchen.burgerPlate_2 = plates[1].gameObject;
			kitchen.burgerPlate_3 = null;
			kitchen.burgerPlate_4 = null;
			kitchen.deepFryer = fryerStation;
			kitchen.iceCreamMachine = iceCream.gameObject;

			BMCustomerManager customers = Screen<BMCustomerManager>("CustomerManager");
			customers.menuCard = menuCard;
			customers.differentCustomers = false;
			// The money places at (0, 6) and (6, 6) sit below the waiting spots (0, 9) and (6, 9).
			customers.moneyPlace = new[] { Place<BMPlaceStore>("Money1", 0, 6, BMStoreType.Money, menuCard), Place<BMPlaceStore>("Money2", 6, 6, BMStoreType.Money, menuCard) };
			customers.waitPosition = new[] { new Vector2(0, 9), new Vector2(6, 9) };
			customers.startPosition = new[] { new Vector2(-10, 9), new Vector2(-10, 9) };
			customers.endPosition = new[] { new Vector2(16, 9) };
			customers.customers = new[] { CustomerPrefab() };
			// No ingredients are passed, so the params array is empty and both money prefabs hold
			// an empty ingredient list.
			customers.moneyPrefab = new[] { Dish("Cash", 0, 0), Dish("CashAndTip", 0, 0) };
			customers.orderBackground = UnityHost.CreatePrefab("OrderList");
			customers.orderBackground.AddComponent<BMOrderList>().orderBakground = customers.orderBackground.AddComponent<SpriteRenderer>();
			customers.customerTimerPrefab = UnityHost.CreatePrefab("CustomerTimer");
			customers.customerTimerPrefab.AddComponent<BMCustomerTimer>().timeProgress = customers.customerTimerPrefab.AddComponent<Image>();
			customers.maleVoiceAngry = AudioSources(customers.transform, "male_angry");
			customers.maleVoiceHappy = AudioSources(customers.transform, "male_happy");
			customers.femaleVoiceAngry = AudioSources(customers.transform, "female_angry");
			customers.femaleVoiceHappy = AudioSources(customers.transform, "female_happy");

			BMGameplayManager gameplay = Screen<BMGameplayManager>("GameplayManager");
			gameplay.customerManager = customers;
			BMHoldObject hold = new GameObject("HoldObject").AddComponent<BMHoldObject>();
			hold.scale = 1f;

			BMHudScreen hud = Screen<BMHudScreen>("Hud");
			hud.CustomerManager = customers;
			hud.stars = Children(hud, "star", 3);
			hud.starsEmpty = Children(hud, "starEmpty", 3);
			// Both star arrays get a RectTransform after Children has created them.
			foreach (GameObject star in hud.stars)
			{
				star.AddComponent<RectTransform>();
			}
			foreach (GameObject star in hud.starsEmpty)
			{
				star.AddComponent<RectTransform>();
			}
			BMPauseScreen pause = Screen<BMPauseScreen>("Pause");
			pause.stars = Children(pause, "star", 3);
			pause.starsEmpty = Children(pause, "starEmpty", 3);
			pause.goalPointer = Children(pause, "goalPointer", 3);
			// The pause screen is hidden before the HUD is pointed at it.
			pause.gameObject.SetActive(false);
			hud.pauseScreen = pause;

			BMTutorialInfo texts = Screen<BMTutorialInfo>("TutorialTexts");
			texts.continueTexts = new Text[0];
			texts.skipTexts = new Text[0];
			BMTutorial tutorial = Screen<BMTutorial>("Tutorial");
			tutorial.customerManager = customers;
			tutorial.welcome = texts.welcomeText.gameObject;
			tutorial.takeCake = texts.takeCake.gameObject;
			tutorial.createPizza = texts.createPizza.gameObject;
			tutorial.bakePizza = texts.bakePizza.gameObject;
			tutorial.loadingWheel = texts.waitOven.gameObject;
			tutorial.burnPizza = texts.burnPizza.gameObject;
			tutorial.givePizza = texts.givePizza.gameObject;
			tutorial.giveJuice = texts.giveJuice.gameObject;
			tutorial.takeMoney = texts.takeMoney.gameObject;
			tutorial.customerTime = texts.customerTime.gameObject;
			tutorial.completed = texts.tutorialCompleted.gameObject;
			tutorial.upgradeNagScreen = texts.upgradeNagScreen.gameObject;
			tutorial.screen_UsingDeepFryier_Intro = texts.screen_UsingDeepFryier_Intro.gameObject;
			tutorial.screen_UsingDeepFryier_MoveRawFriesToDeepFryier = texts.screen_UsingDeepFryier_MoveRawFriesToDeepFryier.gameObject;
			tutorial.screen_UsingDeepFryier_WaitForFries = texts.screen_UsingDeepFryier_WaitForFries.gameObject;
			tutorial.screen_UsingDeepFryier_MoveReadyFriesToClient = texts.screen_UsingDeepFryier_MoveReadyFriesToClient.gameObject;
			tutorial.screen_UsingDeepFryier_Finish = texts.screen_UsingDeepFryier_Finish.gameObject;
			tutorial.screen_IceMelting = texts.screen_IceMelting.gameObject;
			// The tutorial's pizza-named targets map to burger stations. The cake steps use the
			// roll creator and first plate, the bake and ketchup steps use the beef creator and
			// first pan, and giving uses the first plate. Money is the second place, and the fries
			// steps use the fryer group's three places.
			tutorial.takeCake_Cake = rollCreator;
			tutorial.takeCake_Plate = plates[0];
			tutorial.bakePizza_Plate = beefCreator;
			tutorial.bakePizza_Oven = pans[0];
			tutorial.createPizza_Ketchup = pans[0];
			tutorial.createPizza_Plate = plates[0];
			tutorial.givePizza_Oven = plates[0];
			tutorial.takeMoney_Money = customers.moneyPlace[1];
			tutorial.giveJuice_Juice = juice;
			tutorial.place_RawFries = friesCreator;
			tutorial.place_DeepFryier = fryer;
			tutorial.place_ReadyFries = readyFries;
		}

		static T Place<T>(string name, float x, float y, BMStoreType type, BMMenuCard menuCard) where T : BMPlaceStore
		{
			// Unlike BreakfastStation, Place adds a SpriteRenderer but no collider. Fill runs
			// last, after the type, menu card and empty arrays, including orders, are set.
			GameObject place = new GameObject(name);
			place.transform.position = new Vector3(x, y, 0);
			place.AddComponent<SpriteRenderer>();
			T store = place.AddComponent<T>();
			store.type = type;
			store.menuCard = menuCard;
			store.requiredType = new GameObject[0];
			store.requiredState = new int[0];
			store.destPlaceStore = new GameObject[0];
			store.orders = new GameObject[0];
			Fill(store);
			return store;
		}

		static GameObject CustomerPrefab()
		{
			// The customer's BMPlaceStore is typed Customer with empty arrays. The customer gets
			// three blank faces and a move speed of 10.
			GameObject customer = UnityHost.CreatePrefab("Customer");
			customer.AddComponent<BoxCollider2D>();
			BMCustomer script = customer.AddComponent<BMCustomer>();
			script.placeStore = customer.AddComponent<BMPlaceStore>();
			script.placeStore.type = BMStoreType.Customer;
			script.placeStore.requiredType = new GameObject[0];
			script.placeStore.requiredState = new int[0];
			script.placeStore.destPlaceStore = new GameObject[0];
			script.moveSpeed = 10f;
			script.customerType = 1;
			script.faces = Sprites(3);
			script.animationsName = new[] { "eyes_idle", "eyes_look" };
			script.bodySprite = (SpriteRenderer)Placeholder(typeof(SpriteRenderer), "body", customer.transform);
			script.headSprite = (SpriteRenderer)Placeholder(typeof(SpriteRenderer), "head", customer.transform);
			script.faceSprite = (SpriteRenderer)Placeholder(typeof(SpriteRenderer), "face", customer.transform);
			// The eyes and closed eyes are the GameObjects of Animator placeholders, each given a
			// SpriteRenderer afterwards.
			script.eyes = Placeholder(typeof(Animator), "eyes", customer.transform) is Animator eyes ? eyes.gameObject : null;
			script.eyes.AddComponent<SpriteRenderer>();
			script.eyesClsed = Placeholder(typeof(Animator), "eyesClosed", customer.transform) is Animator closed ? closed.gameObject : null;
			script.eyesClsed.AddComponent<SpriteRenderer>();
			return customer;
		}

		// The dishes that customers order, as BMFoodPrefabs and the menu cards hold them (orderID 1..21).
		static GameObject[] BurgerDishes()
		{
			// Burgers have state 0 and every other dish state 1. Each call creates 21 new prefabs.
			return new[]
			{
				Dish("Burger", 1, 0, BMIngredient.Roll, BMIngredient.Beef),
				Dish("Juice", 2, 1, BMIngredient.Juice),
				Dish("Fries", 3, 1, BMIngredient.Fries),
				Dish("Cola", 4, 1, BMIngredient.Cola),
				Dish("Cheeseburger", 5, 0, BMIngredient.Roll, BMIngredient.Beef, BMIngredient.CheeseForBurger),
				Dish("ChickenBurger", 6, 0, BMIngredient.Roll, BMIngredient.Poultry),
				Dish("OnionRings", 7, 1, BMIngredient.OnionRings),
				Dish("TomatoBurger", 8, 0, BMIngredient.Roll, BMIngredient.Beef, BMIngredient.TomatoesForBurger),
				Dish("SaladBurger", 9, 0, BMIngredient.Roll, BMIngredient.Beef, BMIngredient.Salad),
				Dish("VanillaIceCream", 10, 1, BMIngredient.IceCreamVanilla),
				Dish("HotWings", 11, 1, BMIngredient.HotWings),
				Dish("BaconBurger", 12, 0, BMIngredient.Roll, BMIngredient.Beef, BMIngredient.BaconForBurger),
				Dish("ChocolateIceCream", 13, 1, BMIngredient.IceCreamChocolate),
				Dish("Nuggets", 14, 1, BMIngredient.Nuggets),
				Dish("OnionBurger", 15, 0, BMIngredient.Roll, BMIngredient.Beef, BMIngredient.OnionForBurger),
				Dish("CaramelIceCream", 16, 1, BMIngredient.IceCreamVanilla, BMIngredient.IceCreamIcingCaramel),
				Dish("CacaoIceCream", 17, 1, BMIngredient.IceCreamChocolate, BMIngredient.IceCreamIcingCacao),
				Dish("StrawberryIceCream", 18, 1, BMIngredient.IceCreamVanilla, BMIngredient.IceCreamIcingStrawberry),
				Dish("ChestnutIceCream", 19, 1, BMIngredient.IceCreamVanilla, BMIngredient.IceCreamToppingChestnut),
				Dish("WhiteChocolateIceCream", 20, 1, BMIngredient.IceCreamChocolate, BMIngredient.IceCreamToppingWhiteChocolate),
				Dish("DarkChocolateIceCream", 21, 1, BMIngredient.IceCreamChocolate, BMIngredient.IceCreamToppingDarkChocolate),
			};
		}

		static GameObject Dish(string name, int orderID, int state, params BMIngredient[] ingredients)
		{
			GameObject dish = UnityHost.CreatePrefab(name);
			// Unlike Breakfast's prefabs, each dish's renderer is given a blank sprite.
			dish.AddComponent<SpriteRenderer>().sprite = new Sprite();
			BMFoodContainer food = dish.AddComponent<BMFoodContainer>();
			food.name = name;
			food.orderID = orderID;
			food.canOrder = orderID > 0;
			food.state = state;
			// The params array is stored as given, so a call with no ingredients, as for Cash,
			// leaves an empty list.
			food.ingredients = ingredients;
			return dish;
		}

		static GameObject[] Children(Component owner, string name, int count)
		{
			GameObject[] children = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				// Children(hud, "star", 3) creates placeholders star0, star1 and star2 under the
				// HUD's transform.
				children[i] = (GameObject)Placeholder(typeof(GameObject), name + i, owner.transform);
			}
			return children;
		}
	}
}
