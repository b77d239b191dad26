/*
 * Builds Breakfast's scenes from code. AddBreakfast puts one builder per scene name into the
 * table, and each builder creates its screen components and fills the fields their scripts read.
 * The br_init builder registers every BreakfastDishes row as a prefab under BreakfastDishesPath.
 * BreakfastGameplay loads the prefabs back from that path and looks dishes up by name, so br_init
 * must have run for those lookups to find anything. The gameplay and shop builders share small
 * helpers: BreakfastStation places a station, BreakfastPlate and BreakfastUpgradable add plates
 * and upgrade hooks, and BreakfastSprites, BreakfastLabel and BreakfastObjects make named sprites,
 * labels and placeholder children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalleNo;
using GalleNo.BreakfastManager;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		// Breakfast's dish prefabs (BMFoodPrefabs.dishesPath): orderID, state, ingredients.
		// Order 0 is an ingredient or a step that no customer orders; the level orders name the others.
		public const string BreakfastDishesPath = "br_dishes";

		/// <summary>
		/// Each row is name, orderID, state, then one or more BMIngredient values.
		/// BreakfastDishPrefabs unboxes the fields in that order, so a misplaced or non-int value
		/// throws InvalidCastException in br_init. The raw, plain and burnt forms of a food share
		/// their ingredients and differ only in orderID and state: raw_toast is 0/0, toast is 13/1
		/// and burnt_toast is 0/2, each with ToastBottomSide alone. The row names are also the keys
		/// that BreakfastGameplay's dish("…") calls look up.
		/// </summary>
		static readonly object[][] BreakfastDishes =
		{
			new object[] { "juice", 1, 1, BMIngredient.JuiceGlass },
			new object[] { "yoghurt", 2, 1, BMIngredient.MilkGlass },
			new object[] { "coffee", 3, 1, BMIngredient.CoffeeCup },
			new object[] { "tea", 4, 1, BMIngredient.TeaCup },
			new object[] { "butter_sandwich", 5, 0, BMIngredient.SandwichBottomSide, BMIngredient.ButterBread },
			new object[] { "jam_sandwich", 6, 0, BMIngredient.SandwichBottomSide, BMIngredient.JamBread },
			new object[] { "cottage_cheese_sandwich", 7, 0, BMIngredient.SandwichBottomSide, BMIngredient.CottageCheeseBread },
			new object[] { "tomato_sandwich", 8, 0, BMIngredient.SandwichBottomSide, BMIngredient.TomatoBread },
			new object[] { "ham_sandwich", 9, 0, BMIngredient.SandwichBottomSide, BMIngredient.HamBread },
			new object[] { "lettuce_sandwich", 10, 0, BMIngredient.SandwichBottomSide, BMIngredient.LettuceBread },
			new object[] { "fruit_sandwich", 11, 0, BMIngredient.SandwichBottomSide, BMIngredient.FruitBread },
			new object[] { "sugar_sandwich", 12, 0, BMIngredient.SandwichBottomSide, BMIngredient.PowderedSugarBread },
			new object[] { "toast", 13, 1, BMIngredient.ToastBottomSide },
			new object[] { "cheese_toast", 14, 0, BMIngredient.ToastBottomSide, BMIngredient.CheeseBread },
			new object[] { "ham_toast", 15, 0, BMIngredient.ToastBottomSide, BMIngredient.HamBread },
			new object[] { "tomato_toast", 16, 0, BMIngredient.ToastBottomSide, BMIngredient.TomatoBread },
			new object[] { "fried_egg", 17, 1, BMIngredient.FriedEgg },
			new object[] { "pancake", 18, 1, BMIngredient.Pancake },
			new object[] { "sausage", 19, 1, BMIngredient.FriedSausage },
			new object[] { "sugar_pancake", 20, 0, BMIngredient.Pancake, BMIngredient.PowderedSugarBread },
			new object[] { "fruit_pancake", 21, 0, BMIngredient.Pancake, BMIngredient.FruitBread },
			new object[] { "egg_toast", 22, 0, BMIngredient.ToastBottomSide, BMIngredient.FriedEgg },
			new object[] { "juice_glass", 0, 0, BMIngredient.JuiceGlass },
			new object[] { "yoghurt_glass", 0, 0, BMIngredient.MilkGlass },
			new object[] { "coffee_cup", 0, 0, BMIngredient.CoffeeCup },
			new object[] { "tea_cup", 0, 0, BMIngredient.TeaCup },
			new object[] { "bread", 0, 0, BMIngredient.SandwichBottomSide },
			new object[] { "raw_toast", 0, 0, BMIngredient.ToastBottomSide },
			new object[] { "burnt_toast", 0, 2, BMIngredient.ToastBottomSide },
			new object[] { "raw_egg", 0, 0, BMIngredient.FriedEgg },
			new object[] { "burnt_egg", 0, 2, BMIngredient.FriedEgg },
			new object[] { "raw_pancake", 0, 0, BMIngredient.Pancake },
			new object[] { "burnt_pancake", 0, 2, BMIngredient.Pancake },
			new object[] { "raw_sausage", 0, 0, BMIngredient.FriedSausage },
			new object[] { "burnt_sausage", 0, 2, BMIngredient.FriedSausage },
			new object[] { "butter", 0, 0, BMIngredient.ButterBread },
			new object[] { "powdered_sugar", 0, 0, BMIngredient.PowderedSugarBread },
			new object[] { "jam", 0, 0, BMIngredient.JamBread },
			new object[] { "cottage_cheese", 0, 0, BMIngredient.CottageCheeseBread },
			new object[] { "fruits", 0, 0, BMIngredient.FruitBread },
			new object[] { "tomato", 0, 0, BMIngredient.TomatoBread },
			new object[] { "ham", 0, 0, BMIngredient.HamBread },
			new object[] { "cheese", 0, 0, BMIngredient.CheeseBread },
			new object[] { "lettuce", 0, 0, BMIngredient.LettuceBread },
			new object[] { "gift_cookie", 0, 0, BMIngredient.GiftCookie },
		};

		/// <summary>
		/// Names of the audio sources br_init creates under the sound manager, in the order the
		/// sounds array holds them.
		/// </summary>
		static readonly string[] BreakfastSounds = { "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm" };
		/// <summary>
		/// The same for the music array, which gets its own sources under the same transform.
		/// </summary>
		static readonly string[] BreakfastMusic = { "music_01", "gameplay_01" };

		/// <summary>
		/// Each scene name maps to one builder. Assigning a key a second time replaces the earlier
		/// builder rather than adding another.
		/// </summary>
		static partial void AddBreakfast(Dictionary<string, Action> table)
		{
			table["br_init"] = () =>
			{
				// Registers the dish prefabs, then points BMFoodPrefabs.dishesPath at that same
				// path. The food list and the gameplay kitchen's Resources.LoadAll therefore read
				// one set of prefabs.
				BreakfastDishPrefabs();
				Screen<BMFoodPrefabs>().dishesPath = BreakfastDishesPath;
				BMSoundManager sound = Screen<BMSoundManager>();
				sound.sounds = AudioSources(sound.transform, BreakfastSounds);
				sound.music = AudioSources(sound.transform, BreakfastMusic);
				sound.mixer = new AudioMixer();
				Screen<BMApplicationData>();
				// The ads manager is a child of the sound manager's transform. GetField returns
				// null when AdsManager has no private instance field named gamesAdLimit, and
				// SetValue on that null throws NullReferenceException, so renaming the field
				// breaks this scene.
				AdsManager ads = Child<AdsManager>(sound.transform, "AdsManager");
				typeof(AdsManager).GetField("gamesAdLimit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads, 3);
				BMLogoQuamelix logo = Screen<BMLogoQuamelix>();
				// The logo's new Animator is told to play its out state. The splash is deactivated
				// and is set only as the logo's nextScreen, so it starts hidden.
				logo.gameObject.AddComponent<Animator>().Play("logoQuamelix_Out");
				BMSplashScreen splash = Screen<BMSplashScreen>();
				splash.gameObject.SetActive(false);
				logo.nextScreen = splash;
			};
			table["br_main_menu"] = () =>
			{
				// The settings, credits and exit screens are wired to the menu and then
				// deactivated, so they start hidden. The menu and exit screens point at each other
				// through onBackScreen, which lets each go back to the other.
				BMMainMenuScreen menu = Screen<BMMainMenuScreen>();
				BMSettingsScreen settings = Screen<BMSettingsScreen>();
				settings.mainMenuScreen = menu.gameObject;
				// Each icon pair is two plain sprites named on, then off.
				settings.musicIcons = BreakfastSprites("music_on", "music_off");
				settings.soundIcons = BreakfastSprites("sound_on", "sound_off");
				settings.creditsScreen = Screen<BMCreditsScreen>();
				settings.creditsScreen.gameObject.SetActive(false);
				settings.gameObject.SetActive(false);
				menu.settingsScreen = settings;
				BMExitScreen exit = Screen<BMExitScreen>();
				exit.onBackScreen = menu;
				exit.gameObject.AddComponent<Animator>();
				exit.gameObject.SetActive(false);
				menu.onBackScreen = exit;
				Panel(menu.newIngredient, menu.newIngredientText);
				// BreakfastLabel adds both a Text and the BMLangText, and only the BMLangText's
				// stringID is set here.
				BreakfastLabel<BMLangText>(menu.transform, "settings_label").stringID = "TID_SETTINGS";
			};
			table["br_menu_bar"] = () => Screen<BMMenuBar>();
			table["br_level_select"] = () =>
			{
				BMSelectLevelScreen screen = Screen<BMSelectLevelScreen>();
				// One card per level up to BMUserCareer.maxLevel, named Level_1 to Level_N. Each
				// card's own Button is wired to Play on the card's item and is stored as that
				// item's button.
				screen.items = new BMSelectLevelItem[BMUserCareer.maxLevel];
				for (int i = 0; i < screen.items.Length; i++)
				{
					GameObject card = new GameObject("Level_" + (i + 1));
					card.transform.SetParent(screen.transform);
					screen.items[i] = card.AddComponent<BMSelectLevelItem>();
					screen.items[i].button = Wire(card.AddComponent<Button>(), screen.items[i], "Play");
					Fill(screen.items[i]);
				}
			};
			table["br_level_info"] = () =>
			{
				BMLevelInfoScreen screen = Screen<BMLevelInfoScreen>();
				// Three placeholders each for star, star_empty and goal_pointer, named with
				// suffixes _1 to _3 by BreakfastObjects.
				screen.stars = BreakfastObjects(screen.transform, "star", 3);
				screen.starsEmpty = BreakfastObjects(screen.transform, "star_empty", 3);
				screen.goalPointer = BreakfastObjects(screen.transform, "goal_pointer", 3);
				Panel(screen.newIngredient, screen.newIngredientText);
				// Unlike the settings label, the Text component itself is given TID_PLAY as its
				// text.
				BreakfastLabel<BMUIText>(screen.transform, "play_label").GetComponent<Text>().text = "TID_PLAY";
			};
			table["br_loading"] = () => Screen<BMLoadingScreen>();
			table["br_yesno"] = () => Screen<BMYesNoScreen>();
			table["br_console"] = () => Console<BMConsoleScreen>();
			table["br_info_popup"] = () =>
			{
				BMInfoScreen screen = Screen<BMInfoScreen>();
				// Six empty icon slots. The popup's mainObject is its own GameObject.
				screen.spriteIcons = new Sprite[6];
				screen.mainObject = screen.gameObject;
			};
			table["br_congratulations"] = () => Screen<BMCongratulationsScreen>();
			table["br_gameplay"] = BreakfastGameplay;
			table["br_food_upgrade"] = BreakfastFoodShop;
			table["br_decoration"] = BreakfastInteriorShop;
			table["br_score"] = () =>
			{
				BMScoreScreen screen = Screen<BMScoreScreen>();
				// ingredientPanel goes into the first Panel call as one of newIngredient's items.
				// The second call then gives it the name and icon, so this order of the two calls
				// matters.
				Panel(screen.newIngredient, screen.newIngredientText, screen.ingredientInfoText, screen.ingredientPanel);
				Panel(screen.ingredientPanel.gameObject, screen.ingredientName, screen.ingredientIcon);
				// A Button is added to each existing button object, and each calls the named
				// method on the score screen.
				Wire(screen.playButton.AddComponent<Button>(), screen, "Play");
				Wire(screen.restartButton.AddComponent<Button>(), screen, "Restart");
				Wire(screen.homeButton.AddComponent<Button>(), screen, "Home");
				screen.stars = BreakfastObjects(screen.transform, "star", 3);
				screen.starsEmpty = BreakfastObjects(screen.transform, "star_empty", 3);
			};
		}

		// The smallest kitchen that plays the levels: two customer places, juice, yoghurt, bread and butter,
		// a plate, the trash, the toaster with toast and cheese, the frying pan with pancakes, cookies.
		static void BreakfastGameplay()
		{
			// The camera sits at z = -10, in front of the stations, which all sit at z = 0.
			new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
			// Loads the prefabs br_init registered. Array.Find gives null when no prefab has the
			// name, and that null is stored wherever dish(...) is assigned.
			GameObject[] dishes = Resources.LoadAll<GameObject>(BreakfastDishesPath);
			Func<string, GameObject> dish = name => Array.Find(dishes, d => d.name == name);

			// The menu card gets every loaded dish, including the order-0 ingredient and step
			// prefabs.
			BMMenuCard menuCard = new GameObject("MenuCard").AddComponent<BMMenuCard>();
			menuCard.dishes = dishes;
			BMHoldObject hold = new GameObject("HoldObject").AddComponent<BMHoldObject>();
			hold.scale = 1f;
			hold.layerID = 300;

			// The manager's only customer prefab. Its BMPlaceStore is typed Customer and starts
			// with an empty destination list.
			GameObject customer = UnityHost.CreatePrefab("customer");
			customer.AddComponent<BoxCollider2D>();
			BMCustomer customerComponent = customer.AddComponent<BMCustomer>();
			customerComponent.placeStore = customer.AddComponent<BMPlaceStore>();
			customerComponent.placeStore.type = BMStoreType.Customer;
			customerComponent.placeStore.destPlaceStore = new GameObject[0];
			customerComponent.bodySprite = Child<SpriteRenderer>(customer.transform, "body");
			customerComponent.headSprite = Child<SpriteRenderer>(customer.transform, "head");
			customerComponent.faceSprite = Child<SpriteRenderer>(customer.transform, "face");
			customerComponent.eyes = Child<SpriteRenderer>(customer.transform, "eyes").gameObject;
			customerComponent.eyes.AddComponent<Animator>();
			customerComponent.eyesClsed = Child<SpriteRenderer>(customer.transform, "eyes_closed").gameObject;
			customerComponent.eyesClsed.AddComponent<Animator>();
			// Three faces, in the order happy, waiting and angry.
			customerComponent.faces = BreakfastSprites("face_happy", "face_waiting", "face_angry");
			customerComponent.animationsName = new[] { "eyes_idle", "eyes_look" };
			customerComponent.moveSpeed = 20f;
			customerComponent.customerType = 1;

			BMCustomerManager customers = new GameObject("CustomerManager").AddComponent<BMCustomerManager>();
			customers.menuCard = menuCard;
			customers.differentCustomers = false;
			customers.customers = new[] { customer };
			// Index 0 and 1 are the two customer places. Customers wait at (-2, 2) and (2, 2),
			// start and end at x = -8 or 8 on their own side, and have money stations at (-2, 0)
			// and (2, 0) directly below.
			customers.waitPosition = new[] { new Vector2(-2f, 2f), new Vector2(2f, 2f) };
			customers.startPosition = new[] { new Vector2(-8f, 2f), new Vector2(8f, 2f) };
			customers.endPosition = new[] { new Vector2(-8f, 2f), new Vector2(8f, 2f) };
			customers.moneyPlace = new[] { BreakfastStation<BMPlaceStore>("money_1", -2f, 0f, BMStoreType.Money, null), BreakfastStation<BMPlaceStore>("money_2", 2f, 0f, BMStoreType.Money, null) };
			// Plain money and money with a tip. BreakfastFood gives each only a sprite renderer
			// and an empty ingredient list.
			customers.moneyPrefab = new[] { BreakfastFood("money"), BreakfastFood("money_tip") };
			customers.orderBackground = UnityHost.CreatePrefab("order");
			customers.orderBackground.AddComponent<BMOrderList>().orderBakground = customers.orderBackground.AddComponent<SpriteRenderer>();
			customers.customerTimerPrefab = UnityHost.CreatePrefab("customer_timer");
			customers.customerTimerPrefab.AddComponent<BMCustomerTimer>().timeProgress = customers.customerTimerPrefab.AddComponent<Image>();
			customers.gameplayCanvas = new GameObject("GameplayCanvas");
			// Each voice list holds a single audio source.
			customers.maleVoiceAngry = AudioSources(customers.transform, new[] { "male_angry" });
			customers.maleVoiceHappy = AudioSources(customers.transform, new[] { "male_happy" });
			customers.femaleVoiceAngry = AudioSources(customers.transform, new[] { "female_angry" });
			customers.femaleVoiceHappy = AudioSources(customers.transform, new[] { "female_happy" });

			// The drink stations hand out the glass, not the ordered drink. juice gives
			// juice_glass (order 0, state 0), while customers order juice (order 1, state 1),
			// which has the same JuiceGlass ingredient.
			DrinkDevice juice = BreakfastStation<DrinkDevice>("juice", -6f, -4f, BMStoreType.Ingredient, dish("juice_glass"));
			juice.visible = true;
			juice.menuCard = menuCard;
			juice.AnimationObject = (GameObject)Placeholder(typeof(GameObject), "pouring", juice.transform);
			// Each drink kind has its own upgrade manager, keyed by its equipment id and holding
			// its one device.
			DrinkDeviceUpgradeManager drinks = new GameObject("DrinkDevices").AddComponent<DrinkDeviceUpgradeManager>();
			drinks.Equipment = BMEquipmentParam.EquipmentId.DrinkJuice;
			drinks.Devices = new[] { juice.gameObject };
			DrinkDevice yoghurt = BreakfastStation<DrinkDevice>("yoghurt", -8f, -4f, BMStoreType.Ingredient, dish("yoghurt_glass"));
			yoghurt.visible = true;
			yoghurt.menuCard = menuCard;
			yoghurt.AnimationObject = (GameObject)Placeholder(typeof(GameObject), "pouring", yoghurt.transform);
			DrinkDeviceUpgradeManager yoghurts = new GameObject("YoghurtDevices").AddComponent<DrinkDeviceUpgradeManager>();
			yoghurts.Equipment = BMEquipmentParam.EquipmentId.DrinkYoghurt;
			yoghurts.Devices = new[] { yoghurt.gameObject };

			// Bread and butter sit left of the plate at y = -4. Bread has double-tap support, and
			// the plate is its only destination.
			BMPlaceStore bread = BreakfastStation<BMPlaceStore>("bread", -4f, -4f, BMStoreType.Ingredient, dish("bread"));
			BMPlaceStore butter = BreakfastStation<BMPlaceStore>("butter", -2f, -4f, BMStoreType.Ingredient, dish("butter"));
			BMPlaceStore plate = BreakfastStation<BMPlaceStore>("plate", 0f, -4f, BMStoreType.Plate, null);
			plate.menuCard = menuCard;
			// Lists the raw and burnt toast and pancake prefabs. BreakfastPlate copies this array
			// reference to plates 2 to 4, so changing an element changes it for all four plates.
			plate.IgnoredObjectsWithState = new[] { dish("raw_toast"), dish("burnt_toast"), dish("raw_pancake"), dish("burnt_pancake") };
			bread.hasDoubleTapSupport = true;
			bread.destPlaceStore = new[] { plate.gameObject };
			TrashDevice trash = BreakfastStation<TrashDevice>("trash", 6f, -4f, BMStoreType.Trash, null);
			trash.AnimationRenderer = trash.gameObject.AddComponent<SpriteRenderer>();
			// The trash gets its own sprite renderer for animation and empty open and closed
			// sprite arrays.
			trash.SpritesOpenState = new Sprite[0];
			trash.SpritesClosedState = new Sprite[0];

			// The toast station hands out raw_toast, and the toaster accepts only raw_toast in
			// state 0 through onlyRequired with matching requiredType and requiredState.
			BMPlaceStore toast = BreakfastStation<BMPlaceStore>("toast", -4f, -6f, BMStoreType.Ingredient, dish("raw_toast"));
			BMPlaceStore cheese = BreakfastStation<BMPlaceStore>("cheese", -2f, -6f, BMStoreType.Ingredient, dish("cheese"));
			// The toaster sits under a "toasters" group object. The upgrade manager is given that
			// group, not the device itself.
			GameObject toasters = new GameObject("toasters");
			ToasterDevice toaster = BreakfastStation<ToasterDevice>("toaster", 0f, -6f, BMStoreType.Plate, null);
			toaster.transform.SetParent(toasters.transform);
			toaster.menuCard = menuCard;
			toaster.onlyRequired = true;
			toaster.requiredType = new[] { dish("raw_toast") };
			toaster.requiredState = new[] { 0 };
			toaster.otherDevices = new ToasterDevice[0];
			ToasterDeviceUpgradeManager toasterDevices = new GameObject("ToasterDevices").AddComponent<ToasterDeviceUpgradeManager>();
			toasterDevices.Toasters = new[] { toasters };

			BMPlaceStore pancake = BreakfastStation<BMPlaceStore>("pancake", 2f, -6f, BMStoreType.Ingredient, dish("raw_pancake"));
			FryingPanDevice pan = BreakfastStation<FryingPanDevice>("frying_pan", 4f, -6f, BMStoreType.Plate, null);
			// Fill runs before DoorObject is dereferenced on the next line, so swapping the two
			// lines would read the field before Fill has run.
			Fill(pan);
			pan.DoorObject.AddComponent<SpriteRenderer>();
			pan.menuCard = menuCard;
			pan.onlyRequired = true;
			// The pan takes three raw foods with a single state entry of 0. Its burnt prefabs are
			// the three burnt_ rows, each with state 2.
			pan.requiredType = new[] { dish("raw_pancake"), dish("raw_egg"), dish("raw_sausage") };
			pan.requiredState = new[] { 0 };
			pan.BurntFriedEgg = dish("burnt_egg");
			pan.BurntFriedPancake = dish("burnt_pancake");
			pan.BurntFriedSausage = dish("burnt_sausage");
			FryingPanDeviceUpgradeManager pans = new GameObject("FryingPans").AddComponent<FryingPanDeviceUpgradeManager>();
			pans.Devices = new[] { pan.gameObject };

			CandyUpgradeManager candies = new GameObject("Candies").AddComponent<CandyUpgradeManager>();
			candies.candyList = new GameObject[BMUserCareer.candyMaxNum];
			// One cookie station per candy slot, spaced 0.5 apart from x = -6 along y = -8. For
			// example, cookie_1 is at -6 and cookie_3 at -5. Each hands out gift_cookie with
			// counter 1 and infinite turned off.
			for (int i = 0; i < candies.candyList.Length; i++)
			{
				Candy candy = BreakfastStation<Candy>("cookie_" + (i + 1), -6f + i * 0.5f, -8f, BMStoreType.Ingredient, dish("gift_cookie"));
				candy.infinite = false;
				candy.counter = 1;
				candies.candyList[i] = candy.gameObject;
			}

			// The kitchen manager takes each station as a GameObject, each given an empty
			// BMKitchenUpgrade by BreakfastUpgradable. Plates 2 to 4 are new plates at y = -2 (x =
			// 0, 1.5 and 3) that copy the first plate's menu card and ignored list.
			BMKitchenUpgradeManager kitchen = new GameObject("KitchenUpgrades").AddComponent<BMKitchenUpgradeManager>();
			kitchen.DevicePlate1 = BreakfastUpgradable(plate);
			kitchen.DevicePlate2 = BreakfastUpgradable(BreakfastPlate("plate_2", 0f, -2f, plate));
			kitchen.DevicePlate3 = BreakfastUpgradable(BreakfastPlate("plate_3", 1.5f, -2f, plate));
			kitchen.DevicePlate4 = BreakfastUpgradable(BreakfastPlate("plate_4", 3f, -2f, plate));
			kitchen.BreadSandwich = BreakfastUpgradable(bread);
			kitchen.AddonButter = BreakfastUpgradable(butter);
			kitchen.BreadToast = BreakfastUpgradable(toast);
			kitchen.AddonCheese = BreakfastUpgradable(cheese);
			kitchen.FriedPancake = BreakfastUpgradable(pancake);

			BMGameplayManager gameplay = new GameObject("GameplayManager").AddComponent<BMGameplayManager>();
			gameplay.customerManager = customers;
			gameplay.fireworks = new GameObject("fireworks");
			// The fireworks object holds a single placeholder child named firework.
			Placeholder(typeof(GameObject), "firework", gameplay.fireworks.transform);

			// The pause screen is built and deactivated before the HUD is pointed at it.
			BMPauseScreen pause = Screen<BMPauseScreen>();
			pause.stars = BreakfastObjects(pause.transform, "star", 3);
			pause.starsEmpty = BreakfastObjects(pause.transform, "star_empty", 3);
			pause.goalPointer = BreakfastObjects(pause.transform, "goal_pointer", 3);
			pause.gameObject.SetActive(false);
			BMHudScreen hud = Screen<BMHudScreen>();
			hud.pauseScreen = pause;
			hud.CustomerManager = customers;
			hud.stars = BreakfastObjects(hud.transform, "star", 3);
			hud.starsEmpty = BreakfastObjects(hud.transform, "star_empty", 3);
			// Both star arrays get a RectTransform after BreakfastObjects has created them.
			foreach (GameObject star in hud.stars.Concat(hud.starsEmpty))
			{
				star.AddComponent<RectTransform>();
			}

			BMTutorialInfo texts = Screen<BMTutorialInfo>("TutorialTexts");
			texts.continueTexts = new Text[0];
			texts.skipTexts = new Text[0];
			BMTutorial tutorial = new GameObject("BMTutorial").AddComponent<BMTutorial>();
			// Only these five tutorial texts get a BMLangText with a string id; the rest are used
			// as BMTutorialInfo provides them.
			texts.welcomeText.gameObject.AddComponent<BMLangText>().stringID = "TID_TUTORIAL_1";
			texts.tutorialCompleted.gameObject.AddComponent<BMLangText>().stringID = "TID_TUTORIAL_8";
			texts.burnPizza.gameObject.AddComponent<BMLangText>().stringID = "TID_TUTORIAL_9";
			texts.customerTime.gameObject.AddComponent<BMLangText>().stringID = "TID_TUTORIAL_10";
			texts.upgradeNagScreen.gameObject.AddComponent<BMLangText>().stringID = "TID_TUTORIAL_12";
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
			tutorial.screen_IceMelting = texts.screen_IceMelting.gameObject;
			// Each pair is a BMTutorial field suffix and a string id. For Toaster_2, the loop
			// creates a label named Toaster_2 under the texts, gives it TID_TUTORIAL_TOASTER_2 and
			// stores its GameObject in screen_Toaster_2. GetField(string) searches only public
			// members, so a missing field gives null and SetValue throws NullReferenceException.
			// Each Init step shares its string id with step 1, and both Finish steps use
			// TID_TUTORIAL_8.
			foreach (string[] step in new[] { new[] { "Toaster_Init", "TID_TUTORIAL_TOASTER_1" }, new[] { "Toaster_1", "TID_TUTORIAL_TOASTER_1" }, new[] { "Toaster_2", "TID_TUTORIAL_TOASTER_2" },
				new[] { "Toaster_3", "TID_TUTORIAL_TOASTER_3" }, new[] { "Toaster_4", "TID_TUTORIAL_TOASTER_4" }, new[] { "Toaster_5", "TID_TUTORIAL_TOASTER_5" }, new[] { "Toaster_Finish", "TID_TUTORIAL_8" },
				new[] { "FryingPan_Init", "TID_TUTORIAL_FRYINGPAN_1" }, new[] { "FryingPan_1", "TID_TUTORIAL_FRYINGPAN_1" }, new[] { "FryingPan_2", "TID_TUTORIAL_FRYINGPAN_2" },
				new[] { "FryingPan_3", "TID_TUTORIAL_FRYINGPAN_3" }, new[] { "FryingPan_4", "TID_TUTORIAL_FRYINGPAN_4" }, new[] { "FryingPan_Finish", "TID_TUTORIAL_8" } })
			{
				BMLangText label = BreakfastLabel<BMLangText>(texts.transform, step[0]);
				label.stringID = step[1];
				typeof(BMTutorial).GetField("screen_" + step[0]).SetValue(tutorial, label.gameObject);
			}
			// The tutorial's pizza-named targets are mapped to breakfast stations: bread fills the
			// cake slot, butter the ketchup slot, and the first plate every plate and oven slot.
			// The money target is the second customer's money station.
			tutorial.customerManager = customers;
			tutorial.takeCake_Cake = bread;
			tutorial.takeCake_Plate = plate;
			tutorial.createPizza_Ketchup = butter;
			tutorial.createPizza_Plate = plate;
			tutorial.bakePizza_Plate = plate;
			tutorial.bakePizza_Oven = plate;
			tutorial.givePizza_Oven = plate;
			tutorial.takeMoney_Money = customers.moneyPlace[1];
			tutorial.giveJuice_Juice = juice;
			tutorial.place_Toaster = new BMPlaceStore[] { toaster };
			tutorial.place_Toast = toast;
			tutorial.place_Plate = plate;
			tutorial.place_Cheese = cheese;
			tutorial.place_FryingPan = pan;
			tutorial.place_Pancake = pancake;
		}

		// The food shop's cards, in the order the info popups point at (1 bread, 2 butter, 7 cheese, 12 plates):
		// equipment, what its bar shows (the candy card shows none of them), upgrade levels.
		static readonly object[][] BreakfastShopItems =
		{
			new object[] { BMEquipmentParam.EquipmentId.DrinkJuice, 0, 4 },
			new object[] { BMEquipmentParam.EquipmentId.BreadSandwich, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.AddonButter, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.DrinkYoghurt, 0, 4 },
			new object[] { BMEquipmentParam.EquipmentId.DrinkCoffee, 0, 4 },
			new object[] { BMEquipmentParam.EquipmentId.DrinkTea, 0, 4 },
			new object[] { BMEquipmentParam.EquipmentId.AddonJam, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.AddonCheese, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.BreadToast, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.AddonCottageCheese, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.AddonTomato, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.AddonHam, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.DevicePlate, 1, 4 },
			new object[] { BMEquipmentParam.EquipmentId.AddonLettuce, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.AddonFruits, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.AddonPowderedSugar, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.FriedPancake, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.FriedEgg, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.FriedSausage, 0, 3 },
			new object[] { BMEquipmentParam.EquipmentId.DeviceToaster, 2, 4 },
			new object[] { BMEquipmentParam.EquipmentId.DeviceFryingPan, 1, 4 },
			new object[] { BMEquipmentParam.EquipmentId.GiftCookie, 3, 1 },
		};

		static void BreakfastFoodShop()
		{
			// The two value bars are separate objects named value1_bar and value2_bar.
			BMEquipmentScreen screen = Screen<BMEquipmentScreen>();
			screen.value1Bar = Screen<BMUpgradeBar>("value1_bar");
			screen.value2Bar = Screen<BMUpgradeBar>("value2_bar");
			screen.equipmentScroll = Screen<BMEquipmentScroll>();
			screen.equipmentScroll.gameObject.AddComponent<RectTransform>();
			// One card per BreakfastShopItems row, in row order. The row index is the card's index
			// in items and the number its button passes to Active.
			screen.equipmentScroll.items = new BMEquipmentItem[BreakfastShopItems.Length];
			for (int i = 0; i < BreakfastShopItems.Length; i++)
			{
				// The card is named after the enum value, for example item_DrinkJuice.
				GameObject card = new GameObject("item_" + BreakfastShopItems[i][0]);
				card.transform.SetParent(screen.equipmentScroll.transform);
				card.AddComponent<RectTransform>();
				// A newIngredient child holding a new_1_txt Text becomes the card's new-equipment
				// marker.
				GameObject newIngredient = new GameObject("newIngredient");
				newIngredient.transform.SetParent(card.transform);
				Child<Text>(newIngredient.transform, "new_1_txt");
				BMEquipmentItem item = card.AddComponent<BMEquipmentItem>();
				item.newEquipment = newIngredient;
				item.equipmentParamID = (BMEquipmentParam.EquipmentId)BreakfastShopItems[i][0];
				// Columns 1 and 2 must hold boxed ints, because the unboxing casts throw
				// InvalidCastException for any other type.
				item.informationType = (GalleNo.BreakfastManager.Share.EquipmentProgressKind)(int)BreakfastShopItems[i][1];
				int levels = (int)BreakfastShopItems[i][2];
				item.upgradeLevelSprite = new Sprite[levels];
				// A row with 4 levels gets 4 empty level sprites and 5 icons named DrinkJuice_0 to
				// DrinkJuice_4, always one icon more than levels.
				item.upgradeIcon = BreakfastSprites(Enumerable.Range(0, levels + 1).Select(l => item.equipmentParamID + "_" + l).ToArray());
				// Fill runs before item.icon is dereferenced on the next line.
				Fill(item);
				item.icon.gameObject.AddComponent<Image>();
				screen.equipmentScroll.items[i] = item;
				Wire(card.AddComponent<Button>(), screen.equipmentScroll, "Active", i);
			}
			// The upgrade button is moved under the default buy button before its panel and click
			// target are set.
			screen.upgradeButton.transform.SetParent(screen.defaultBuyBtn.transform);
			Panel(screen.upgradeButton.gameObject, screen.upgradeButtonText);
			Panel(screen.value1Bar.gameObject, screen.value1AddText);
			Panel(screen.value2Bar.gameObject, screen.value2AddText);
			Wire(screen.upgradeButton, screen, "Upgrade");
			BuyCandyBtn candy = screen.candyBuyBtn.AddComponent<BuyCandyBtn>();
			Fill(candy);
			// GetComponent<Button>() returns null if no Button is on candyBuyBtn by this point.
			Wire(candy.GetComponent<Button>(), candy, "BuyCandy");
			// The fill bar gets one placeholder per candy, named candy_1 onward. Its count is the
			// same BMUserCareer.candyMaxNum that sizes the gameplay cookie stations.
			BreakfastObjects(candy.fillBar, "candy", BMUserCareer.candyMaxNum);
			BMTutorialEquipment tutorial = Screen<BMTutorialEquipment>();
			tutorial.upgradeButton = screen.upgradeButton;
			Panel(tutorial.ovenSelectCard, tutorial.ovenSelectCardText);
			Panel(tutorial.ovenUpgrade, tutorial.ovenUpgradeText);
			Panel(tutorial.congratulationScreen, tutorial.congratulationBuyText);
			// Holds the row index of DeviceFryingPan, which is 20 with the table as it stands.
			// FindIndex gives -1 if that row is removed.
			tutorial.selectOvenID = Array.FindIndex(BreakfastShopItems, item => (BMEquipmentParam.EquipmentId)item[0] == BMEquipmentParam.EquipmentId.DeviceFryingPan);
		}

		// The interior shop's cards: decoration, kind (0 sequential, 2 counter, 3 tables).
		static readonly int[][] BreakfastInteriorItems =
		{
			new[] { BMDecorationParam.eChair, 0 },
			new[] { BMDecorationParam.eWall, 0 },
			new[] { BMDecorationParam.ePlant, 0 },
			new[] { BMDecorationParam.eLamp, 0 },
			new[] { BMDecorationParam.eKitchenCounter, 2 },
			new[] { BMDecorationParam.eKitchenTables, 3 },
		};

		static void BreakfastInteriorShop()
		{
			BMDecorationScreen screen = Screen<BMDecorationScreen>();
			// Two bars, plus four counter and four table sprites numbered 1 to 4.
			screen.waitingTimeBar = Screen<BMUpgradeBar>("waiting_time_bar");
			screen.tipAmountBar = Screen<BMUpgradeBar>("tip_amount_bar");
			screen.counterSprite = BreakfastSprites("counter_1", "counter_2", "counter_3", "counter_4");
			screen.tableSprite = BreakfastSprites("tables_1", "tables_2", "tables_3", "tables_4");
			screen.decorationScroll = Screen<BMDecorationScroll>();
			screen.decorationScroll.gameObject.AddComponent<RectTransform>();
			// One card per BreakfastInteriorItems row. The row index is the number each card's
			// buttons pass to Active.
			screen.decorationScroll.items = new BMUpgradeItem[BreakfastInteriorItems.Length];
			Wire(screen.upgradeButton, screen, "Upgrade");
			Panel(screen.upgradeButton.gameObject, screen.upgradeButtonText);
			Panel(screen.waitingTimeBar.gameObject, screen.waitingTimeValueText);
			Panel(screen.tipAmountBar.gameObject, screen.tipAmountValueText);
			for (int i = 0; i < BreakfastInteriorItems.Length; i++)
			{
				// nameXML is indexed by the decoration id in column 0, so the card for eChair is
				// item_ followed by that entry.
				GameObject card = new GameObject("item_" + BMDecorationParam.nameXML[BreakfastInteriorItems[i][0]]);
				card.transform.SetParent(screen.decorationScroll.transform);
				card.AddComponent<RectTransform>();
				BMUpgradeItem item = card.AddComponent<BMUpgradeItem>();
				Fill(item);
				item.decorationParamID = BreakfastInteriorItems[i][0];
				item.informationType = BreakfastInteriorItems[i][1];
				// Every card gets four level sprites, four icons and four icon backgrounds, found
				// as children icon_1..4 and icon_bg_1..4.
				item.upgradeLevelSprite = new Sprite[4];
				item.upgradeIcon = BreakfastSprites("level_1", "level_2", "level_3", "level_4");
				item.icon = new RectTransform[4];
				item.iconBG = new RectTransform[4];
				// Kind 0 leaves availableIcon empty, so the j check below skips availability
				// images and icon buttons. For kinds 2 and 3, each of the four icons gets
				// available_1..4 and its own button.
				item.availableIcon = new Image[item.informationType == 0 ? 0 : 4];
				for (int j = 0; j < 4; j++)
				{
					item.icon[j] = Child<Image>(card.transform, "icon_" + (j + 1)).GetComponent<RectTransform>();
					item.iconBG[j] = Child<Image>(card.transform, "icon_bg_" + (j + 1)).GetComponent<RectTransform>();
					if (j < item.availableIcon.Length)
					{
						item.availableIcon[j] = Child<Image>(card.transform, "available_" + (j + 1));
						// The inner Wire returns the icon's button, and the outer Wire adds a
						// second target to it. One click on icon j therefore reaches both
						// SelectIcon(j) on the item and Active(i) on the scroll.
						Wire(Wire(item.icon[j].gameObject.AddComponent<Button>(), item, "SelectIcon", j), screen.decorationScroll, "Active", i);
					}
				}
				screen.decorationScroll.items[i] = item;
				// The card body also calls Active with its index, so clicking a card and clicking
				// one of its icons both select card i.
				Wire(card.AddComponent<Button>(), screen.decorationScroll, "Active", i);
			}
			BMTutorialDecoration tutorial = Screen<BMTutorialDecoration>();
			Panel(tutorial.congratulationScreen, tutorial.congratulationBuyText);
		}

		// A food prefab holding only its look (money, and dishes the code builds).
		static GameObject BreakfastFood(string name)
		{
			// Used for money and money_tip. Unlike the dish rows, it is not passed to AddResource
			// under BreakfastDishesPath, so it stays out of that path.
			GameObject prefab = UnityHost.CreatePrefab(name);
			prefab.AddComponent<SpriteRenderer>();
			BMFoodContainer food = prefab.AddComponent<BMFoodContainer>();
			food.ingredients = new BMIngredient[0];
			return prefab;
		}

		// A kitchen station at (x, y) that takes the pointer.
		static T BreakfastStation<T>(string name, float x, float y, BMStoreType type, GameObject ingredient) where T : BMPlaceStore
		{
			GameObject station = new GameObject(name);
			station.transform.position = new Vector3(x, y, 0f);
			station.AddComponent<BoxCollider2D>();
			station.AddComponent<SpriteRenderer>();
			// Every station starts with empty required, state and destination arrays rather than
			// nulls. Callers replace them where the station needs them.
			T store = station.AddComponent<T>();
			store.type = type;
			store.ingredient = ingredient;
			store.requiredType = new GameObject[0];
			store.requiredState = new int[0];
			store.destPlaceStore = new GameObject[0];
			return store;
		}

		static BMPlaceStore BreakfastPlate(string name, float x, float y, BMPlaceStore like)
		{
			// Copies the menu card and the IgnoredObjectsWithState array reference from like, so
			// all plates built from one plate share a single array.
			BMPlaceStore plate = BreakfastStation<BMPlaceStore>(name, x, y, BMStoreType.Plate, null);
			plate.menuCard = like.menuCard;
			plate.IgnoredObjectsWithState = like.IgnoredObjectsWithState;
			return plate;
		}

		static GameObject BreakfastUpgradable(BMPlaceStore station)
		{
			// Adds a BMKitchenUpgrade with no upgrade levels and returns the station's GameObject,
			// which is the type the kitchen manager's fields take.
			station.gameObject.AddComponent<BMKitchenUpgrade>().upgradeLevels = new GameObject[0];
			return station.gameObject;
		}

		// Registers the dish prefabs where BMFoodPrefabs loads them.
		static void BreakfastDishPrefabs()
		{
			foreach (object[] dish in BreakfastDishes)
			{
				GameObject prefab = UnityHost.CreatePrefab((string)dish[0]);
				prefab.AddComponent<SpriteRenderer>();
				BMFoodContainer food = prefab.AddComponent<BMFoodContainer>();
				food.name = (string)dish[0];
				food.orderID = (int)dish[1];
				// canOrder follows orderID: juice (1) can be ordered, while juice_glass (0)
				// cannot.
				food.canOrder = food.orderID > 0;
				food.state = (int)dish[2];
				// The row length minus the three leading fields. butter_sandwich has 5 entries, so
				// it gets 2 ingredients.
				food.ingredients = new BMIngredient[dish.Length - 3];
				for (int i = 3; i < dish.Length; i++)
				{
					food.ingredients[i - 3] = (BMIngredient)dish[i];
				}
				// The key is the path plus the row name, for example br_dishes/juice, so names
				// must be unique for each prefab to get its own key.
				UnityHost.AddResource(BreakfastDishesPath + "/" + dish[0], prefab);
			}
		}

		/// <summary>
		/// Each call creates new Sprite objects that carry only their names, so two calls with the
		/// same names give distinct sprites.
		/// </summary>
		static Sprite[] BreakfastSprites(params string[] names)
		{
			Sprite[] sprites = new Sprite[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				sprites[i] = new Sprite();
				sprites[i].name = names[i];
			}
			return sprites;
		}

		// A text label of the screen, with its translating component T.
		static T BreakfastLabel<T>(Transform parent, string name) where T : Component
		{
			GameObject label = new GameObject(name);
			label.transform.SetParent(parent);
			label.AddComponent<Text>();
			return label.AddComponent<T>();
		}

		/// <summary>
		/// Creates count placeholders under parent, named name_1 to name_count. A count of 0 gives
		/// an empty array.
		/// </summary>
		static GameObject[] BreakfastObjects(Transform parent, string name, int count)
		{
			GameObject[] objects = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				objects[i] = (GameObject)Placeholder(typeof(GameObject), name + "_" + (i + 1), parent);
			}
			return objects;
		}
	}
}
