using System;
using System.Collections.Generic;
using GalleNo.PizzaManager;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		// The dishes of the menu: order id (0 = not ordered by itself), state (0 raw, 1 baked, 2 burnt), ingredients.
		// Orders in pm_level_orders name the ids; the pizzas are ordered baked, the juice as it is.
		static readonly object[][] PizzaMenu =
		{
			new object[] { 1, 0, new[] { PMIngredient.eJuice } },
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

		// A pizza on the round crust; state 3 stands for "raw, baked and burnt".
		static object[] Pizza(int orderID, params PMIngredient[] toppings)
		{
			PMIngredient[] ingredients = new PMIngredient[toppings.Length + 1];
			ingredients[0] = PMIngredient.eBase;
			toppings.CopyTo(ingredients, 1);
			return new object[] { orderID, 3, ingredients };
		}

		static GameObject[] pizzaDishes;

		// The dish prefabs, made once: assets survive scene loads.
		public static GameObject[] PizzaDishes()
		{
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
				for (int state = 0; state < 3; state++)
				{
					if (states != 3 && state != states)
					{
						continue;
					}
					bool ordered = states == 3 ? state == 1 : orderID > 0;
					dishes.Add(Food("dish_" + orderID + "_" + state, ordered ? orderID : 0, ordered, state, ingredients));
				}
			}
			pizzaDishes = dishes.ToArray();
			return pizzaDishes;
		}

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

		static Sprite[] Sprites(int count)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++)
			{
				sprites[i] = new Sprite();
			}
			return sprites;
		}

		static GameObject[] Children(Transform parent, string name, int count)
		{
			GameObject[] children = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				children[i] = (GameObject)Placeholder(typeof(GameObject), name + i, parent);
			}
			return children;
		}

		static T Child<T>(Transform parent, string name) where T : Component
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent);
			T component = child.AddComponent<T>();
			Fill(component);
			return component;
		}

		static AudioSource PizzaSound(Transform parent, string clipName)
		{
			AudioSource source = Child<AudioSource>(parent, clipName);
			source.clip = AudioClip.Create(clipName, 0, 1, 44100, false);
			return source;
		}

		static PMUpgradeBar PizzaBar(Transform parent, string name)
		{
			PMUpgradeBar bar = Child<PMUpgradeBar>(parent, name);
			return bar;
		}

		static partial void AddPizza(Dictionary<string, Action> table)
		{
			table[PMScenesList.Init] = () =>
			{
				Screen<PMFoodPrefabs>().dishes = PizzaDishes();

				PMSoundManager sound = Screen<PMSoundManager>();
				List<AudioSource> sounds = new List<AudioSource>();
				foreach (string name in new[] { "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm" })
				{
					sounds.Add(PizzaSound(sound.transform, name));
				}
				sound.sounds = sounds.ToArray();
				sound.music = new[] { PizzaSound(sound.transform, "music_01"), PizzaSound(sound.transform, "gameplay_01") };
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
				PMMainMenuScreen menu = Screen<PMMainMenuScreen>();
				PMSettingsScreen settings = Screen<PMSettingsScreen>();
				settings.musicIcons = Sprites(2);
				settings.soundIcons = Sprites(2);
				PMCreditsScreen credits = Screen<PMCreditsScreen>();
				settings.creditsScreen = credits;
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
				select.items = new PMSelectLevelItem[PMUserCareer.maxLevel];
				for (int i = 0; i < select.items.Length; i++)
				{
					PMSelectLevelItem item = Child<PMSelectLevelItem>(select.transform, "Level" + (i + 1));
					item.button.onClick.AddListener(item.Play);
					select.items[i] = item;
				}
			};

			table[PMScenesList.LevelInfo] = () =>
			{
				PMLevelInfoScreen info = Screen<PMLevelInfoScreen>();
				info.stars = Children(info.transform, "star", 3);
				info.starsEmpty = Children(info.transform, "starEmpty", 3);
				info.goalPointer = Children(info.transform, "goalPointer", 3);
			};

			table[PMScenesList.Loading] = () => Screen<PMLoadingScreen>();

			table[PMScenesList.YesNo] = () =>
			{
				PMYesNoScreen yesNo = Screen<PMYesNoScreen>();
				yesNo.mainObject = yesNo.gameObject;
			};

			table[PMScenesList.Console] = () => Screen<PMConsoleScreen>();

			table[PMScenesList.InfoPopup] = () =>
			{
				PMInfoScreen info = Screen<PMInfoScreen>();
				info.mainObject = info.gameObject;
				info.spriteIcons = Sprites(4);
			};

			table[PMScenesList.Congratulations] = () => Screen<PMCongratulationsScreen>();

			table[PMScenesList.FoodUpgrade] = () =>
			{
				PMEquipmentScreen screen = Screen<PMEquipmentScreen>();
				screen.value1Bar = PizzaBar(screen.transform, "value1Bar");
				screen.value2Bar = PizzaBar(screen.transform, "value2Bar");
				PMEquipmentScroll scroll = Child<PMEquipmentScroll>(screen.transform, "PMEquipmentScroll");
				scroll.gameObject.AddComponent<RectTransform>();
				screen.equipmentScroll = scroll;
				// the cards in the shop's order: plates and ovens show portions, the food its price
				int[] cards = { PMEquipmentParam.ePlate1, PMEquipmentParam.ePlate2, PMEquipmentParam.eOvenNum, PMEquipmentParam.eCake1,
					PMEquipmentParam.eKetchup, PMEquipmentParam.eCheese, PMEquipmentParam.eSalami, PMEquipmentParam.eMozarella,
					PMEquipmentParam.eTomatoes, PMEquipmentParam.eChampignone, PMEquipmentParam.eCake2, PMEquipmentParam.eSpinach,
					PMEquipmentParam.eBacon, PMEquipmentParam.eShrimps, PMEquipmentParam.ePepper, PMEquipmentParam.eOnion,
					PMEquipmentParam.eOlives, PMEquipmentParam.eJuice };
				scroll.items = new PMEquipmentItem[cards.Length];
				for (int i = 0; i < cards.Length; i++)
				{
					GameObject card = new GameObject("Equipment" + i);
					card.transform.SetParent(scroll.transform);
					card.AddComponent<RectTransform>();
					PMEquipmentItem item = card.AddComponent<PMEquipmentItem>();
					item.equipmentParamID = cards[i];
					item.informationType = i < 3 ? 1 : 0;
					item.icon = Child<Image>(card.transform, "icon").GetComponent<RectTransform>();
					item.iconBG = Child<Image>(card.transform, "iconBG").GetComponent<RectTransform>();
					Fill(item);
					item.upgradeLevelSprite = Sprites(4);
					item.upgradeIcon = Sprites(5);
					scroll.items[i] = item;
				}
				PMTutorialEquipment tutorial = Child<PMTutorialEquipment>(screen.transform, "PMTutorialEquipment");
				tutorial.upgradeButton = screen.upgradeButton;
				tutorial.selectOvenID = 2;
			};

			table[PMScenesList.Decoration] = () =>
			{
				PMDecorationScreen screen = Screen<PMDecorationScreen>();
				screen.waitingTimeBar = PizzaBar(screen.transform, "waitingTimeBar");
				screen.tipAmountBar = PizzaBar(screen.transform, "tipAmountBar");
				screen.tableSprite = Sprites(4);
				screen.counterSprite = Sprites(4);
				PMDecorationScroll scroll = Child<PMDecorationScroll>(screen.transform, "PMDecorationScroll");
				scroll.gameObject.AddComponent<RectTransform>();
				screen.decorationScroll = scroll;
				// id and type of each card: the chair first, the counter, tables and oven with their variants
				int[][] cards = { new[] { PMDecorationParam.eChair, PMUpgradeItem.TYPE_NORMAL }, new[] { PMDecorationParam.eWall, PMUpgradeItem.TYPE_NORMAL },
					new[] { PMDecorationParam.ePlant, PMUpgradeItem.TYPE_NORMAL }, new[] { PMDecorationParam.eLamp, PMUpgradeItem.TYPE_NORMAL },
					new[] { PMDecorationParam.eKitchenCounter, PMUpgradeItem.TYPE_SECOND_ICON }, new[] { PMDecorationParam.eKitchenTables, PMUpgradeItem.TYPE_SECOND_ICON_2 },
					new[] { PMDecorationParam.eOven, PMUpgradeItem.TYPE_ICON } };
				scroll.items = new PMUpgradeItem[cards.Length];
				for (int i = 0; i < cards.Length; i++)
				{
					GameObject card = new GameObject("Decoration" + i);
					card.transform.SetParent(scroll.transform);
					card.AddComponent<RectTransform>();
					PMUpgradeItem item = card.AddComponent<PMUpgradeItem>();
					item.decorationParamID = cards[i][0];
					item.informationType = cards[i][1];
					int icons = item.informationType == PMUpgradeItem.TYPE_NORMAL ? 1 : 4;
					item.icon = new RectTransform[icons];
					item.iconBG = new RectTransform[icons];
					item.availableIcon = new Image[item.informationType == PMUpgradeItem.TYPE_NORMAL ? 0 : 4];
					for (int k = 0; k < icons; k++)
					{
						item.icon[k] = Child<Image>(card.transform, "icon" + k).GetComponent<RectTransform>();
						item.iconBG[k] = Child<Image>(card.transform, "iconBG" + k).GetComponent<RectTransform>();
						if (k < item.availableIcon.Length)
						{
							item.availableIcon[k] = Child<Image>(card.transform, "available" + k);
						}
					}
					Fill(item);
					item.upgradeLevelSprite = Sprites(4);
					item.upgradeIcon = Sprites(4);
					scroll.items[i] = item;
				}
				Child<PMTutorialDecoration>(screen.transform, "PMTutorialDecoration");
			};
		}
	}
}
