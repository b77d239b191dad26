/*
 * Sets this object's Image to white with the given alpha, replacing any existing tint.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    public class SetImageAlpha : MonoBehaviour
    {
        public void SetAlpha(float alphaPercentage)
        {
            gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, alphaPercentage);
        }
    }
}
