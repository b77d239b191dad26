/*
 * Turns a sprite into a press button that starts a yoghurt with its ingredient at the linked
 * construction site. Start resolves the site and renderer and enables the button only when the
 * ingredient manager reports the ingredient available. A press acts only while the button is
 * enabled, the level is running, and either no tutorial is active or this button is the tutorial's
 * source. It then shows the pushed sprite, starts the yoghurt, reports the click to the tutorial
 * and plays the click sound.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    [RequireComponent(typeof(SpriteRenderer))]
    [RequireComponent(typeof(BoxCollider2D))]
    public sealed class YoghurtMachineIngredientButton : MonoBehaviour
    {
        /// <summary>
        /// Must carry a YoghurtOrderConstructionSite, which is resolved once in Start.
        /// </summary>
        public GameObject ConstructionSite;

        public YoghurtIngredient Ingredient;

        public Sprite ButtonSpriteNormal;
        public Sprite ButtonSpritePushed;
        public Sprite ButtonSpriteDisabled;

        public AudioSource ButtonClick;

        private YoghurtOrderConstructionSite m_ConstructionSite;
        private SpriteRenderer m_ButtonSprite;
        public bool IsEnabled = false;

        void Start()
        {
            m_ConstructionSite = ConstructionSite.GetComponent<YoghurtOrderConstructionSite>();
            m_ButtonSprite = GetComponent<SpriteRenderer>();
            m_ButtonSprite.sprite = ButtonSpriteNormal;

            bool isAvailable = YoghurtIngredientManager.Instance.IsIngredientAvailable(Ingredient);
            SetAvailable(isAvailable);
        }

        /// <summary>
        /// A disabled button shows its disabled sprite and ignores presses.
        /// </summary>
        private void SetAvailable(bool value)
        {
            IsEnabled = value;
            m_ButtonSprite.sprite = (value) ? ButtonSpriteNormal : ButtonSpriteDisabled;
        }

        private void OnMouseDown()
        {
            if (IsEnabled && !GameplayManager.Instance.IsEndLevel)
            {
                if (!TutorialSystem.Instance.IsTutorialActive || TutorialSystem.Instance.IsTutorialSource(gameObject))
                {
                    m_ButtonSprite.sprite = ButtonSpritePushed;
                    m_ConstructionSite.BeginCreateYoghurt(Ingredient);
                    TutorialSystem.Instance.HandleGameplayAction(gameObject, null, TutorialAction.Click);
                    if (ButtonClick != null)
                        ButtonClick.Play();
                }
            }
        }

        /// <summary>
        /// Restores the normal sprite on release whenever the button is enabled, even if the press
        /// itself was blocked.
        /// </summary>
        private void OnMouseUp()
        {
            if (IsEnabled)
            {
                m_ButtonSprite.sprite = ButtonSpriteNormal;
            }
        }
    }
}
