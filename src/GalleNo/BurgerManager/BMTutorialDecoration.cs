/*
 * Shows a congratulation popup when the first chair decoration is bought during the shop tutorial.
 * Update raises it when the static upgrade flag (set through UpgradeButton) and tutorialChairBuy
 * are both true and the chair is at level 1. Hiding it restores back navigation, plays a click
 * sound and returns to the previous UI screen.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.BurgerManager;

namespace GalleNo.BurgerManager
{
    public class BMTutorialDecoration : MonoBehaviour
    {
        public static bool upgrade;
        public static bool tutorialChairBuy = false;

        public GameObject congratulationScreen;
        public Text congratulationBuyText;

        void Start()
        {
            ResetTutorial();
        }

        public void ResetTutorial()
        {
            upgrade = false;
            congratulationScreen.SetActive(false);
        }

        void Update()
        {
            // Checked every frame. Neither flag is cleared here, so the popup is re-activated each
            // frame while all three conditions hold.
            if (tutorialChairBuy && upgrade && BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel() == 1)
            {
                ShowCongratulation("TID_TUTORIAL_SHOP_END_4");
            }
        }

        public void ShowCongratulation(string text)
        {
            congratulationBuyText.text = BMLanguagePack.GetTranslatedString(text);
            congratulationScreen.SetActive(true);
            // Back navigation stays off while the popup shows; HideCongratulation turns it back
            // on.
            BMMenuBar.CanBack(false);
        }

        public void HideCongratulation()
        {
            congratulationScreen.SetActive(false);
            BMMenuBar.CanBack(true);
            BMSoundManager.PlaySound("menu1");
            UIScreen.Back();
        }

        public static void UpgradeButton()
        {
            upgrade = true;
        }
    }
}
