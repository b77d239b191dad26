using System;
using System.Collections.Generic;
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
		// The food of the menu: order id, whether customers order it, its ingredients. The single ones
		// are the ingredients themselves (the encyclopedia and the kitchen's sources use them).
		static readonly object[][] SushiMenu =
		{
			new object[] { 1, true, new[] { BMIngredient.Rice, BMIngredient.Salmon } },
			new object[] { 2, true, new[] { BMIngredient.GreenTea } },
			new object[] { 3, true, new[] { BMIngredient.WhiteTea } },
			new object[] { 4, true, new[] { BMIngredient.Rice, BMIngredient.NoriSeaweed, BMIngredient.Salmon } },
			new object[] { 5, true, new[] { BMIngredient.Rice, BMIngredient.NoriSeaweed, BMIngredient.Cucumber } },
			new object[] { 6, true, new[] { BMIngredient.Rice, BMIngredient.Shrimp } },
			new object[] { 7, true, new[] { BMIngredient.Rice, BMIngredient.Tuna } },
			new object[] { 8, true, new[] { BMIngredient.Rice, BMIngredient.Avocado, BMIngredient.Salmon } },
			new object[] { 9, true, new[] { BMIngredient.Rice, BMIngredient.NoriSeaweed, BMIngredient.Crab, BMIngredient.Avocado } },
			new object[] { 10, true, new[] { BMIngredient.Rice, BMIngredient.Caviar, BMIngredient.Salmon } },
			new object[] { 11, true, new[] { BMIngredient.Rice, BMIngredient.NoriRibbon, BMIngredient.Tuna } },
			new object[] { 12, true, new[] { BMIngredient.Rice, BMIngredient.Pancake, BMIngredient.Shrimp } },
			new object[] { 13, true, new[] { BMIngredient.Rice, BMIngredient.Lettuce, BMIngredient.Crab, BMIngredient.Cucumber } },
			new object[] { 14, true, new[] { BMIngredient.Rice, BMIngredient.Eel, BMIngredient.NoriRibbon } },
			new object[] { 15, true, new[] { BMIngredient.Rice, BMIngredient.Squid, BMIngredient.Caviar } },
			new object[] { 16, true, new[] { BMIngredient.Rice, BMIngredient.MushroomMun, BMIngredient.NoriSeaweed } },
			new object[] { 17, true, new[] { BMIngredient.Rice, BMIngredient.Carrot, BMIngredient.Cucumber, BMIngredient.NoriSeaweed } },
			new object[] { 18, true, new[] { BMIngredient.Rice, BMIngredient.GourdPickled, BMIngredient.NoriSeaweed } },
			new object[] { 19, true, new[] { BMIngredient.Rice, BMIngredient.Artichokes, BMIngredient.Eel, BMIngredient.NoriRibbon } },
		};

		static GameObject[] sushiFood;

		static partial void AddSushi(Dictionary<string, Action> table)
		{
			table["sm_init"] = () =>
			{
				new GameObject("BMFoodPrefabs").AddComponent<BMFoodPrefabs>().dishes = SushiFood();
				BMSoundManager sound = new GameObject("BMSoundManager").AddComponent<BMSoundManager>();
				sound.sounds = SushiSounds(sound.transform, "menu1", "menu2", "screen_open", "coins", "countdown", "clock_alarm");
				sound.music = SushiSounds(sound.transform, "music_01", "gameplay_01");
				sound.mixer = new AudioMixer();
				new GameObject("BMApplicationData").AddComponent<BMApplicationData>();
				BMSplashScreen splash = Screen<BMSplashScreen>();
				Screen<BMLogoQuamelix>().nextScreen = splash;
			};
			table["sm_main_menu"] = () =>
			{
				BMMainMenuScreen menu = Screen<BMMainMenuScreen>();
				BMSettingsScreen settings = Screen<BMSettingsScreen>();
				settings.creditsScreen = Screen<BMCreditsScreen>();
				menu.settingsScreen = settings;
				menu.onBackScreen = Screen<BMExitScreen>();
			};
			table["sm_menu_bar"] = () => Screen<BMMenuBar>();
			table["sm_level_select"] = () =>
			{
				BMSelectLevelScreen select = Screen<BMSelectLevelScreen>();
				SushiSprites(select.stars);
				select.items = new BMSelectLevelItem[BMUserCareer.maxLevel];
				for (int i = 0; i < select.items.Length; i++)
				{
					GameObject item = new GameObject("Level_" + (i + 1));
					item.transform.SetParent(select.transform);
					select.items[i] = item.AddComponent<BMSelectLevelItem>();
					Fill(select.items[i]);
				}
			};
			table["sm_level_info"] = () =>
			{
				BMLevelInfoScreen info = Screen<BMLevelInfoScreen>();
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
				popup.spriteIcons = new Sprite[6];
				SushiSprites(popup.spriteIcons);
			};
			table["sm_congratulations"] = () => Screen<BMCongratulationsScreen>();
			table["sm_console"] = () => Screen<BMConsoleScreen>();
			table["sm_food_upgrade"] = () =>
			{
				BMEquipmentScreen equipment = Screen<BMEquipmentScreen>();
				equipment.value1Bar = SushiPart<BMUpgradeBar>("value1Bar", equipment.transform);
				equipment.value2Bar = SushiPart<BMUpgradeBar>("value2Bar", equipment.transform);
				BuyCandyBtn candy = SushiPart<BuyCandyBtn>("BuyCandyBtn", equipment.candyBuyBtn.transform);
				for (int i = 0; i < BMUserCareer.candyMaxNum; i++)
				{
					Placeholder(typeof(GameObject), "candy" + i, candy.fillBar);
				}
				BMEquipmentScroll equipmentScroll = SushiPart<BMEquipmentScroll>("EquipmentScroll", equipment.transform);
				equipment.equipmentScroll = equipmentScroll;
				equipmentScroll.items = new BMEquipmentItem[BMEquipmentParam.eMax];
				for (int i = 0; i < equipmentScroll.items.Length; i++)
				{
					BMEquipmentItem item = SushiPart<BMEquipmentItem>("Equipment_" + i, equipmentScroll.transform);
					item.gameObject.AddComponent<RectTransform>();
					item.icon.gameObject.AddComponent<Image>();
					item.equipmentParamID = i;
					item.informationType = i == BMEquipmentParam.eCandies ? 1 : (i == BMEquipmentParam.eSushiRoller || i == BMEquipmentParam.eGreenTea || i == BMEquipmentParam.eWhiteTea ? 2 : 0);
					item.upgradeLevelSprite = SushiSprites(3);
					item.upgradeIcon = SushiSprites(4);
					equipmentScroll.items[i] = item;
				}

				BMDecorationScreen decoration = Screen<BMDecorationScreen>();
				decoration.waitingTimeBar = SushiPart<BMUpgradeBar>("waitingTimeBar", decoration.transform);
				decoration.tipAmountBar = SushiPart<BMUpgradeBar>("tipAmountBar", decoration.transform);
				decoration.bonsaiSprite = SushiSprites(4);
				decoration.lampUpgradeSprite = SushiSprites(4);
				decoration.boatUpgradeSprites = SushiSprites(4);
				BMDecorationScroll decorationScroll = SushiPart<BMDecorationScroll>("DecorationScroll", decoration.transform);
				decoration.decorationScroll = decorationScroll;
				decorationScroll.items = new BMUpgradeItem[BMDecorationParam.eMax];
				for (int i = 0; i < decorationScroll.items.Length; i++)
				{
					BMUpgradeItem item = SushiPart<BMUpgradeItem>("Decoration_" + i, decorationScroll.transform);
					item.gameObject.AddComponent<RectTransform>();
					item.decorationParamID = i;
					item.informationType = i;
					item.upgradeLevelSprite = SushiSprites(4);
					item.upgradeIcon = SushiSprites(4);
					item.icon = new RectTransform[4];
					item.iconBG = new RectTransform[4];
					item.availableIcon = new Image[4];
					for (int j = 0; j < 4; j++)
					{
						item.icon[j] = (RectTransform)Placeholder(typeof(RectTransform), "icon" + j, item.transform);
						item.icon[j].gameObject.AddComponent<Image>();
						item.iconBG[j] = (RectTransform)Placeholder(typeof(RectTransform), "iconBG" + j, item.transform);
						item.availableIcon[j] = (Image)Placeholder(typeof(Image), "available" + j, item.transform);
					}
					decorationScroll.items[i] = item;
				}
				equipmentScroll.decorationScroll = decorationScroll;
				decorationScroll.equipmentScroll = equipmentScroll;
				decorationScroll.infoBG_food = equipmentScroll.infoBG_food;
				decorationScroll.infoBG_decoration = equipmentScroll.infoBG_decoration;

				UpgradeMenu menu = Screen<UpgradeMenu>();
				menu.foodTabBtn.onClick.AddListener(() => { decoration.gameObject.SetActive(false); equipment.gameObject.SetActive(true); UIScreen.CurrentScreen = equipment; });
				menu.decorationTabBtn.onClick.AddListener(() => { equipment.gameObject.SetActive(false); decoration.gameObject.SetActive(true); UIScreen.CurrentScreen = decoration; });
			};
			table["sm_encyklopedia"] = () =>
			{
				UnityHost.AddResource("EncyklopediaDescription", SushiDescription());
				Screen<EncyklopediaScreen>();
				EncyklopediaContentBuilder builder = new GameObject("EncyklopediaContentBuilder").AddComponent<EncyklopediaContentBuilder>();
				Fill(builder);
				builder.content.AddComponent<RectTransform>();
			};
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
			foreach (object[] dish in SushiMenu)
			{
				food.Add(SushiContainer("Dish_" + dish[0], (int)dish[0], (bool)dish[1], (BMIngredient[])dish[2]));
			}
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

		static AudioSource[] SushiSounds(Transform parent, params string[] names)
		{
			AudioSource[] sources = new AudioSource[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				sources[i] = (AudioSource)Placeholder(typeof(AudioSource), names[i], parent);
				sources[i].clip = new AudioClip();
				sources[i].clip.name = names[i];
			}
			return sources;
		}

		static Sprite[] SushiSprites(Sprite[] sprites)
		{
			for (int i = 0; i < sprites.Length; i++)
			{
				sprites[i] = new Sprite();
			}
			return sprites;
		}

		static Sprite[] SushiSprites(int count)
		{
			return SushiSprites(new Sprite[count]);
		}

		// A child holding T, its engine fields filled.
		static T SushiPart<T>(string name, Transform parent) where T : Component
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent);
			T component = child.AddComponent<T>();
			Fill(component);
			return component;
		}

		static void SushiObjects(GameObject[] objects, Transform parent)
		{
			for (int i = 0; i < objects.Length; i++)
			{
				objects[i] = (GameObject)Placeholder(typeof(GameObject), "item" + i, parent);
			}
		}
	}
}
