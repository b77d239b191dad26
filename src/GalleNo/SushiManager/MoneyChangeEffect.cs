/*
 * Formats a money change as "+5 $" or "-3 $". A negative value's own sign supplies the minus, and
 * zero shows "0 $" in loseColor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Change money showing on the screen
    public class MoneyChangeEffect : MonoBehaviour
    {

        public Text changeTxt;

        public Color gainColor;
        public Color loseColor;

        public void SetMoneyValue(float change)
        {
            changeTxt.text = string.Format("{0}{1} $", (change > 0 ? "+" : string.Empty), change);
            changeTxt.color = change > 0 ? gainColor : loseColor;
        }
    }
}
