/*
 * Popup describing an upgrade, filled from static fields that one of the Init methods sets before
 * it loads. Start makes it the current screen, remembers the previous one, and shows the stored
 * caption, message and icon. GoToShop moves to the next level when that level can be played, opens
 * the upgrade or decoration scene chosen by initID and closes the popup.
 */
namespace GalleNo.SaladManager {
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class BMInfoScreen : UIScreen {
        /// <summary>
        /// Set by the static Init methods, which can run before this screen exists.
        /// </summary>
        private static string initName = string.Empty;
        private static string initDescription = string.Empty;
        /// <summary>
        /// Index into spriteIcons and the selector for GoToShop's destination, from 0 to 3.
        /// </summary>
        private static int initID = 0;

        public GameObject mainObject;

        public Sprite[] spriteIcons;

        public Text buttonText;
        public Text name;
        public Text description;
        public Image icon;

        public override void Start() {
            base.Start();

            BMSoundManager.PlaySound("screen_open");

            if (UIScreen.CurrentScreen != null) {
                // Remembered so onBack can re-enable it and make it current again.
                parentScreen = UIScreen.CurrentScreen;
            }
            UIScreen.CurrentScreen = this;

            name.text = initName;
            description.text = initDescription;
            icon.sprite = spriteIcons[initID];

            buttonText.text = BMLanguagePack.GetTranslatedString("TID_SHOP");
        }

        

        private void Update() {

        }

        public override void onBack() {
            base.onBack();
            // Re-enables back on the menu bar, which InitUpgradeBowl turns off.
            BMMenuBar.CanBack(true);
            if (parentScreen != null) {
                parentScreen.EnableScreen();
                UIScreen.CurrentScreen = parentScreen;
            }
            // Destroys the whole popup object, not just this component.
            Destroy(mainObject);
        }

        public void GoToShop() {
            BMSoundManager.PlaySound("menu1");

            var curLevelIndex = LevelManager.Instance.CurrentLevelIndex;
            var nextLevelIndex = curLevelIndex + 1;
            // Moves on to the next level index before leaving, only when it can be played.
            if (LevelManager.Instance.CanPlayLevel(nextLevelIndex))
            {
                LevelManager.Instance.PlayLevel(nextLevelIndex);
            }

            switch (initID) {
            
            case 0:
                // Records level info as the parent scene of the shop scene being opened.
                UIScreen.ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.FoodUpgrade, LoadSceneMode.Single);
                break;
            case 1:
                // Queues a one-time scroll to and selection of that list entry on the equipment
                // screen.
                BMEquipmentScroll.ActiveItem(1);
                UIScreen.ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.FoodUpgrade, LoadSceneMode.Single);
                break;
            case 2:
                BMEquipmentScroll.ActiveItem(21);
                UIScreen.ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.FoodUpgrade, LoadSceneMode.Single);
                break;
            case 3:
                BMDecorationScroll.ActiveItem(0);
                UIScreen.ParentScene = BMScenesList.LevelInfo;
                SceneManager.LoadScene(BMScenesList.Decoration, LoadSceneMode.Single);
                break;
            }
            onBack();
        }

        public static void InitUpgradeBowl() {
            BMMenuBar.CanBack(false);
            initName = BMLanguagePack.GetTranslatedString("TID_MENUTUTORIAL1_POPUP_CAPTION");
            initDescription = BMLanguagePack.GetTranslatedString("TID_MENUTUTORIAL1_POPUP_MESSAGE");
            initID = 0;
        }

        public static void InitUpgradeIngredient() {
            initName = BMLanguagePack.GetTranslatedString("TID_MENUTUTORIAL2_POPUP_CAPTION");
            initDescription = BMLanguagePack.GetTranslatedString("TID_MENUTUTORIAL2_POPUP_MESSAGE");
            initID = 1;
        }

        public static void InitUpgradeYoghurtMachine() {
            initName = BMLanguagePack.GetTranslatedString("TID_MENUTUTORIAL3_POPUP_CAPTION");
            initDescription = BMLanguagePack.GetTranslatedString("TID_MENUTUTORIAL3_POPUP_MESSAGE");
            initID = 2;
        }

        public static void InitUpgradeDecorations() {
            initName = BMLanguagePack.GetTranslatedString("TID_MENUTUTORIAL4_POPUP_CAPTION");
            initDescription = BMLanguagePack.GetTranslatedString("TID_MENUTUTORIAL4_POPUP_MESSAGE");
            initID = 3;
        }
    }
}
