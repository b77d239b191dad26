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
				food.dishes = BurgerDishes();

				BMSoundManager sound = Screen<BMSoundManager>("SoundManager");
				sound.sounds = Sources(sound, "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm");
				sound.music = Sources(sound, "music_01", "gameplay_01");
				sound.mixer = new AudioMixer();

				new GameObject("ApplicationData").AddComponent<BMApplicationData>();

				BMSplashScreen splash = Screen<BMSplashScreen>("Splash");
				splash.gameObject.SetActive(false);
				BMLogoQuamelix logo = Screen<BMLogoQuamelix>("Logo");
				logo.nextScreen = splash;
				logo.gameObject.AddComponent<Animator>().Play("logoQuamelix_Out");
			};

			table[BMScenesList.MainMenu] = () =>
			{
				BMMainMenuScreen menu = Screen<BMMainMenuScreen>("MainMenu");
				BMSettingsScreen settings = Screen<BMSettingsScreen>("Settings");
				settings.musicIcons = new[] { new Sprite(), new Sprite() };
				settings.soundIcons = new[] { new Sprite(), new Sprite() };
				BMCreditsScreen credits = Screen<BMCreditsScreen>("Credits");
				settings.creditsScreen = credits;
				menu.settingsScreen = settings;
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
				select.stars = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
				select.items = new BMSelectLevelItem[BMUserCareer.maxLevel];
				for (int i = 0; i < select.items.Length; i++)
				{
					BMSelectLevelItem item = Screen<BMSelectLevelItem>("Level_" + (i + 1));
					item.transform.SetParent(select.transform);
					item.button.onClick.AddListener(item.Play);
					select.items[i] = item;
				}
			};

			table[BMScenesList.LevelInfo] = () =>
			{
				BMLevelInfoScreen info = Screen<BMLevelInfoScreen>("LevelInfo");
				info.stars = Children(info, "star", 3);
				info.starsEmpty = Children(info, "starEmpty", 3);
				info.goalPointer = Children(info, "goalPointer", 3);
			};

			table[BMScenesList.Loading] = () => Screen<BMLoadingScreen>("Loading");

			table[BMScenesList.YesNo] = () => Screen<BMYesNoScreen>("YesNo");

			table[BMScenesList.Console] = () => Screen<BMConsoleScreen>("Console");

			table[BMScenesList.InfoPopup] = () =>
			{
				BMInfoScreen popup = Screen<BMInfoScreen>("InfoPopup");
				popup.mainObject = popup.gameObject;
				popup.spriteIcons = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
			};

			table[BMScenesList.Congratulations] = () => Screen<BMCongratulationsScreen>("Congratulations");

			table[BMScenesList.FoodUpgrade] = () =>
			{
				BMEquipmentScreen shop = Screen<BMEquipmentScreen>("FoodUpgrade");
				BMEquipmentScroll scroll = Screen<BMEquipmentScroll>("EquipmentScroll");
				scroll.gameObject.AddComponent<RectTransform>();
				scroll.transform.SetParent(shop.transform);
				shop.equipmentScroll = scroll;
				shop.value1Bar = Screen<BMUpgradeBar>("value1Bar");
				shop.value2Bar = Screen<BMUpgradeBar>("value2Bar");
				// the shop's cards, in the order the info popups point at (1 plates, 3 rolls, 4 cheese, 15 beef)
				int[] cards = { BMEquipmentParam.eFryingPanNum, BMEquipmentParam.eBurgerPlate, BMEquipmentParam.eDeepFryerNum, BMEquipmentParam.eRoll,
					BMEquipmentParam.eCheeseForBurger, BMEquipmentParam.eJuice, BMEquipmentParam.eCola, BMEquipmentParam.eFries,
					BMEquipmentParam.eOnionRings, BMEquipmentParam.eHotWings, BMEquipmentParam.eNuggets, BMEquipmentParam.eIceCreamNum,
					BMEquipmentParam.eIceCreamVanilla, BMEquipmentParam.eIceCreamChocolate, BMEquipmentParam.ePoultry, BMEquipmentParam.eBeef,
					BMEquipmentParam.eBaconForBurger, BMEquipmentParam.eTomatoesForBurger, BMEquipmentParam.eSalad, BMEquipmentParam.eOnionForBurger,
					BMEquipmentParam.eIceCreamIcingCacao, BMEquipmentParam.eIceCreamIcingStrawberry, BMEquipmentParam.eIceCreamIcingCaramel,
					BMEquipmentParam.eIceCreamToppingChestnut, BMEquipmentParam.eIceCreamToppingWhiteChocolate, BMEquipmentParam.eIceCreamToppingDarkChocolate };
				scroll.items = new BMEquipmentItem[cards.Length];
				for (int i = 0; i < cards.Length; i++)
				{
					GameObject card = new GameObject(BMEquipmentParam.nameXML[cards[i]]);
					card.AddComponent<RectTransform>();
					card.transform.SetParent(scroll.transform);
					BMEquipmentItem item = card.AddComponent<BMEquipmentItem>();
					item.equipmentParamID = cards[i];
					item.informationType = cards[i] == BMEquipmentParam.eDeepFryerNum || cards[i] == BMEquipmentParam.eIceCreamNum ? 2
						: cards[i] == BMEquipmentParam.eFryingPanNum || cards[i] == BMEquipmentParam.eBurgerPlate ? 1 : 0;
					Fill(item);
					int levels = 1;
					while (levels < BMUserCareer.equipment[cards[i]].Count() && BMUserCareer.equipment[cards[i]].GetUpgradePrice(levels) > 0)
					{
						levels++;
					}
					item.upgradeLevelSprite = Sprites(levels);
					item.upgradeIcon = Sprites(levels + 1);
					GameObject mark = new GameObject("newIngredient");
					mark.transform.SetParent(card.transform);
					item.newEquipment = mark;
					GameObject label = new GameObject("new_1_txt");
					label.transform.SetParent(mark.transform);
					label.AddComponent<Text>();
					item.icon.gameObject.AddComponent<Image>();
					scroll.items[i] = item;
				}
				BMTutorialEquipment tutorial = Screen<BMTutorialEquipment>("TutorialEquipment");
				tutorial.upgradeButton = shop.upgradeButton;
				tutorial.selectOvenID = 0;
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
				shop.tableSprite = Sprites(4);
				shop.counterSprite = Sprites(4);
				// chairs first (the decoration popup points at item 0); 0 ribbon, 1 picture, 2 counter, 3 table
				int[,] cards = { { BMDecorationParam.eChair, 0 }, { BMDecorationParam.eWall, 1 }, { BMDecorationParam.ePlant, 0 },
					{ BMDecorationParam.eLamp, 0 }, { BMDecorationParam.eKitchenCounter, 2 }, { BMDecorationParam.eKitchenTables, 3 } };
				scroll.items = new BMUpgradeItem[cards.GetLength(0)];
				for (int i = 0; i < scroll.items.Length; i++)
				{
					GameObject card = new GameObject(BMDecorationParam.nameXML[cards[i, 0]]);
					card.AddComponent<RectTransform>();
					card.transform.SetParent(scroll.transform);
					BMUpgradeItem item = card.AddComponent<BMUpgradeItem>();
					item.decorationParamID = cards[i, 0];
					item.informationType = cards[i, 1];
					Fill(item);
					item.upgradeLevelSprite = Sprites(4);
					item.upgradeIcon = Sprites(4);
					int icons = cards[i, 1] == 0 ? 1 : 4;
					item.icon = new RectTransform[icons];
					item.iconBG = new RectTransform[icons];
					item.availableIcon = new Image[cards[i, 1] == 0 ? 0 : 4];
					for (int j = 0; j < icons; j++)
					{
						item.icon[j] = (RectTransform)Placeholder(typeof(RectTransform), "icon" + j, card.transform);
						item.icon[j].gameObject.AddComponent<Image>();
						item.iconBG[j] = (RectTransform)Placeholder(typeof(RectTransform), "iconBG" + j, card.transform);
					}
					for (int j = 0; j < item.availableIcon.Length; j++)
					{
						item.availableIcon[j] = (Image)Placeholder(typeof(Image), "available" + j, card.transform);
					}
					scroll.items[i] = item;
				}
				Screen<BMTutorialDecoration>("TutorialDecoration");
			};
		}

		// The dishes that customers order, as BMFoodPrefabs and the menu cards hold them (orderID 1..21).
		static GameObject[] BurgerDishes()
		{
			return new[]
			{
				Dish("Burger", 1, 0, BMIngredient.Roll, BMIngredient.Beef),
				Dish("Juice", 2, 0, BMIngredient.Juice),
				Dish("Fries", 3, 1, BMIngredient.Fries),
				Dish("Cola", 4, 0, BMIngredient.Cola),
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
			dish.AddComponent<SpriteRenderer>().sprite = new Sprite();
			BMFoodContainer food = dish.AddComponent<BMFoodContainer>();
			food.name = name;
			food.orderID = orderID;
			food.canOrder = orderID > 0;
			food.state = state;
			food.ingredients = ingredients;
			return dish;
		}

		static AudioSource[] Sources(Component owner, params string[] clips)
		{
			AudioSource[] sources = new AudioSource[clips.Length];
			for (int i = 0; i < clips.Length; i++)
			{
				sources[i] = (AudioSource)Placeholder(typeof(AudioSource), clips[i], owner.transform);
				sources[i].clip = AudioClip.Create(clips[i], 0, 1, 44100, false);
			}
			return sources;
		}

		static GameObject[] Children(Component owner, string name, int count)
		{
			GameObject[] children = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				children[i] = (GameObject)Placeholder(typeof(GameObject), name + i, owner.transform);
			}
			return children;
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
	}
}
