/*
 * A trash can that accepts any dropped object. Its lid opens while something is dragged over it
 * and closes on exit or drop. The drop handler looks at where the drag started: an order site is
 * charged its order's price and emptied, and an ingredient site is charged its ingredient price.
 * Both cases play the drop sound, and charges are skipped while a tutorial is active. A charge is
 * passed to GameplayManager.AddMoney as a negative amount together with FlyoutPivot, and the base
 * handler then completes the drop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SaladManager
{
    public class TrashDestructionSite : ConstructionSite
    {
        public Sprite TrashOpenSprite;
        public Sprite TrashClosedSprite;
        public AudioSource TrashOpenSound;
        public AudioSource TrashCloseSound;
        public AudioSource TrashDropSound;
        public GameObject FlyoutPivot;

        private SpriteRenderer m_Renderer;
        private bool m_IsOpened;

        private void Start()
        {
            m_Renderer = GetComponent<SpriteRenderer>();
        }

        protected override bool OnDropObject(GameObject dropObject, GameObject dropSource)
        {
            // The source is read from DragAndDropManager's DropSource, not from the dropSource
            // argument.
            var constructionSite = DragAndDropManager.Instance.DropSource.GetComponent<OrderConstructionSite>();
            if (constructionSite != null)
            {
                if (!TutorialSystem.Instance.IsTutorialActive)
                {
                    var order = dropObject.GetComponent<BaseOrder>();
                    // This relies on an object dragged from an order site carrying a BaseOrder.
                    var money = order.ComputePrice();
                    GameplayManager.Instance.AddMoney(-money, FlyoutPivot);
                }

                // The site is emptied even during a tutorial; only the charge is skipped.
                constructionSite.CreateEmpty();
                PlayDropSound();
            }

            var ingredientSite = DragAndDropManager.Instance.DropSource.GetComponent<IngredientConstructionSite>();
            if (ingredientSite != null)
            {
                if (!TutorialSystem.Instance.IsTutorialActive)
                {
                    float money = ingredientSite.ComputePrice();
                    GameplayManager.Instance.AddMoney(-money, FlyoutPivot);
                }

                PlayDropSound();
            }

            // The lid closes whether or not the drop came from a known site.
            DoCloseTrash();

            return base.OnDropObject(dropObject, dropSource);
        }

        private void PlayDropSound()
        {
            if (TrashDropSound != null)
            {
                TrashDropSound.Play();
            }
        }

        protected override bool CanDropObject(GameObject dropObject, GameObject dropSource)
        {
            return true;
        }

        protected override void OnMouseEnterHandler()
        {
            base.OnMouseEnterHandler();

            // The lid opens only while something is being dragged; plain hovering does nothing.
            if (DragAndDropManager.Instance.DropObject != null)
            {
                DoOpenTrash();
            }
        }

        protected override void OnMouseExitHandler()
        {
            base.OnMouseExitHandler();
            DoCloseTrash();
        }

        private void DoOpenTrash()
        {
            // The m_IsOpened guard stops the open and close sounds from replaying on repeated
            // enter and exit events.
            if (!m_IsOpened)
            {
                m_IsOpened = true;
                m_Renderer.sprite = TrashOpenSprite;
                if (TrashOpenSound != null)
                {
                    TrashOpenSound.Play();
                }
            }
        }

        private void DoCloseTrash()
        {
            if (m_IsOpened)
            {
                m_IsOpened = false;
                m_Renderer.sprite = TrashClosedSprite;
                if (TrashCloseSound != null)
                {
                    TrashCloseSound.Play();
                }
            }
        }
    }
}
