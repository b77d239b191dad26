/*
 * Popup that explains a newly available item type and offers to open the matching shop. A caller
 * chooses the content first through one of the static Init methods, which fill a shared name,
 * description and icon index; Start then copies them into the UI, records the screen that was
 * current as its parent and becomes current. GoToShop may advance to the next level, sets the
 * tutorial flag and scroll target for the chosen type, loads the equipment or decoration scene,
 * and closes the popup through onBack, which re-enables the parent and destroys mainObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.PizzaManager
{
    public class PMInfoScreen : UIScreen
    {
        /// <summary>
        /// Shared between the static Init methods and the next instance's Start; they keep their
        /// last values until another Init runs.
        /// </summary>
        private static string initName = string.Empty;
        private static string initDescription = string.Empty;

        /// <summary>
        /// Chooses both the icon in spriteIcons and the GoToShop branch: 0 oven, 1 plate, 2
        /// ingredient, 3 decoration.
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

            PMSoundManager.PlaySound("screen_open");

            if (UIScreen.CurrentScreen != null)
            {
                parentScreen = UIScreen.CurrentScreen;
            }
            CurrentScreen = this;

            name.text = initName;
            description.text = initDescription;
            icon.sprite = spriteIcons[initID];
            buttonText.text = PMLanguagePack.GetTranslatedString("TID_SHOP");
        }

        private void Update()
        {
            
        }

        public override void onBack()
        {
            base.onBack();
            // Allows back in the menu bar again, undoing the CanBack(false) from InitOven.
            PMMenuBar.CanBack(true);

            if (parentScreen != null)
            {
                parentScreen.EnableScreen();
                CurrentScreen = parentScreen;
            }

            Destroy(mainObject);
        }

        public void GoToShop()
        {
            PMSoundManager.PlaySound("menu1");

            int currentLevelID = PMUserCareer.GetCurrentLevelID();
            // Moves to the next level only if it exists and is marked available.
            if (currentLevelID + 1 < PMUserCareer.maxLevel && PMUserCareer.levelInfo[currentLevelID + 1].available)
            {
                PMUserCareer.currentLevel++;
            }

            if (initID == 0)//Oven
            {
                PMTutorialEquipment.tutorialOvenBuy = true;
                UIScreen.ParentScene = PMScenesList.LevelInfo;
                SceneManager.LoadScene(PMScenesList.FoodUpgrade);
            }
            else if (initID == 1)//Plate
            {
                PMTutorialEquipment.tutorialPlateBuy = true;
                // The plate preselects equipment card 0 and the ingredient card 4; the oven branch
                // sets no card.
                PMEquipmentScroll.ActiveItem(0);
                UIScreen.ParentScene = PMScenesList.LevelInfo;
                SceneManager.LoadScene(PMScenesList.FoodUpgrade);

            }
            else if (initID == 2)//Ingredient
            {
                PMTutorialEquipment.tutorialKetchupBuy = true;
                PMEquipmentScroll.ActiveItem(4);
                UIScreen.ParentScene = PMScenesList.LevelInfo;
                SceneManager.LoadScene(PMScenesList.FoodUpgrade);
            }
            else if (initID == 3)//Decoration
            {
                PMTutorialDecoration.tutorialChairBuy = true;
                PMDecorationScroll.ActiveItem(0);
                UIScreen.ParentScene = PMScenesList.LevelInfo;
                SceneManager.LoadScene(PMScenesList.Decoration);
            }

            // Closes the popup after the scene load is requested; the load is not immediate, so
            // this still runs in the current scene.
            onBack();
        }

        /// <summary>
        /// Only the oven popup blocks the menu bar's back action; onBack allows it again.
        /// </summary>
        public static void InitOven()
        {
            PMMenuBar.CanBack(false);

            initName = PMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_1");
            initDescription = PMLanguagePack.GetTranslatedString("TID_INFO_POPUP_1");
            initID = 0;
        }

        public static void InitPlate()
        {
            initName = PMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_2");
            initDescription = PMLanguagePack.GetTranslatedString("TID_INFO_POPUP_2");
            initID = 1;
        }

        public static void InitIngredient()
        {
            initName = PMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_3");
            initDescription = PMLanguagePack.GetTranslatedString("TID_INFO_POPUP_3");
            initID = 2;
        }

        public static void InitDecoration()
        {
            initName = PMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_4");
            initDescription = PMLanguagePack.GetTranslatedString("TID_INFO_POPUP_4");
            initID = 3;
        }
    }
}
