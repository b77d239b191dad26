/*
 * Builds the pizza game's scenes for the host. AddPizza registers one builder per PMScenesList
 * scene in the table. Each builder makes that scene's screens, stores and customers with Screen,
 * Child, Fill and the other shared helpers, and wires buttons to handlers so typed commands can
 * press them. PizzaDishes turns PizzaMenu into dish prefabs once. The food prefab screen, the menu
 * card and the ovens share those prefabs, and the ovens and the juice store look them up by names
 * such as "dish_2_0". Fill only replaces null fields, so a field set before Fill keeps its value,
 * and the placeholders Fill makes can be adjusted afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GalleNo.PizzaManager;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		// The dishes of the menu: order id (0 = not ordered by itself), state (0 raw, 1 baked, 2 burnt), ingredients.
		// Orders in pm_level_orders name the ids; the pizzas are ordered baked, the juice once its store has made it.
		static readonly object[][] PizzaMenu =
		{
			new object[] { 1, 3, new[] { PMIngredient.eJuice } },
			new object[] { 0, 0, new[] { PMIngredient.eThinCake, PMIngredient.eSauce } },
			Pizza(2, PMIngredient.eSauce),
			Pizza(3, PMIngredient.eSauce, PMIngredient.eCheese),
			Pizza(4, PMIngredient.eSauce, PMIngredient.eCheese, PMIngredient.eMeat),
			Pizza(5, PMIngredient.eSauce, PMIngredient.eMozzarelle),
			Pizza(6, PMIngredient.eSauce, PMIngredient.eCheese, PMIngredient.eTomatoes),
			Pizza(7, PMIngredient.eSauce, PMIngredient.eCheese, PMIngredient.eMushroom),
			new object[] { 8, 3, new[] { PMIngredient.eThinCake, PMIngredient.eSauce, PMIngredient.eCheese } },
			Pizza(9, PMIngredient.eSauce, PMIngredient.eCheese, PMIngredient.eArugula),
			Pizza(10, PMIngredient.eSauce, PMIngredient.eCheese, PMIngredient.eCheese2),
			Pizza(11, PMIngredient.eSauce, PMIngredient.eCheese, PMIngredient.eShrimps),
			Pizza(12, PMIngredient.eSauce, PMIngredient.eCheese, PMIngredient.ePepper),
			Pizza(13, PMIngredient.eSauce, PMIngredient.eCheese, PMIngredient.eOnion),
			Pizza(14, PMIngredient.eSauce, PMIngredient.eCheese, PMIngredient.eOlives),
		};

		// A pizza on the round crust; state 3 stands for "raw, baked (the ordered one) and burnt".
		static object[] Pizza(int orderID, params PMIngredient[] toppings)
		{
			// The crust comes first, then the toppings. For example, Pizza(3, eSauce, eCheese)
			// gives [eBase, eSauce, eCheese] with order id 3 and state 3.
			PMIngredient[] ingredients = new PMIngredient[toppings.Length + 1];
			ingredients[0] = PMIngredient.eBase;
			toppings.CopyTo(ingredients, 1);
			return new object[] { orderID, 3, ingredients };
		}

		/// <summary>
		/// Cache for PizzaDishes. It stays set across scene loads, so every scene gets the same
		/// prefab instances.
		/// </summary>
		static GameObject[] pizzaDishes;

		// The dish prefabs, made once: assets survive scene loads.
		public static GameObject[] PizzaDishes()
		{
			// Rebuilds only when the cache is empty or its first prefab compares equal to null, as
			// a destroyed Unity object does.
			if (pizzaDishes != null && pizzaDishes[0] != null)
			{
				return pizzaDishes;
			}
			List<GameObject> dishes = new List<GameObject>();
			foreach (object[] dish in PizzaMenu)
			{
				int orderID = (int)dish[0];
				int states = (int)dish[1];
				PMIngredient[] ingredients = (PMIngredient[])dish[2];
				// A menu entry with state 3 yields three prefabs (raw, baked and burnt). Any other
				// state yields only the prefab for that state. For example, {1, 3, juice} gives
				// dish_1_0, dish_1_1 and dish_1_2, while {0, 0, thin crust and sauce} gives only
				// dish_0_0.
				for (int state = 0; state < 3; state++)
				{
					if (states != 3 && state != states)
					{
						continue;
					}
					// For three-state entries only the baked copy carries the order id, so
					// dish_2_1 has order id 2 and dish_2_0 and dish_2_2 have 0. A single-state
					// entry can be ordered only if its id is above zero.
					bool ordered = states == 3 ? state == 1 : orderID > 0;
					// Names follow "dish_<id>_<state>", which is the key PizzaDish searches for.
					// Changing this format breaks the oven and juice lookups in the Gameplay
					// builder.
					dishes.Add(Food("dish_" + orderID + "_" + state, ordered ? orderID : 0, ordered, state, ingredients));
				}
			}
			pizzaDishes = dishes.ToArray();
			return pizzaDishes;
		}

		static GameObject PizzaDish(string name)
		{
			// Returns null when no prefab has that name, for example a state that the menu entry
			// does not produce.
			return Array.Find(PizzaDishes(), dish => dish.name == name);
		}

		/// <summary>
		/// With no ingredients given (the cash prefabs), the params array is empty rather than
		/// null.
		/// </summary>
		static GameObject Food(string name, int orderID, bool canOrder, int state, params PMIngredient[] ingredients)
		{
			GameObject food = UnityHost.CreatePrefab(name);
			food.AddComponent<SpriteRenderer>().sprite = new Sprite();
			PMFoodContainer container = food.AddComponent<PMFoodContainer>();
			container.name = name;
			container.orderID = orderID;
			container.canOrder = canOrder;
			container.state = state;
			container.ingredients = ingredients;
			return food;
		}

		// Fills the public arrays of art and placeholders that are null or hold nulls: sprites, objects, renderers, sounds.
		static void FillArrays(Component component, int count)
		{
			// Only public instance array fields are considered. Non-array fields, including lists,
			// have no element type and are skipped at the next check.
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type element = field.FieldType.GetElementType();
				// Allowed element types are Sprite, GameObject and concrete-or-abstract components
				// from the engine's own assembly. Arrays of the game's own component types are
				// left alone.
				if (element == null || !(element == typeof(Sprite) || element == typeof(GameObject) || (typeof(Component).IsAssignableFrom(element) && IsEngineType(element))))
				{
					continue;
				}
				Array array = (Array)field.GetValue(component);
				// Only the first slot is checked, so an array whose first entry is set is kept as
				// it is, even if later entries are null.
				if (array != null && array.Length > 0 && array.GetValue(0) != null)
				{
					continue;
				}
				// A non-empty array keeps its length. A null or empty array gets count entries.
				// For example, a null Sprite[] with count 4 becomes 4 new sprites, and a Sprite[3]
				// of nulls stays at length 3.
				array = Array.CreateInstance(element, array != null && array.Length > 0 ? array.Length : count);
				for (int i = 0; i < array.Length; i++)
				{
					// GameObject and component entries become children named after the field plus
					// the index, such as "faces0". Sprites are free-standing.
					UnityEngine.Object item = Placeholder(element, field.Name + i, component.transform);
					// GameObject entries also receive a RectTransform.
					if (item is GameObject)
					{
						((GameObject)item).AddComponent<RectTransform>();
					}
					array.SetValue(item, i);
				}
				field.SetValue(component, array);
			}
		}

		/// <summary>
		/// The default count of 4 sizes every null or empty art array of the screen. The Score
		/// scene asks for 3.
		/// </summary>
		static T PizzaScreen<T>(int count = 4) where T : Component
		{
			T screen = Screen<T>();
			FillArrays(screen, count);
			return screen;
		}

		/// <summary>
		/// Every store array is set to an empty array so code iterating it finds no entries instead
		/// of null. PizzaCustomer does the same for its own store.
		/// </summary>
		static T PizzaStore<T>(string name, PMStoreType type, float x, float y, PMMenuCard menuCard) where T : PMPlaceStore
		{
			GameObject place = new GameObject(name);
			place.transform.position = new Vector3(x, y, 0f);
			place.AddComponent<SpriteRenderer>();
			T store = place.AddComponent<T>();
			store.type = type;
			store.menuCard = menuCard;
			store.requiredType = new GameObject[0];
			store.requiredState = new int[0];
			store.orders = new GameObject[0];
			store.destPlaceStore = new GameObject[0];
			store.searchInPlaceStore = new PMPlaceStore[0];
			return store;
		}

		/// <summary>
		/// The customer is a prefab holding a Customer-type store and the PMCustomer that walks it.
		/// </summary>
		static GameObject PizzaCustomer(int id)
		{
			GameObject customer = UnityHost.CreatePrefab("customer" + id);
			PMPlaceStore store = customer.AddComponent<PMPlaceStore>();
			store.type = PMStoreType.Customer;
			store.requiredType = new GameObject[0];
			store.requiredState = new int[0];
			store.orders = new GameObject[0];
			store.destPlaceStore = new GameObject[0];
			store.searchInPlaceStore = new PMPlaceStore[0];
			PMCustomer person = customer.AddComponent<PMCustomer>();
			person.placeStore = store;
			person.moveSpeed = 10f;
			// customerType alternates with the id: ids 0, 1 and 2 give types 1, 2 and 1.
			person.customerType = 1 + id % 2;
			person.animationsName = new[] { "eyes_idle", "eyes_look" };
			// The eyes are created before Fill, so Fill leaves these two fields alone.
			person.eyes = Child<SpriteRenderer>(customer.transform, "eyes").gameObject;
			person.eyes.AddComponent<Animator>();
			person.eyesClsed = Child<SpriteRenderer>(customer.transform, "eyesClosed").gameObject;
			person.eyesClsed.AddComponent<Animator>();
			Fill(person);
			// These lines must follow Fill, which creates the bodySprite and headSprite
			// placeholders they set a sprite on.
			person.bodySprite.sprite = new Sprite();
			person.headSprite.sprite = new Sprite();
			person.faces = Sprites(4);
			return customer;
		}

		static GameObject PizzaPrefab<T>(string name) where T : Component
		{
			GameObject prefab = UnityHost.CreatePrefab(name);
			Fill(prefab.AddComponent<T>());
			return prefab;
		}

		static partial void AddPizza(Dictionary<string, Action> table)
		{
			// Init wires the start-up chain. The splash screen starts hidden, the logo screen
			// points to it as its next screen, and the logo's out animation is played.
			table[PMScenesList.Init] = () =>
			{
				Screen<PMFoodPrefabs>().dishes = PizzaDishes();

				PMSoundManager sound = Screen<PMSoundManager>();
				sound.sounds = AudioSources(sound.transform, "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm");
				sound.music = AudioSources(sound.transform, "music_01", "gameplay_01");
				sound.mixer = new AudioMixer();

				Screen<PMApplicationData>();

				PMSplashScreen splash = Screen<PMSplashScreen>();
				splash.HideScreen();
				PMLogoQuamelix logo = Screen<PMLogoQuamelix>();
				logo.nextScreen = splash;
				logo.gameObject.AddComponent<Animator>().Play("logoQuamelix_Out");
			};

			table[PMScenesList.MainMenu] = () =>
			{
				// The settings and credits screens start disabled and hidden, so only the main
				// menu shows when the scene loads. The menu reaches settings, and settings reaches
				// credits.
				PMMainMenuScreen menu = Screen<PMMainMenuScreen>();
				PMSettingsScreen settings = Screen<PMSettingsScreen>();
				settings.musicIcons = Sprites(2);
				settings.soundIcons = Sprites(2);
				PMCreditsScreen credits = Screen<PMCreditsScreen>();
				settings.creditsScreen = credits;
				// Putting the text under its panel makes it show and hide together with the panel.
				menu.newIngredientText.transform.SetParent(menu.newIngredient.transform);
				menu.settingsScreen = settings;
				settings.DisableScreen();
				settings.HideScreen();
				credits.DisableScreen();
				credits.HideScreen();
			};

			table[PMScenesList.MenuBar] = () =>
			{
				Screen<PMMenuBar>().exitButtonSprites = Sprites(2);
			};

			table[PMScenesList.LevelSelect] = () =>
			{
				PMSelectLevelScreen select = Screen<PMSelectLevelScreen>();
				select.stars = Sprites(4);
				// One card per level, named "Level1" to "LevelN", so "tap Level3" presses the
				// third card's button.
				select.items = new PMSelectLevelItem[PMUserCareer.maxLevel];
				for (int i = 0; i < select.items.Length; i++)
				{
					GameObject card = new GameObject("Level" + (i + 1));
					card.transform.SetParent(select.transform);
					PMSelectLevelItem item = card.AddComponent<PMSelectLevelItem>();
					// The button is wired before Fill, so Fill keeps it instead of adding a
					// placeholder. The button calls the item's Play with no argument.
					item.button = Wire(card.AddComponent<Button>(), item, "Play");
					Fill(item);
					select.items[i] = item;
				}
			};

			table[PMScenesList.LevelInfo] = () =>
			{
				PMLevelInfoScreen info = Screen<PMLevelInfoScreen>();
				// This produces children named star0 to star2, starEmpty0 to starEmpty2 and
				// goalPointer0 to goalPointer2.
				info.stars = Children(info.transform, "star", 3);
				info.starsEmpty = Children(info.transform, "starEmpty", 3);
				info.goalPointer = Children(info.transform, "goalPointer", 3);
				info.newIngredientText.transform.SetParent(info.newIngredient.transform);
			};

			table[PMScenesList.Loading] = () => Screen<PMLoadingScreen>();

			table[PMScenesList.YesNo] = () =>
			{
				PMYesNoScreen yesNo = Screen<PMYesNoScreen>();
				yesNo.mainObject = yesNo.gameObject;
			};

			// Adds buttons Digit0 to Digit9, each calling AddValue with its digit.
			table[PMScenesList.Console] = () => Console<PMConsoleScreen>();

			table[PMScenesList.InfoPopup] = () =>
			{
				PMInfoScreen info = Screen<PMInfoScreen>();
				info.mainObject = info.gameObject;
				info.spriteIcons = Sprites(4);
			};

			table[PMScenesList.Congratulations] = () => Screen<PMCongratulationsScreen>();

			table[PMScenesList.Gameplay] = () =>
			{
				// The camera sits at z = -10, in front of the stores at z = 0.
				new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
				PMMenuCard menuCard = Screen<PMMenuCard>();
				menuCard.dishes = PizzaDishes();
				Screen<PMHoldObject>().scale = 1f;

				// the kitchen of level 1: crust, ketchup, a plate, two ovens (the second bought later), juice and the trash
				PMPlaceStore cake = PizzaStore<PMPlaceStore>("Cake", PMStoreType.Creator, -6f, -3f, menuCard);
				cake.ingredient = Food("crust", 0, false, 0, PMIngredient.eBase);
				PMPlaceStore ketchup = PizzaStore<PMPlaceStore>("Ketchup", PMStoreType.Creator, -4f, -3f, menuCard);
				ketchup.ingredient = Food("ketchup", 0, false, 0, PMIngredient.eSauce);
				PMPlaceStore plate = PizzaStore<PMPlaceStore>("Plate", PMStoreType.Plate, -2f, -3f, menuCard);
				plate.gameObject.AddComponent<PMKitchenUpgrade>().upgradeLevels = new GameObject[0];
				PMOven[] ovens = new PMOven[2];
				for (int i = 0; i < ovens.Length; i++)
				{
					// Ovens sit at x = 1 + 2i, so Oven1 is at x = 1 and Oven2 is at x = 3.
					PMOven oven = PizzaStore<PMOven>("Oven" + (i + 1), PMStoreType.Plate, 1f + 2f * i, -3f, menuCard);
					// Ovens accept the raw round sauce pizza and the raw thin crust with sauce,
					// and only in state 0.
					oven.requiredType = new[] { PizzaDish("dish_2_0"), PizzaDish("dish_0_0") };
					oven.requiredState = new[] { 0 };
					oven.door = Child<SpriteRenderer>(oven.transform, "door").gameObject;
					oven.burntRound = Food("burnt_round", 0, false, 2, PMIngredient.eBase);
					oven.burntSquare = Food("burnt_square", 0, false, 2, PMIngredient.eThinCake);
					// Fill runs after door and the burnt prefabs are set, so it only fills the
					// oven's remaining null fields.
					Fill(oven);
					ovens[i] = oven;
				}
				PMJuice juice = PizzaStore<PMJuice>("Juice", PMStoreType.Creator, 5f, -3f, menuCard);
				juice.visible = true;
				// The juice store hands out the raw juice prefab, dish_1_0.
				juice.ingredient = PizzaDish("dish_1_0");
				juice.prepareSpeed = 0.5f;
				juice.juice_anim = Placeholder(typeof(GameObject), "juice_anim", juice.transform) as GameObject;
				PMTrash trash = PizzaStore<PMTrash>("Trash", PMStoreType.Trash, 7f, -3f, menuCard);
				trash.trashAnimSpeed = 10f;
				Fill(trash);
				// FillArrays runs after Fill and gives the trash's empty art arrays three entries
				// each.
				FillArrays(trash, 3);

				PMCustomerManager customers = PizzaScreen<PMCustomerManager>();
				customers.menuCard = menuCard;
				customers.moneyPlace = new[] { PizzaStore<PMPlaceStore>("Money1", PMStoreType.Money, -2f, 5f, menuCard), PizzaStore<PMPlaceStore>("Money2", PMStoreType.Money, 2f, 5f, menuCard) };
				// The wait, start and end positions are parallel to moneyPlace: index 0 is the
				// left side and index 1 is the right side.
				customers.waitPosition = new[] { new Vector2(-2f, 3f), new Vector2(2f, 3f) };
				customers.startPosition = new[] { new Vector2(-12f, 3f), new Vector2(12f, 3f) };
				customers.endPosition = new[] { new Vector2(-12f, 3f), new Vector2(12f, 3f) };
				// Three customer prefabs. Their alternating types come from PizzaCustomer.
				customers.customers = new[] { PizzaCustomer(0), PizzaCustomer(1), PizzaCustomer(2) };
				customers.moneyPrefab = new[] { Food("cash", 0, false, 0), Food("cash_tip", 0, false, 0) };
				customers.orderBackground = PizzaPrefab<PMOrderList>("order");
				customers.customerTimerPrefab = PizzaPrefab<PMCustomerTimer>("customer_timer");

				PMTutorial tutorial = Screen<PMTutorial>();
				tutorial.customerManager = customers;
				// The tutorial's store fields are assigned before Fill, so Fill does not replace
				// them with blanks. The plate serves three of the steps, and the money step uses
				// the right-hand money place.
				tutorial.takeCake_Cake = cake;
				tutorial.takeCake_Plate = plate;
				tutorial.createPizza_Ketchup = ketchup;
				tutorial.createPizza_Plate = plate;
				tutorial.bakePizza_Plate = plate;
				tutorial.bakePizza_Oven = ovens[0];
				tutorial.givePizza_Oven = ovens[0];
				tutorial.takeMoney_Money = customers.moneyPlace[1];
				tutorial.giveJuice_Juice = juice;
				Fill(tutorial);
				PMTutorialInfo info = tutorial.gameObject.AddComponent<PMTutorialInfo>();
				// The popups and texts arrays are parallel. Each PMTutorialInfo field named by
				// texts[i] receives a Text child of popups[i] with the same name. For example,
				// index 4 puts "waitOven" under the loadingWheel popup.
				GameObject[] popups = { tutorial.welcome, tutorial.takeCake, tutorial.createPizza, tutorial.bakePizza, tutorial.loadingWheel, tutorial.burnPizza,
					tutorial.givePizza, tutorial.giveJuice, tutorial.takeMoney, tutorial.customerTime, tutorial.completed };
				string[] texts = { "welcomeText", "takeCake", "createPizza", "bakePizza", "waitOven", "burnPizza", "givePizza", "giveJuice", "takeMoney", "customerTime", "tutorialCompleted" };
				for (int i = 0; i < popups.Length; i++)
				{
					// Each name must be a public field of PMTutorialInfo, or GetField returns null
					// and SetValue throws.
					typeof(PMTutorialInfo).GetField(texts[i]).SetValue(info, Child<Text>(popups[i].transform, texts[i]));
				}

				PMGameplayManager gameplay = Screen<PMGameplayManager>();
				gameplay.customerManager = customers;
				// Adds firework0 to firework2 under the fireworks object that Screen's Fill
				// created.
				Children(gameplay.fireworks.transform, "firework", 3);

				PMHudScreen hud = PizzaScreen<PMHudScreen>();
				hud.CustomerManager = customers;
				PMPauseScreen pause = PizzaScreen<PMPauseScreen>();
				hud.pauseScreen = pause;
				// The pause screen starts disabled and hidden until the HUD opens it.
				pause.DisableScreen();
				pause.HideScreen();

				PMKitchenUpgradeManager kitchen = Screen<PMKitchenUpgradeManager>();
				kitchen.plate1_1 = plate.gameObject;
				PMOvenUpgradeManager ovenLook = PizzaScreen<PMOvenUpgradeManager>();
				ovenLook.ovenPlate = new[] { ovens[0].gameObject, ovens[1].gameObject };
				// All four juice entries point to the same juice store.
				PizzaScreen<PMJuiceUpgradeManager>().juice = new[] { juice.gameObject, juice.gameObject, juice.gameObject, juice.gameObject };
				PizzaScreen<PMKitchenDecorationManager>();
				PizzaScreen<PMInteriorUpgradeManager>();
			};

			table[PMScenesList.Score] = () =>
			{
				PMScoreScreen score = PizzaScreen<PMScoreScreen>(3);
				// The icon and name go inside the ingredient panel, and the panel and texts go
				// inside the new-ingredient object, so hiding that object hides them all.
				score.ingredientPanel.SetParent(score.newIngredient.transform);
				score.ingredientIcon.transform.SetParent(score.ingredientPanel);
				score.ingredientName.transform.SetParent(score.ingredientPanel);
				score.ingredientInfoText.transform.SetParent(score.newIngredient.transform);
				score.newIngredientText.transform.SetParent(score.newIngredient.transform);
			};

			table[PMScenesList.FoodUpgrade] = () =>
			{
				PMEquipmentScreen screen = Screen<PMEquipmentScreen>();
				// The upgrade button here is the placeholder that Screen's Fill created. Wiring it
				// adds a listener calling Upgrade and registers it for "tap Upgrade".
				Wire(screen.upgradeButton, screen, "Upgrade");
				screen.upgradeButtonText.transform.SetParent(screen.upgradeButton.transform);
				screen.value1Bar = Child<PMUpgradeBar>(screen.transform, "value1Bar");
				screen.value2Bar = Child<PMUpgradeBar>(screen.transform, "value2Bar");
				PMEquipmentScroll scroll = Child<PMEquipmentScroll>(screen.transform, "PMEquipmentScroll");
				scroll.gameObject.AddComponent<RectTransform>();
				screen.equipmentScroll = scroll;
				// the cards in the shop's order: plates and ovens show portions, the food its price
				int[] cards = { PMEquipmentParam.ePlate1, PMEquipmentParam.ePlate2, PMEquipmentParam.eOvenNum, PMEquipmentParam.eCake1,
					PMEquipmentParam.eKetchup, PMEquipmentParam.eCheese, PMEquipmentParam.eSalami, PMEquipmentParam.eMozarella,
					PMEquipmentParam.eTomatoes, PMEquipmentParam.eChampignone, PMEquipmentParam.eCake2, PMEquipmentParam.eSpinach,
					PMEquipmentParam.eBacon, PMEquipmentParam.eShrimps, PMEquipmentParam.ePepper, PMEquipmentParam.eOnion,
					PMEquipmentParam.eOlives, PMEquipmentParam.eJuice };
				// The names array is parallel to cards, 18 entries each, and gives each card
				// object its name.
				string[] names = { "Plates", "ServingPlates", "Ovens", "ThickCrust", "Ketchup", "Cheese", "Salami", "Mozzarella", "Tomatoes",
					"Champignons", "ThinCrust", "Spinach", "Bacon", "Shrimps", "Pepper", "Onion", "Olives", "Juice" };
				scroll.items = new PMEquipmentItem[cards.Length];
				for (int i = 0; i < cards.Length; i++)
				{
					GameObject card = new GameObject(names[i]);
					card.transform.SetParent(scroll.transform);
					card.AddComponent<RectTransform>();
					// Each card calls the scroll's Active with its index. For example, the fourth
					// card, "ThickCrust", is pressed by "tap ThickCrust" or "tap Active 3".
					Wire(card.AddComponent<Button>(), scroll, "Active", i);
					PMEquipmentItem item = card.AddComponent<PMEquipmentItem>();
					item.equipmentParamID = cards[i];
					// Index 0 to 2 are the Plates, ServingPlates and Ovens cards.
					item.informationType = i < 3 ? 1 : 0;
					item.icon = Child<Image>(card.transform, "icon").GetComponent<RectTransform>();
					item.iconBG = Child<Image>(card.transform, "iconBG").GetComponent<RectTransform>();
					Fill(item);
					item.upgradeLevelSprite = Sprites(4);
					item.upgradeIcon = Sprites(5);
					scroll.items[i] = item;
				}
				PMTutorialEquipment tutorial = Child<PMTutorialEquipment>(screen.transform, "PMTutorialEquipment");
				tutorial.ovenSelectCardText.transform.SetParent(tutorial.ovenSelectCard.transform);
				tutorial.ovenUpgradeText.transform.SetParent(tutorial.ovenUpgrade.transform);
				tutorial.congratulationBuyText.transform.SetParent(tutorial.congratulationScreen.transform);
				tutorial.upgradeButton = screen.upgradeButton;
				// Index 2 is the "Ovens" card in the cards array.
				tutorial.selectOvenID = 2;
			};

			table[PMScenesList.Decoration] = () =>
			{
				PMDecorationScreen screen = Screen<PMDecorationScreen>();
				Wire(screen.upgradeButton, screen, "Upgrade");
				screen.upgradeButtonText.transform.SetParent(screen.upgradeButton.transform);
				screen.waitingTimeBar = Child<PMUpgradeBar>(screen.transform, "waitingTimeBar");
				screen.tipAmountBar = Child<PMUpgradeBar>(screen.transform, "tipAmountBar");
				screen.tableSprite = Sprites(4);
				screen.counterSprite = Sprites(4);
				// The scroll needs its own RectTransform, as in the equipment screen.
				PMDecorationScroll scroll = Child<PMDecorationScroll>(screen.transform, "PMDecorationScroll");
				scroll.gameObject.AddComponent<RectTransform>();
				screen.decorationScroll = scroll;
				// id and type of each card: the chair first, the counter, tables and oven with their variants
				int[][] cards = { new[] { PMDecorationParam.eChair, PMUpgradeItem.TYPE_NORMAL }, new[] { PMDecorationParam.eWall, PMUpgradeItem.TYPE_NORMAL },
					new[] { PMDecorationParam.ePlant, PMUpgradeItem.TYPE_NORMAL }, new[] { PMDecorationParam.eLamp, PMUpgradeItem.TYPE_NORMAL },
					new[] { PMDecorationParam.eKitchenCounter, PMUpgradeItem.TYPE_SECOND_ICON }, new[] { PMDecorationParam.eKitchenTables, PMUpgradeItem.TYPE_SECOND_ICON_2 },
					new[] { PMDecorationParam.eOven, PMUpgradeItem.TYPE_ICON } };
				string[] names = { "Chairs", "Walls", "Plant", "Lamp", "Counter", "Tables", "Oven" };
				scroll.items = new PMUpgradeItem[cards.Length];
				for (int i = 0; i < cards.Length; i++)
				{
					GameObject card = new GameObject(names[i]);
					card.transform.SetParent(scroll.transform);
					card.AddComponent<RectTransform>();
					Wire(card.AddComponent<Button>(), scroll, "Active", i);
					PMUpgradeItem item = card.AddComponent<PMUpgradeItem>();
					item.decorationParamID = cards[i][0];
					item.informationType = cards[i][1];
					// Normal cards get one icon and no availability markers. The other types get
					// four of each, named icon0 to icon3, iconBG0 to iconBG3 and available0 to
					// available3.
					int icons = item.informationType == PMUpgradeItem.TYPE_NORMAL ? 1 : 4;
					item.icon = new RectTransform[icons];
					item.iconBG = new RectTransform[icons];
					item.availableIcon = new Image[item.informationType == PMUpgradeItem.TYPE_NORMAL ? 0 : 4];
					for (int k = 0; k < icons; k++)
					{
						item.icon[k] = Child<Image>(card.transform, "icon" + k).GetComponent<RectTransform>();
						item.iconBG[k] = Child<Image>(card.transform, "iconBG" + k).GetComponent<RectTransform>();
						// Only cards with availability markers get clickable icons, so the chair,
						// wall, plant and lamp icons stay unwired.
						if (k < item.availableIcon.Length)
						{
							item.availableIcon[k] = Child<Image>(card.transform, "available" + k);
							// The icon button gets two listeners: SelectIcon with k, and the
							// scroll's Active with the card index. A press runs both in the order
							// they were added.
							Wire(Wire(item.icon[k].gameObject.AddComponent<Button>(), item, "SelectIcon", k), scroll, "Active", i);
						}
					}
					// Fill only touches Object fields, so the icon arrays set above stay. The
					// sprite arrays are assigned after Fill.
					Fill(item);
					item.upgradeLevelSprite = Sprites(4);
					item.upgradeIcon = Sprites(4);
					scroll.items[i] = item;
				}
				PMTutorialDecoration decorationTutorial = Child<PMTutorialDecoration>(screen.transform, "PMTutorialDecoration");
				// The tutorial's congratulation text is placed under its screen so it shows and
				// hides with it.
				decorationTutorial.congratulationBuyText.transform.SetParent(decorationTutorial.congratulationScreen.transform);
			};
		}
	}
}
