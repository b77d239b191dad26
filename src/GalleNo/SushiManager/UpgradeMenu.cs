/*
 * Lets other code ask for the decoration tab before the upgrade menu opens. ActiveDecorationTab
 * sets a static flag, and Start clicks the decoration tab button when the flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.Dispatcher;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace GalleNo.SushiManager
{
    public class UpgradeMenu : MonoBehaviour
    {
        public Button foodTabBtn, decorationTabBtn;

        private static bool runDecorationTabWindow = false;

        public void Start()
        {
            if (UpgradeMenu.runDecorationTabWindow)
            {
                decorationTabBtn.onClick.Invoke();
            }
            // Cleared in either case, so a request applies to one opening only.
            UpgradeMenu.runDecorationTabWindow = false;
        }

        public static void ActiveFoodTab()
        {
            UpgradeMenu.runDecorationTabWindow = false;
        }

        public static void ActiveDecorationTab()
        {
            UpgradeMenu.runDecorationTabWindow = true;
        }
    }
}
