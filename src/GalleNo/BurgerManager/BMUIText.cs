/*
 * Burger-game text label: UIText unchanged, with a Text component required.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo;

namespace GalleNo.BurgerManager
{
    [RequireComponent(typeof(Text))]
    public class BMUIText : UIText
    {
    }
}
