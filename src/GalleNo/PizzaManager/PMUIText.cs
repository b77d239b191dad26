/*
 * Adds nothing to UIText; the attribute makes Unity require a Text component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.PizzaManager
{
    [RequireComponent(typeof(Text))]
    public class PMUIText : UIText
    {

    }
}
