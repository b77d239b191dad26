/*
 * Adds no members to UIText; RequireComponent makes Unity keep a Text component on the same
 * object.
 */
using UnityEngine.UI;
using UnityEngine;

namespace GalleNo.SaladManager
{
    [RequireComponent(typeof(Text))]
    public class BMUIText : UIText
    {

    }

}
