using System;
using System.Collections.Generic;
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

		static readonly string[] BreakfastSounds = { "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm" };
		static readonly string[] BreakfastMusic = { "music_01", "gameplay_01" };

		static partial void AddBreakfast(Dictionary<string, Action> table)
		{
			table["br_init"] = () =>
			{
				BreakfastDishPrefabs();
				Screen<BMFoodPrefabs>().dishesPath = BreakfastDishesPath;
				BMSoundManager sound = Screen<BMSoundManager>();
				sound.sounds = AudioSources(sound.transform, BreakfastSounds);
				sound.music = AudioSources(sound.transform, BreakfastMusic);
				sound.mixer = new AudioMixer();
				Screen<BMApplicationData>();
				Screen<AdsManager>();
				BMLogoQuamelix logo = Screen<BMLogoQuamelix>();
				logo.gameObject.AddComponent<Animator>().Play("logoQuamelix_Out");
				BMSplashScreen splash = Screen<BMSplashScreen>();
				splash.gameObject.SetActive(false);
				logo.nextScreen = splash;
			};
			table["br_main_menu"] = () =>
			{
				BMMainMenuScreen menu = Screen<BMMainMenuScreen>();
				BMSettingsScreen settings = Screen<BMSettingsScreen>();
				settings.mainMenuScreen = menu.gameObject;
				settings.musicIcons = Sprites("music_on", "music_off");
				settings.soundIcons = Sprites("sound_on", "sound_off");
				settings.creditsScreen = Screen<BMCreditsScreen>();
				settings.creditsScreen.gameObject.SetActive(false);
				settings.gameObject.SetActive(false);
				menu.settingsScreen = settings;
				BMExitScreen exit = Screen<BMExitScreen>();
				exit.onBackScreen = menu;
				exit.gameObject.AddComponent<Animator>();
				exit.gameObject.SetActive(false);
				menu.onBackScreen = exit;
				Label<BMLangText>(menu.transform, "settings_label").stringID = "TID_SETTINGS";
			};
			table["br_menu_bar"] = () => Screen<BMMenuBar>();
			table["br_level_select"] = () =>
			{
				BMSelectLevelScreen screen = Screen<BMSelectLevelScreen>();
				screen.items = new BMSelectLevelItem[BMUserCareer.maxLevel];
				for (int i = 0; i < screen.items.Length; i++)
				{
					screen.items[i] = Screen<BMSelectLevelItem>("level_" + (i + 1));
					screen.items[i].transform.SetParent(screen.transform);
				}
			};
			table["br_level_info"] = () =>
			{
				BMLevelInfoScreen screen = Screen<BMLevelInfoScreen>();
				screen.stars = Objects(screen.transform, "star", 3);
				screen.starsEmpty = Objects(screen.transform, "star_empty", 3);
				screen.goalPointer = Objects(screen.transform, "goal_pointer", 3);
				Label<BMUIText>(screen.transform, "play_label").GetComponent<Text>().text = "TID_PLAY";
			};
			table["br_loading"] = () => Screen<BMLoadingScreen>();
			table["br_yesno"] = () => Screen<BMYesNoScreen>();
			table["br_console"] = () => Screen<BMConsoleScreen>();
			table["br_info_popup"] = () =>
			{
				BMInfoScreen screen = Screen<BMInfoScreen>();
				screen.spriteIcons = new Sprite[6];
				screen.mainObject = screen.gameObject;
			};
			table["br_congratulations"] = () => Screen<BMCongratulationsScreen>();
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
				food.canOrder = food.orderID > 0;
				food.state = (int)dish[2];
				food.ingredients = new BMIngredient[dish.Length - 3];
				for (int i = 3; i < dish.Length; i++)
				{
					food.ingredients[i - 3] = (BMIngredient)dish[i];
				}
				UnityHost.AddResource(BreakfastDishesPath + "/" + dish[0], prefab);
			}
		}

		static AudioSource[] AudioSources(Transform parent, string[] clips)
		{
			AudioSource[] sources = new AudioSource[clips.Length];
			for (int i = 0; i < clips.Length; i++)
			{
				sources[i] = (AudioSource)Placeholder(typeof(AudioSource), clips[i], parent);
				sources[i].clip = new AudioClip();
				sources[i].clip.name = clips[i];
			}
			return sources;
		}

		static Sprite[] Sprites(params string[] names)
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
		static T Label<T>(Transform parent, string name) where T : Component
		{
			GameObject label = new GameObject(name);
			label.transform.SetParent(parent);
			label.AddComponent<Text>();
			return label.AddComponent<T>();
		}

		static GameObject[] Objects(Transform parent, string name, int count)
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
