/*
 * Shows a tutorial info popup whose text and icon are chosen by one of the static Init methods
 * before the popup starts. Start copies that static state into the UI and keeps the previously
 * current screen as its parent. GoToShop may advance the selected level, prepares tutorial state
 * for the chosen item and loads the matching shop scene with level info as the return scene. It
 * then closes the popup through onBack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    public class BMInfoScreen : UIScreen
    {
        /// <summary>
        /// Set by the Init methods and read in Start, so an Init call must come first.
        /// </summary>
        private static string initName = string.Empty;
        private static string initDescription = string.Empty;
        /// <summary>
        /// Selects both the icon and the GoToShop branch. Values 0 to 5 are used, so spriteIcons
        /// needs at least six entries.
        /// </summary>
        private static int initID = 0;

        public GameObject mainObject;
        public Sprite[] spriteIcons;

        public Text buttonText;
        public Text name;
        public Text description;
        public Image icon;

        public override void Start()
        {
            base.Start();

            BMSoundManager.PlaySound("screen_open");
            
            if (CurrentScreen != null)
            {
                // The previously current screen becomes the parent that onBack re-enables.
                parentScreen = CurrentScreen;
            }

            CurrentScreen = this;

            this.name.text = initName;
            this.description.text = initDescription;
            this.icon.sprite = spriteIcons[initID];
            this.buttonText.text = BMLanguagePack.GetTranslatedString("TID_SHOP");
        }

        private void Update()
        {

        }

        public override void onBack()
        {
            base.onBack();
            // Re-enables the menu bar's back action, which InitOven turns off.
            BMMenuBar.CanBack(true);

            if (parentScreen != null)
            {
                parentScreen.EnableScreen();
                CurrentScreen = parentScreen;
            }

            // Destroys the popup's root object rather than hiding it.
            Destroy(mainObject);
        }

        public void GoToShop()
        {
            BMSoundManager.PlaySound("menu1");

            var curLevel = BMUserCareer.GetCurrentLevelID();
            // Moves on to the next level only if it exists and is available.
            if (curLevel + 1 < BMUserCareer.maxLevel && BMUserCareer.levelInfo[curLevel + 1].available)
            {
                BMUserCareer.currentLevel++;
            }

            // Each equipment branch raises a tutorial purchase flag, which makes the equipment
            // screen leave focus to the tutorial. Each branch also records level info as the scene
            // to return to before loading the shop.
            if (initID == 0)
            {
                // oven
                BMTutorialEquipment.tutorialEquipment_FryingPanBuy = true;
                ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.FoodUpgrade);
            }
                else
            if (initID == 1)
            {
                // plate
                BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = true;
                BMEquipmentScroll.ActiveItem(1);
                ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.FoodUpgrade);
            }
                else
            if (initID == 2)
            {
                // beef bun
                BMTutorialEquipment.tutorialEquipment_BeefBuy = true;
                BMEquipmentScroll.ActiveItem(15);
                ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.FoodUpgrade);
            }
                else
            if (initID == 3)
            {
                // bun
                BMTutorialEquipment.tutorialEquipment_RollBuy = true;
                BMEquipmentScroll.ActiveItem(3);
                ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.FoodUpgrade);
            }
                else
            if (initID == 4)
            {
                BMTutorialEquipment.tutorialEquipment_CheeseBuy = true;
                BMEquipmentScroll.ActiveItem(4);
                ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.FoodUpgrade);
            }
                else
            if (initID == 5)
            {
                BMTutorialDecoration.tutorialChairBuy = true;
                BMDecorationScroll.ActiveItem(0);
                ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.Decoration);
            }

            // onBack runs after the load call, restoring the parent screen and destroying the
            // popup.
            onBack();
        }

        public static void InitOven()
        {
            // Only this initializer disables the menu bar's back action, and onBack re-enables it.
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

        /// <summary>
        /// Uses the same name and description keys as InitBeefBuy and InitCheeseBuy; only initID
        /// differs.
        /// </summary>
        public static void InitRollBuy()
        {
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
