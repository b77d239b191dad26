/*
 * Registers builders for Sushi Manager's sm_ scenes; each makes its screens and fills the fields
 * they read. The gameplay scene is a minimal kitchen assembled by SushiKitchen from station,
 * source and container helpers. SushiFood caches the dish and ingredient prefabs in a static
 * field, so the init scene and the kitchen share them. Dish order ids follow SushiMenu's row
 * order. SushiClipEvents checks animator times each frame and calls the roller and tile callbacks
 * at the points where clip events would fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalleNo;
using GalleNo.SushiManager;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	// Sushi Manager's scenes (sm_*).
	public static partial class Scenes
	{
		// The dishes that customers order, by order id (1, 2, ...): their ingredients.
		static readonly BMIngredient[][] SushiMenu =
		{
			new[] { BMIngredient.Rice, BMIngredient.Salmon },
			new[] { BMIngredient.GreenTea },
			new[] { BMIngredient.WhiteTea },
			new[] { BMIngredient.Rice, BMIngredient.NoriSeaweed, BMIngredient.Salmon },
			new[] { BMIngredient.Rice, BMIngredient.NoriSeaweed, BMIngredient.Cucumber },
			new[] { BMIngredient.Rice, BMIngredient.Shrimp },
			new[] { BMIngredient.Rice, BMIngredient.Tuna },
			new[] { BMIngredient.Rice, BMIngredient.Avocado, BMIngredient.Salmon },
			new[] { BMIngredient.Rice, BMIngredient.NoriSeaweed, BMIngredient.Crab, BMIngredient.Avocado },
			new[] { BMIngredient.Rice, BMIngredient.Caviar, BMIngredient.Salmon },
			new[] { BMIngredient.Rice, BMIngredient.NoriRibbon, BMIngredient.Tuna },
			new[] { BMIngredient.Rice, BMIngredient.Pancake, BMIngredient.Shrimp },
			new[] { BMIngredient.Rice, BMIngredient.Lettuce, BMIngredient.Crab, BMIngredient.Cucumber },
			new[] { BMIngredient.Rice, BMIngredient.Eel, BMIngredient.NoriRibbon },
			new[] { BMIngredient.Rice, BMIngredient.Squid, BMIngredient.Caviar },
			new[] { BMIngredient.Rice, BMIngredient.MushroomMun, BMIngredient.NoriSeaweed },
			new[] { BMIngredient.Rice, BMIngredient.Carrot, BMIngredient.Cucumber, BMIngredient.NoriSeaweed },
			new[] { BMIngredient.Rice, BMIngredient.GourdPickled, BMIngredient.NoriSeaweed },
			new[] { BMIngredient.Rice, BMIngredient.Artichokes, BMIngredient.Eel, BMIngredient.NoriRibbon },
		};

		/// <summary>
		/// Cache for SushiFood. Element 0 is tested against null because Unity's overloaded ==
		/// makes a destroyed object equal null, so the prefabs are rebuilt once destroyed.
		/// </summary>
		static GameObject[] sushiFood;

		static partial void AddSushi(Dictionary<string, Action> table)
		{
			table["sm_init"] = () =>
			{
				new GameObject("BMFoodPrefabs").AddComponent<BMFoodPrefabs>().dishes = SushiFood();
				BMSoundManager sound = new GameObject("BMSoundManager").AddComponent<BMSoundManager>();
				// Clip names are passed in order, so each index in sounds and music is fixed by
				// its position here.
				sound.sounds = AudioSources(sound.transform, "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm");
				sound.music = AudioSources(sound.transform, "music_01", "gameplay_01");
				sound.mixer = new AudioMixer();
				new GameObject("BMApplicationData").AddComponent<BMApplicationData>();
				// The splash screen is built first so that the logo screen's nextScreen can point
				// at it.
				BMSplashScreen splash = Screen<BMSplashScreen>();
				Screen<BMLogoQuamelix>().nextScreen = splash;
			};
			table["sm_main_menu"] = () =>
			{
				BMMainMenuScreen menu = Screen<BMMainMenuScreen>();
				BMSettingsScreen settings = Screen<BMSettingsScreen>();
				// The credits screen hangs off settings, and both are hidden right after creation;
				// the menu keeps the reference to open settings later.
				settings.creditsScreen = Screen<BMCreditsScreen>();
				settings.creditsScreen.gameObject.SetActive(false);
				settings.gameObject.SetActive(false);
				menu.settingsScreen = settings;
				menu.onBackScreen = Screen<BMExitScreen>();
			};
			table["sm_menu_bar"] = () => Screen<BMMenuBar>();
			table["sm_level_select"] = () =>
			{
				BMSelectLevelScreen select = Screen<BMSelectLevelScreen>();
				SushiSprites(select.stars);
				// One item per level up to maxLevel, named from 1 (Level_1, Level_2, ...) while
				// indexed from 0.
				select.items = new BMSelectLevelItem[BMUserCareer.maxLevel];
				for (int i = 0; i < select.items.Length; i++)
				{
					GameObject item = new GameObject("Level_" + (i + 1));
					item.transform.SetParent(select.transform);
					select.items[i] = item.AddComponent<BMSelectLevelItem>();
					// Wire returns the button it was given, so the same call wires Play and stores
					// the button.
					select.items[i].button = Wire(item.AddComponent<Button>(), select.items[i], "Play");
					Fill(select.items[i]);
				}
			};
			table["sm_level_info"] = () =>
			{
				BMLevelInfoScreen info = Screen<BMLevelInfoScreen>();
				// SushiObjects fills arrays that already exist, so these arrays must already have
				// their length; the score scene below sizes its own to 3 first.
				SushiObjects(info.stars, info.transform);
				SushiObjects(info.starsEmpty, info.transform);
				SushiObjects(info.goalPointer, info.transform);
			};
			table["sm_loading"] = () => Screen<BMLoadingScreen>();
			table["sm_yesno"] = () => Screen<BMYesNoScreen>();
			table["sm_info_popup"] = () =>
			{
				BMInfoScreen popup = Screen<BMInfoScreen>();
				popup.mainObject = popup.gameObject;
				// Six icon slots are allocated, then each gets a new sprite.
				popup.spriteIcons = new Sprite[6];
				SushiSprites(popup.spriteIcons);
			};
			table["sm_congratulations"] = () => Screen<BMCongratulationsScreen>();
			table["sm_console"] = () => Console<BMConsoleScreen>();
			table["sm_food_upgrade"] = () =>
			{
				BMEquipmentScreen equipment = Screen<BMEquipmentScreen>();
				equipment.value1Bar = Child<BMUpgradeBar>(equipment.transform, "value1Bar");
				equipment.value2Bar = Child<BMUpgradeBar>(equipment.transform, "value2Bar");
				// The upgrade button is wired and moved under the default buy button; its text
				// moves under it next.
				Wire(equipment.upgradeButton, equipment, "Upgrade").transform.SetParent(equipment.defaultBuyBtn.transform);
				equipment.upgradeButtonText.transform.SetParent(equipment.upgradeButton.transform);
				equipment.value1AddText.transform.SetParent(equipment.value1Bar.transform);
				equipment.value2AddText.transform.SetParent(equipment.value2Bar.transform);
				BuyCandyBtn candy = Child<BuyCandyBtn>(equipment.candyBuyBtn.transform, "BuyCandyBtn");
				Wire(candy.GetComponent<Button>(), candy, "BuyCandy");
				// One placeholder per possible candy, under the candy button's fill bar.
				for (int i = 0; i < BMUserCareer.candyMaxNum; i++)
				{
					Placeholder(typeof(GameObject), "candy" + i, candy.fillBar);
				}
				BMEquipmentScroll equipmentScroll = Child<BMEquipmentScroll>(equipment.transform, "EquipmentScroll");
				equipment.equipmentScroll = equipmentScroll;
				// the cards in the shop's order: roller, candies, white tea, green tea, then the ingredients
				equipmentScroll.items = new BMEquipmentItem[BMEquipmentParam.eMax];
				for (int i = 0; i < equipmentScroll.items.Length; i++)
				{
					// Only the green and white tea positions swap ids. At position eGreenTea the
					// card gets eWhiteTea's id, and the reverse; every other position i keeps id
					// i.
					int id = i == BMEquipmentParam.eGreenTea ? BMEquipmentParam.eWhiteTea : (i == BMEquipmentParam.eWhiteTea ? BMEquipmentParam.eGreenTea : i);
					// The card is named from its id's XML name with "Equipment" removed.
					BMEquipmentItem item = Child<BMEquipmentItem>(equipmentScroll.transform, BMEquipmentParam.nameXML[id].Replace("Equipment", ""));
					item.gameObject.AddComponent<RectTransform>();
					item.icon.gameObject.AddComponent<Image>();
					item.equipmentParamID = id;
					// The button passes the card's position i to Active, not its swapped id.
					Wire(item.gameObject.AddComponent<Button>(), equipmentScroll, "Active", i);
					// The candies position gets 1 and any other position at or below eWhiteTea
					// gets 2; the rest get 0. Candies is tested first, so it wins even if eCandies
					// is below eWhiteTea.
					item.informationType = i == BMEquipmentParam.eCandies ? 1 : (i <= BMEquipmentParam.eWhiteTea ? 2 : 0);
					item.upgradeLevelSprite = Sprites(3);
					item.upgradeIcon = Sprites(4);
					equipmentScroll.items[i] = item;
				}

				BMDecorationScreen decoration = Screen<BMDecorationScreen>();
				decoration.waitingTimeBar = Child<BMUpgradeBar>(decoration.transform, "waitingTimeBar");
				decoration.tipAmountBar = Child<BMUpgradeBar>(decoration.transform, "tipAmountBar");
				decoration.bonsaiSprite = Sprites(4);
				decoration.lampUpgradeSprite = Sprites(4);
				decoration.boatUpgradeSprites = Sprites(4);
				Wire(decoration.upgradeButton, decoration, "Upgrade");
				decoration.upgradeButtonText.transform.SetParent(decoration.upgradeButton.transform);
				// the decoration cards share the list with the equipment cards; the tab shows the decoration's panel
				BMDecorationScroll decorationScroll = Screen<BMDecorationScroll>("DecorationScroll");
				decoration.decorationScroll = decorationScroll;
				decorationScroll.items = new BMUpgradeItem[BMDecorationParam.eMax];
				for (int i = 0; i < decorationScroll.items.Length; i++)
				{
					BMUpgradeItem item = Child<BMUpgradeItem>(decorationScroll.transform, BMDecorationParam.nameXML[i]);
					Wire(item.gameObject.AddComponent<Button>(), decorationScroll, "Active", i);
					item.gameObject.AddComponent<RectTransform>();
					item.decorationParamID = i;
					item.informationType = i;
					item.upgradeLevelSprite = Sprites(4);
					item.upgradeIcon = Sprites(4);
					item.icon = new RectTransform[4];
					item.iconBG = new RectTransform[4];
					item.availableIcon = new Image[4];
					for (int j = 0; j < 4; j++)
					{
						item.icon[j] = (RectTransform)Placeholder(typeof(RectTransform), "icon" + j, item.transform);
						item.icon[j].gameObject.AddComponent<Image>();
						// Wire returns the button, so each icon's button calls SelectIcon with
						// icon j and then Active with card i, in that order.
						Wire(Wire(item.icon[j].gameObject.AddComponent<Button>(), item, "SelectIcon", j), decorationScroll, "Active", i);
						item.iconBG[j] = (RectTransform)Placeholder(typeof(RectTransform), "iconBG" + j, item.transform);
						item.availableIcon[j] = (Image)Placeholder(typeof(Image), "available" + j, item.transform);
					}
					decorationScroll.items[i] = item;
				}
				// The two scrolls point at each other, and the decoration scroll reuses the
				// equipment scroll's info backgrounds rather than having its own.
				equipmentScroll.decorationScroll = decorationScroll;
				decorationScroll.equipmentScroll = equipmentScroll;
				decorationScroll.infoBG_food = equipmentScroll.infoBG_food;
				decorationScroll.infoBG_decoration = equipmentScroll.infoBG_decoration;

				BMTutorialEquipment equipmentTutorial = Child<BMTutorialEquipment>(equipment.transform, "BMTutorialEquipment");
				equipmentTutorial.upgradeButton = equipment.upgradeButton;
				// The equipment tutorial's selected card is the sushi roller.
				equipmentTutorial.selectOvenID = BMEquipmentParam.eSushiRoller;
				equipmentTutorial.ovenSelectCardText.transform.SetParent(equipmentTutorial.ovenSelectCard.transform);
				equipmentTutorial.ovenUpgradeText.transform.SetParent(equipmentTutorial.ovenUpgrade.transform);
				equipmentTutorial.congratulationBuyText.transform.SetParent(equipmentTutorial.congratulationScreen.transform);
				Wire(equipmentTutorial.congratulationScreen.transform, "OK", equipmentTutorial, "HideCongratulation");
				BMTutorialDecoration decorationTutorial = Child<BMTutorialDecoration>(decoration.transform, "BMTutorialDecoration");
				decorationTutorial.congratulationBuyText.transform.SetParent(decorationTutorial.congratulationScreen.transform);
				Wire(decorationTutorial.congratulationScreen.transform, "OK", decorationTutorial, "HideCongratulation");
				// The decoration screen starts hidden, so the food tab's equipment screen is what
				// shows first.
				decoration.gameObject.SetActive(false);

				UpgradeMenu menu = Screen<UpgradeMenu>();
				// The nested Wire calls chain on the same button: the food tab hides decoration,
				// then shows and enables equipment. The decoration tab does the reverse.
				Wire(Wire(Wire(menu.foodTabBtn, decoration, "HideScreen"), equipment, "ShowScreen"), equipment, "EnableScreen");
				Wire(Wire(Wire(menu.decorationTabBtn, equipment, "HideScreen"), decoration, "ShowScreen"), decoration, "EnableScreen");
			};
			table["sm_gameplay"] = () => SushiKitchen();
			table["sm_score"] = () =>
			{
				BMScoreScreen score = Screen<BMScoreScreen>();
				SushiSprites(score.ingredientsSprites);
				score.stars = new GameObject[3];
				score.starsEmpty = new GameObject[3];
				SushiObjects(score.stars, score.transform);
				SushiObjects(score.starsEmpty, score.transform);
			};
			table["sm_encyklopedia"] = () =>
			{
				// The description prefab is registered before the encyclopedia screen and its
				// content builder are created.
				UnityHost.AddResource("EncyklopediaDescription", SushiDescription());
				Screen<EncyklopediaScreen>();
				EncyklopediaContentBuilder builder = new GameObject("EncyklopediaContentBuilder").AddComponent<EncyklopediaContentBuilder>();
				Fill(builder);
				builder.content.AddComponent<RectTransform>();
			};
		}

		// The smallest kitchen that plays level 1: two seats with their cash places, a conveyor of three
		// tiles, the roller with four ingredient slots, rice and salmon, green tea, the candies, the trash.
		static void SushiKitchen()
		{
			GameObject[] food = SushiFood();
			BMMenuCard menuCard = new GameObject("BMMenuCard").AddComponent<BMMenuCard>();
			// The dish prefabs come first in the food array, so taking SushiMenu.Length items
			// leaves out the single ingredients.
			menuCard.dishes = food.Take(SushiMenu.Length).ToArray();
			new GameObject("Main Camera").AddComponent<Camera>();
			Transform kitchen = new GameObject("Kitchen").transform;
			BMHoldObject hold = kitchen.gameObject.AddComponent<BMHoldObject>();
			hold.scale = 1f;

			BMCustomerManager customers = Child<BMCustomerManager>(kitchen, "BMCustomerManager");
			customers.menuCard = menuCard;
			customers.differentCustomers = false;
			// Two wait spots at x = -3 and 0 match the two cash places built below. Customers
			// enter from x = -10 and leave toward x = 10.
			customers.waitPosition = new[] { new Vector2(-3f, 3f), new Vector2(0f, 3f) };
			customers.startPosition = new[] { new Vector2(-10f, 3f), new Vector2(-10f, 3f) };
			customers.endPosition = new[] { new Vector2(10f, 3f) };
			customers.moneyPlace = new BMPlaceStore[2];
			Transform cash = new GameObject("Cash").transform;
			cash.SetParent(kitchen);
			for (int i = 0; i < customers.moneyPlace.Length; i++)
			{
				// Places sit at x = -3 + 3i, so -3 and 0, under each wait spot at y = 1.5.
				customers.moneyPlace[i] = SushiPlace("Money_" + i, cash, BMStoreType.Money, new Vector3(-3f + 3f * i, 1.5f, 0f), menuCard);
			}
			customers.customers = new[] { SushiCustomer(menuCard) };
			// Both money prefabs have order id 0, cannot be ordered and hold no ingredients.
			customers.moneyPrefab = new[] { SushiContainer("Cash", 0, false, new BMIngredient[0]), SushiContainer("CashAndTip", 0, false, new BMIngredient[0]) };
			GameObject orderBackground = UnityHost.CreatePrefab("OrderBackground");
			Fill(orderBackground.AddComponent<BMOrderList>());
			customers.orderBackground = orderBackground;
			GameObject timer = UnityHost.CreatePrefab("CustomerTimer");
			Fill(timer.AddComponent<BMCustomerTimer>());
			customers.customerTimerPrefab = timer;
			customers.maleVoiceAngry = AudioSources(customers.transform, "male_angry");
			customers.maleVoiceHappy = AudioSources(customers.transform, "male_happy");
			customers.femaleVoiceAngry = AudioSources(customers.transform, "female_angry");
			customers.femaleVoiceHappy = AudioSources(customers.transform, "female_happy");

			BMGameplayManager manager = kitchen.gameObject.AddComponent<BMGameplayManager>();
			manager.customerManager = customers;

			MovingTable table = Child<MovingTable>(kitchen, "MovingTable");
			table.fullIndicator.AddComponent<Animator>();
			// The TileMove length is set before the tiles' animators play it.
			UnityHost.AnimationLengths["TileMove"] = 4f;
			MovingTableTile[] tiles = new MovingTableTile[3];
			for (int i = 0; i < tiles.Length; i++)
			{
				tiles[i] = Child<MovingTableTile>(table.tableTiles.transform, "Tile_" + i);
				tiles[i].transform.position = new Vector3(-4f + 1.5f * i, 0f, 0f);
				tiles[i].gameObject.AddComponent<SpriteRenderer>();
				// Start points 0, 1/3 and 2/3 of the lap space the three tiles evenly. Their x
				// positions are -4, -2.5 and -1.
				tiles[i].gameObject.AddComponent<Animator>().Play("TileMove", 0, i / (float)tiles.Length);
				tiles[i].customerManager = customers;
				tiles[i].sprites1 = Sprites(1);
				tiles[i].sprites2 = Sprites(1);
				tiles[i].sprites3 = Sprites(1);
				// Each tile gets a plate station of type MovingtableTilePlace at the tile's own
				// position, parented to the tile.
				BMPlaceStore place = SushiPlace("Place", tiles[i].transform, BMStoreType.Plate, tiles[i].transform.position, menuCard, typeof(MovingtableTilePlace));
			}

			SushiRoller roller = Child<SushiRoller>(kitchen, "SushiRoller");
			roller.transform.position = new Vector3(3f, -3f, 0f);
			roller.gameObject.AddComponent<BoxCollider2D>();
			roller.gameObject.AddComponent<Animator>();
			roller.gameObject.AddComponent<RollingSushiUpgradeManager>();
			roller.menuCard = menuCard;
			roller.movingTable = table;
			roller.failedDish = SushiContainer("FailedDish", 0, false, new[] { BMIngredient.Rice });
			roller.ingredientSlots = new List<BMPlaceStore>();
			for (int i = 0; i < 4; i++)
			{
				// SushiPlace sets position in world space after parenting, so the slots sit at
				// world x = 1.5 to 4.5, y = -1.5.
				roller.ingredientSlots.Add(SushiPlace("Slot_" + i, roller.transform, BMStoreType.Plate, new Vector3(1.5f + i, -1.5f, 0f), menuCard));
			}
			// Sources use these slot objects as their destinations.
			GameObject[] slots = roller.ingredientSlots.ConvertAll(x => x.gameObject).ToArray();
			// SushiSource finds its prefab by name, so "Rice" matches the ingredient prefab named
			// from BMIngredient.Rice.
			BMPlaceStore rice = SushiSource("Rice", kitchen, new Vector3(-4f, -4f, 0f), food, BMIngredient.Rice, menuCard, slots);
			BMPlaceStore salmon = SushiSource("Salmon", kitchen, new Vector3(-2.5f, -4f, 0f), food, BMIngredient.Salmon, menuCard, slots);

			Tea tea = (Tea)SushiPlace("GreenTea", kitchen, BMStoreType.Ingredient, new Vector3(0f, -4f, 0f), menuCard, typeof(Tea));
			Fill(tea);
			tea.gameObject.AddComponent<GreenTeaUpgradeManager>();
			tea.visible = true;
			// The tea station is visible but starts inactive; its cup prefab holds only GreenTea.
			tea.active = false;
			tea.prepareSpeed = 1f;
			tea.ingredient = SushiContainer("GreenTeaCup", 0, false, new[] { BMIngredient.GreenTea });

			CandyUpgradeManager candyManager = new GameObject("Candies").AddComponent<CandyUpgradeManager>();
			candyManager.transform.SetParent(kitchen);
			candyManager.candyList = new GameObject[BMUserCareer.candyMaxNum];
			GameObject candyPrefab = SushiContainer("Candy", 0, false, new[] { BMIngredient.Candies });
			Candy firstCandy = null;
			for (int i = 0; i < candyManager.candyList.Length; i++)
			{
				// One candy per candyMaxNum, stacked at x = 8 from y = 4 downward. Each holds one
				// non-infinite candy and shares a single prefab.
				Candy candy = (Candy)SushiPlace("Candy_" + i, candyManager.transform, BMStoreType.Ingredient, new Vector3(8f, 4f - i, 0f), menuCard, typeof(Candy));
				candy.visible = true;
				candy.infinite = false;
				candy.counter = 1;
				candy.ingredient = candyPrefab;
				candyManager.candyList[i] = candy.gameObject;
				// Keeps the first candy for the tutorial's candy step.
				firstCandy = firstCandy ?? candy;
			}

			BMTrash trash = (BMTrash)SushiPlace("Trash", kitchen, BMStoreType.Trash, new Vector3(-6f, -4f, 0f), menuCard, typeof(BMTrash));
			Fill(trash);
			trash.openFrames = Sprites(1);
			trash.closeFrames = Sprites(1);

			BMHudScreen hud = Screen<BMHudScreen>();
			hud.CustomerManager = customers;
			hud.progressTime.gameObject.AddComponent<RectTransform>();
			SushiObjects(hud.stars, hud.transform);
			SushiObjects(hud.starsEmpty, hud.transform);
			// Each HUD star placeholder, filled or empty, gets a RectTransform.
			foreach (GameObject star in hud.stars.Concat(hud.starsEmpty))
			{
				star.AddComponent<RectTransform>();
			}
			BMPauseScreen pause = Screen<BMPauseScreen>();
			SushiObjects(pause.stars, pause.transform);
			SushiObjects(pause.starsEmpty, pause.transform);
			SushiObjects(pause.goalPointer, pause.transform);
			pause.gameObject.SetActive(false);
			hud.pauseScreen = pause;

			BMTutorial tutorial = Child<BMTutorial>(kitchen, "BMTutorial");
			tutorial.customerManager = customers;
			// The tutorial's step fields are bound to this kitchen's stations: rice and salmon as
			// the first two sources, roller slots as plates, the conveyor and the cash holder for
			// the bake steps, the second cash place, the tea and the first candy.
			tutorial.takeCake_Cake = rice;
			tutorial.takeCake_Plate = roller.ingredientSlots[0];
			tutorial.createPizza_Ketchup = salmon;
			tutorial.createPizza_Plate = roller.ingredientSlots[1];
			tutorial.bakePizza_Plate = table;
			tutorial.bakePizza_Oven = cash.gameObject;
			tutorial.givePizza_Oven = roller.ingredientSlots[0];
			tutorial.takeMoney_Money = customers.moneyPlace[1];
			tutorial.giveJuice_Juice = tea;
			tutorial.giveCandy_source = firstCandy;
			BMTutorialInfo info = Child<BMTutorialInfo>(kitchen, "BMTutorialInfo");
			// Empty text arrays, not null.
			info.continueTexts = new Text[0];
			info.skipTexts = new Text[0];
			// Each info text is moved under the tutorial object for its step.
			info.welcomeText.transform.SetParent(tutorial.welcome.transform);
			info.takeCake.transform.SetParent(tutorial.takeCake.transform);
			info.createPizza.transform.SetParent(tutorial.createPizza.transform);
			info.bakePizza.transform.SetParent(tutorial.bakePizza.transform);
			info.waitOven.transform.SetParent(tutorial.loadingWheel.transform);
			info.burnPizza.transform.SetParent(tutorial.burnPizza.transform);
			info.givePizza.transform.SetParent(tutorial.givePizza.transform);
			info.giveJuice.transform.SetParent(tutorial.giveJuice.transform);
			info.takeMoney.transform.SetParent(tutorial.takeMoney.transform);
			info.customerTime.transform.SetParent(tutorial.customerTime.transform);
			info.tutorialCompleted.transform.SetParent(tutorial.completed.transform);
			info.upgradeNagScreen.transform.SetParent(tutorial.upgradeNagScreen.transform);
			info.juiceWait.transform.SetParent(tutorial.loadingWheelTea.transform);
			info.juicePour.transform.SetParent(tutorial.juicePour.transform);
			info.giveCandy.transform.SetParent(tutorial.giveCandy_tut.transform);

			SushiClipEvents clips = kitchen.gameObject.AddComponent<SushiClipEvents>();
			clips.roller = roller;
			clips.tiles = tiles;
			// The seat count comes from the cash places (2 here) and sets how many hand-off points
			// each tile lap has.
			clips.seats = customers.moneyPlace.Length;
			UnityHost.AddResource("MoneyChangeEffect", SushiMoneyEffect());
		}

		// A station of the kitchen: a BMPlaceStore (or the given subclass) with its collider.
		static BMPlaceStore SushiPlace(string name, Transform parent, BMStoreType type, Vector3 position, BMMenuCard menuCard, Type kind = null)
		{
			GameObject place = new GameObject(name);
			place.transform.SetParent(parent);
			place.transform.position = position;
			place.AddComponent<SpriteRenderer>();
			place.AddComponent<BoxCollider2D>();
			// With kind null the station is a plain BMPlaceStore; callers passing a subclass cast
			// the result back to it.
			BMPlaceStore store = (BMPlaceStore)place.AddComponent(kind ?? typeof(BMPlaceStore));
			store.type = type;
			store.menuCard = menuCard;
			// The list fields are set to empty arrays, not left null.
			store.destPlaceStore = new GameObject[0];
			store.AlternativePlates = new BMPlaceStore[0];
			store.requiredType = new GameObject[0];
			store.requiredState = new int[0];
			return store;
		}

		// An ingredient source: a tap puts its ingredient on the roller's first free slot.
		static BMPlaceStore SushiSource(string name, Transform parent, Vector3 position, GameObject[] food, BMIngredient ingredient, BMMenuCard menuCard, GameObject[] slots)
		{
			BMPlaceStore source = SushiPlace(name, parent, BMStoreType.Ingredient, position, menuCard);
			// Array.Find returns null when no prefab has the ingredient's name; the teas, for
			// example, have no single-ingredient prefab.
			source.ingredient = Array.Find(food, x => x.name == ingredient.ToString());
			source.destPlaceStore = slots;
			return source;
		}

		static GameObject SushiCustomer(BMMenuCard menuCard)
		{
			GameObject prefab = UnityHost.CreatePrefab("Customer");
			prefab.AddComponent<BoxCollider2D>();
			BMPlaceStore store = prefab.AddComponent<BMPlaceStore>();
			store.type = BMStoreType.Customer;
			store.menuCard = menuCard;
			store.destPlaceStore = new GameObject[0];
			BMCustomer customer = prefab.AddComponent<BMCustomer>();
			Fill(customer);
			customer.placeStore = store;
			customer.moveSpeed = 20f;
			customer.customerType = 1;
			customer.faces = Sprites(3);
			customer.animationsName = new[] { "eyes_idle", "eyes_look" };
			customer.eyes.AddComponent<SpriteRenderer>();
			// The eyes start in the first of the two animation names listed above.
			customer.eyes.AddComponent<Animator>().Play("eyes_idle");
			customer.eyesClsed.AddComponent<SpriteRenderer>();
			customer.eyesClsed.AddComponent<Animator>();
			return prefab;
		}

		static GameObject SushiMoneyEffect()
		{
			GameObject prefab = UnityHost.CreatePrefab("MoneyChangeEffect");
			Fill(prefab.AddComponent<MoneyChangeEffect>());
			return prefab;
		}

		// The events that the clips of the roller and the conveyor tiles carry, sent as the clips would:
		// the roll hides the slots' ingredients and makes the dish when it ends; a tile's lap passes the
		// seats one after another, each at its own point of the lap, and hands its dish on there.
		public class SushiClipEvents : MonoBehaviour
		{
			public SushiRoller roller;
			public MovingTableTile[] tiles;
			public int seats;
			/// <summary>
			/// Each tile's normalized time from the previous frame, used to detect which marks the
			/// tile crossed since then.
			/// </summary>
			float[] laps;

			void Start()
			{
				// Read in Start, after SushiKitchen has already started each tile at its offset.
				laps = Array.ConvertAll(tiles, x => x.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
			}

			void Update()
			{
				Animator rollAnimator = roller.GetComponent<Animator>();
				AnimatorStateInfo roll = rollAnimator.GetCurrentAnimatorStateInfo(0);
				// Switching straight to Idle makes this fire once per roll. Every slot's
				// ingredient is hidden before the dish is made.
				if (roll.IsName("SushiRoll") && roll.normalizedTime >= 1f)
				{
					rollAnimator.Play("Idle", 0, 0f);
					for (int i = 0; i < roller.ingredientSlots.Count; i++)
					{
						roller.OnAnimIngredientHide(i);
					}
					roller.OnAnimDonePreparing();
				}
				for (int i = 0; i < tiles.Length; i++)
				{
					Animator animator = tiles[i].GetComponent<Animator>();
					float time = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
					for (int seat = 0; seat < seats; seat++)
					{
						// With 2 seats the marks are 1/3 and 2/3; a tile moving from 0.30 to 0.35
						// crosses the first mark and passes its dish to seat 0.
						float mark = (seat + 1f) / (seats + 1f);
						// A hand-off needs the previous time below the mark and the current time
						// at or above it, so each mark fires once per lap.
						if (laps[i] < mark && time >= mark)
						{
							tiles[i].PassContainerToCustomer(seat);
						}
					}
					// The wrap is applied after the seat checks, e.g. 1.02 restarts the clip at
					// 0.02 and that value is stored, so the next frame compares within the new
					// lap.
					if (time >= 1f)
					{
						time -= 1f;
						animator.Play("TileMove", 0, time);
					}
					laps[i] = time;
				}
			}
		}

		// The dish and ingredient prefabs, made once a run and shared by the init scene's BMFoodPrefabs
		// and the gameplay's menu card.
		static GameObject[] SushiFood()
		{
			if (sushiFood != null && sushiFood[0] != null)
			{
				return sushiFood;
			}
			List<GameObject> food = new List<GameObject>();
			for (int i = 0; i < SushiMenu.Length; i++)
			{
				GameObject prefab = SushiContainer("Dish_" + (i + 1), i + 1, true, SushiMenu[i]);
				// Only tea rows are set to state 1.
				if (SushiMenu[i][0] != BMIngredient.Rice)
				{
					// a tea is ordered poured: its cup's next state
					prefab.GetComponent<BMFoodContainer>().state = 1;
				}
				food.Add(prefab);
			}
			// the single ingredients (the encyclopedia and the kitchen's sources use them)
			for (BMIngredient ingredient = BMIngredient.Rice; ingredient < BMIngredient.Count; ingredient++)
			{
				if (ingredient != BMIngredient.GreenTea && ingredient != BMIngredient.WhiteTea)
				{
					food.Add(SushiContainer(ingredient.ToString(), 100 + (int)ingredient, false, new[] { ingredient }));
				}
			}
			sushiFood = food.ToArray();
			return sushiFood;
		}

		static GameObject SushiContainer(string name, int orderID, bool canOrder, BMIngredient[] ingredients)
		{
			GameObject prefab = UnityHost.CreatePrefab(name);
			prefab.AddComponent<SpriteRenderer>().sprite = new Sprite();
			BMFoodContainer container = prefab.AddComponent<BMFoodContainer>();
			container.name = name;
			container.orderID = orderID;
			container.canOrder = canOrder;
			container.ingredients = ingredients;
			return prefab;
		}

		static GameObject SushiDescription()
		{
			GameObject prefab = UnityHost.CreatePrefab("EncyklopediaDescription");
			EncyklopediaContentDescription description = prefab.AddComponent<EncyklopediaContentDescription>();
			Fill(description);
			description.plusSigns = new List<Text>();
			description.ingredientImages = new List<Image>();
			description.ingredientLocks = new List<Image>();
			// Four ingredient images and locks, with three plus signs placed between them.
			for (int i = 0; i < 4; i++)
			{
				description.ingredientImages.Add((Image)Placeholder(typeof(Image), "ingredient" + i, prefab.transform));
				description.ingredientLocks.Add((Image)Placeholder(typeof(Image), "lock" + i, prefab.transform));
				if (i < 3)
				{
					description.plusSigns.Add((Text)Placeholder(typeof(Text), "plus" + i, prefab.transform));
				}
			}
			return prefab;
		}

		/// <summary>
		/// Fills the given array in place and returns that same array.
		/// </summary>
		static Sprite[] SushiSprites(Sprite[] sprites)
		{
			for (int i = 0; i < sprites.Length; i++)
			{
				sprites[i] = new Sprite();
			}
			return sprites;
		}

		/// <summary>
		/// Fills the existing array in place with placeholders named item0, item1, and so on, under
		/// the parent.
		/// </summary>
		static void SushiObjects(GameObject[] objects, Transform parent)
		{
			for (int i = 0; i < objects.Length; i++)
			{
				objects[i] = (GameObject)Placeholder(typeof(GameObject), "item" + i, parent);
			}
		}
	}
}
