using System;
using System.Collections.Generic;
using GalleNo;
using GalleNo.SaladManager;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		static partial void AddSalad(Dictionary<string, Action> table)
		{
			// The game's data and managers (kept for the whole game), sounds, logo and splash.
			table[BMScenesList.Init] = () =>
			{
				GameObject data = new GameObject("ApplicationData");
				data.AddComponent<ApplicationData>();
				data.AddComponent<LevelManager>();
				data.AddComponent<DecorationUpgradeManager>();
				SaladIngredients(data);
				SaladEquipment(data);

				BMSoundManager sound = new GameObject("BMSoundManager").AddComponent<BMSoundManager>();
				sound.mixer = new AudioMixer();
				sound.sounds = SaladAudio(sound.transform, "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm");
				sound.music = SaladAudio(sound.transform, "music_01", "gameplay_01");

				BMSplashScreen splash = Screen<BMSplashScreen>();
				splash.gameObject.SetActive(false);
				BMLogoQuamelix logo = Screen<BMLogoQuamelix>();
				logo.gameObject.AddComponent<Animator>().Play("logoQuamelix_Out");
				logo.nextScreen = splash;
			};

			table[BMScenesList.MenuBar] = () => Screen<BMMenuBar>();

			table[BMScenesList.MainMenu] = () =>
			{
				BMMainMenuScreen menu = Screen<BMMainMenuScreen>();
				BMSettingsScreen settings = Screen<BMSettingsScreen>();
				BMCreditsScreen credits = Screen<BMCreditsScreen>();
				BMExitScreen exit = Screen<BMExitScreen>();
				exit.gameObject.AddComponent<Animator>();
				menu.settingsScreen = settings;
				menu.onBackScreen = exit;
				exit.onBackScreen = menu;
				settings.creditsScreen = credits;
				settings.gameObject.SetActive(false);
				credits.gameObject.SetActive(false);
				exit.gameObject.SetActive(false);
			};

			table[BMScenesList.YesNo] = () => Screen<BMYesNoScreen>().mainObject.SetActive(true);

			table[BMScenesList.LevelSelect] = () =>
			{
				BMSelectLevelScreen screen = Screen<BMSelectLevelScreen>();
				screen.items = new BMSelectLevelItem[LevelManager.LevelCount];
				for (int i = 0; i < screen.items.Length; i++)
				{
					screen.items[i] = Screen<BMSelectLevelItem>("Level " + (i + 1));
					screen.items[i].transform.SetParent(screen.transform);
				}
			};

			table[BMScenesList.LevelInfo] = () =>
			{
				BMLevelInfoScreen screen = Screen<BMLevelInfoScreen>();
				SaladFill(screen.stars, "star", screen.transform);
				SaladFill(screen.starsEmpty, "starEmpty", screen.transform);
				SaladFill(screen.goalPointer, "goalPointer", screen.transform);
			};

			table[BMScenesList.Loading] = () => Screen<BMLoadingScreen>();

			table[BMScenesList.Console] = () => Screen<BMConsoleScreen>();

			table[BMScenesList.InfoPopup] = () =>
			{
				BMInfoScreen screen = Screen<BMInfoScreen>();
				screen.mainObject = screen.gameObject;
				screen.spriteIcons = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
			};

			table[BMScenesList.Congratulations] = () => Screen<BMCongratulationsScreen>();
		}

		// The ingredient descriptors of the three kinds, in the order of their enums.
		static void SaladIngredients(GameObject data)
		{
			VegetableSaladIngredientManager vegetables = data.AddComponent<VegetableSaladIngredientManager>();
			vegetables.BaseIngredients = SaladDescriptors<VegetableSaladBaseIngredient, VegetableSaladBaseIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
			vegetables.Ingredients = SaladDescriptors<VegetableSaladIngredient, VegetableSaladIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
			FruitSaladIngredientManager fruits = data.AddComponent<FruitSaladIngredientManager>();
			fruits.Ingredients = SaladDescriptors<FruitSaladIngredient, FruitSaladIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
			fruits.Toppings = SaladDescriptors<FruitSaladToppingIngredient, FruitSaladToppingIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
			YoghurtIngredientManager yoghurts = data.AddComponent<YoghurtIngredientManager>();
			yoghurts.Ingredients = SaladDescriptors<YoghurtIngredient, YoghurtIngredientDescriptor>(data, (d, e) => d.Ingredient = e);
		}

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
					items.Add(SaladItem(data, bit | (EquipmentItem)Convert.ToInt32(ingredient), tidPrefix + ingredient.ToString().ToUpperInvariant()));
				}
			}
			return items.ToArray();
		}

		static EquipmentUpgradeDescriptor SaladItem(GameObject data, EquipmentItem item, string tid)
		{
			GameObject child = new GameObject(item.ToString());
			child.transform.SetParent(data.transform);
			EquipmentUpgradeDescriptor descriptor = child.AddComponent<EquipmentUpgradeDescriptor>();
			descriptor.Item = item;
			descriptor.EQ_TID = tid;
			descriptor.EQ_NotifyAsDiscovered = true;
			descriptor.DefaultSprite = new Sprite();
			return descriptor;
		}

		static AudioSource[] SaladAudio(Transform parent, params string[] names)
		{
			AudioSource[] sources = new AudioSource[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				GameObject child = new GameObject(names[i]);
				child.transform.SetParent(parent);
				sources[i] = child.AddComponent<AudioSource>();
				sources[i].clip = AudioClip.Create(names[i], 44100, 1, 44100, false);
			}
			return sources;
		}

		static void SaladFill(GameObject[] objects, string name, Transform parent)
		{
			for (int i = 0; i < objects.Length; i++)
			{
				objects[i] = (GameObject)Placeholder(typeof(GameObject), name + (i + 1), parent);
			}
		}
	}
}
