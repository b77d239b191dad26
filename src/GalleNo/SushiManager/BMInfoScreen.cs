/*
 * Runs a tutorial info popup whose text and target are set by one of the static Init methods
 * before Start runs. Start copies the prepared name, description and icon index and remembers the
 * previous screen. GoToShop first advances the current level when the next one is available. It
 * then sets a tutorial flag, may queue a card, and loads the upgrade scene with LevelInfo as its
 * parent scene. Finally, onBack restores the previous screen and destroys the popup.
 */
namespace GalleNo.SushiManager
{
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.SceneManagement;
	
	public class BMInfoScreen : UIScreen
	{
		public GameObject mainObject;

		public Sprite[] spriteIcons;

		/// <summary>
		/// Static because the Init methods run before this popup exists; they persist between
		/// popups.
		/// </summary>
		private static string initName = string.Empty;
		private static string initDescription = string.Empty;
		private static int initID = 0;

		public Text buttonText;

		public Text name;
		public Text description;
		public Image icon;

		
		// Use this for initialization
		public override void Start()
		{
			base.Start();

			BMSoundManager.PlaySound("screen_open");
			if (UIScreen.CurrentScreen != null)
			{
				parentScreen = UIScreen.CurrentScreen;
			}
			UIScreen.CurrentScreen = this;

			name.text = initName;
			description.text = initDescription;
			// spriteIcons must have an entry at initID.
			icon.sprite = spriteIcons[initID];
			buttonText.text = BMLanguagePack.GetTranslatedString("TID_SHOP");
		}
		
		// Update is called once per frame
		void Update()
		{
			
		}
		
		public override void onBack()
		{
			base.onBack();
			// Re-enables menu-bar back navigation, which InitOven disables.
			BMMenuBar.CanBack(true);
			if (parentScreen != null)
			{
				parentScreen.EnableScreen();
				UIScreen.CurrentScreen = parentScreen;
			}
			Destroy(mainObject);
		}

		public void GoToShop()
		{
			BMSoundManager.PlaySound("menu1");

			int currentLevel = BMUserCareer.GetCurrentLevelID();
			// The range check keeps the next-level lookup inside levelInfo.
			if ((currentLevel + 1) < BMUserCareer.maxLevel)
			{
				if (BMUserCareer.levelInfo[currentLevel + 1].available)
				{
					BMUserCareer.currentLevel++;
				}
			}

			// ID 0 queues no card, so the scroll uses whatever start index is already pending. IDs
			// 1 and 3 both queue card 3.
			if (initID == 0)
			{
				BMTutorialEquipment.tutorialEquipment_FryingPanBuy = true;
				UIScreen.ParentScene = BMScenesList.LevelInfo;
				SceneManager.LoadScene(BMScenesList.FoodUpgrade);
			}
			else if (initID == 1)
			{
				BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = true;
				BMEquipmentScroll.ActiveItem(3);
				UIScreen.ParentScene = BMScenesList.LevelInfo;
				SceneManager.LoadScene(BMScenesList.FoodUpgrade);
			}		
			else if (initID == 2)
			{
				BMTutorialEquipment.tutorialEquipment_BeefBuy = true;
				BMEquipmentScroll.ActiveItem(2);
				UIScreen.ParentScene = BMScenesList.LevelInfo;
				SceneManager.LoadScene(BMScenesList.FoodUpgrade);
			}
			else if (initID == 3)
			{
				BMTutorialEquipment.tutorialEquipment_RollBuy = true;
				BMEquipmentScroll.ActiveItem(3);
				UIScreen.ParentScene = BMScenesList.LevelInfo;
				SceneManager.LoadScene(BMScenesList.FoodUpgrade);
			}
			else if (initID == 4)
			{
				BMTutorialEquipment.tutorialEquipment_CheeseBuy = true;
				BMEquipmentScroll.ActiveItem(4);
				UIScreen.ParentScene = BMScenesList.LevelInfo;
				SceneManager.LoadScene(BMScenesList.FoodUpgrade);
			}
			else if (initID == 5)
			{
				// ID 5 opens the decoration tab and queues the first decoration card instead of an
				// equipment card.
				BMTutorialDecoration.tutorialChairBuy = true;
				UpgradeMenu.ActiveDecorationTab();
				BMDecorationScroll.ActiveItem(0);	
				UIScreen.ParentScene = BMScenesList.LevelInfo;
				SceneManager.LoadScene(BMScenesList.FoodUpgrade);			
			}
			
			// Unity finishes LoadScene in a later frame, so onBack still runs on this popup in the
			// current scene.
			onBack();
		}
		
		public static void InitOven()
		{
			// Only the oven popup disables menu-bar back.
			BMMenuBar.CanBack(false);
			initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_1");
			initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_1");	
			initID = 0;
		}
		
		public static void InitPlate()
		{
			initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_2");
			initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_2");	
			initID = 1;
		}
		
		public static void InitBeefBuy()
		{
			initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_3");
			initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_3");	
			initID = 2;
		}
		
		public static void InitRollBuy()
		{
			// The roll and cheese popups reuse text 3 but keep their own IDs, so they open
			// different shop cards.
			initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_3");
			initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_3");	
			initID = 3;
		}
		
		public static void InitCheeseBuy()
		{
			initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_3");
			initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_3");	
			initID = 4;
		}
				
		public static void InitDecoration()
		{
			initName = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_4");
			initDescription = BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_4");
			initID = 5;
		}
	}
}
