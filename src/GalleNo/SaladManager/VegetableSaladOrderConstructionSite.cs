/*
 * Holds the vegetable salad glass that the player builds by dragging ingredients onto it. On
 * Start, the site compares the salad station's upgrade level with its Index, and only an unlocked
 * site gets an empty order under the placement pivot. CanDropObject checks a drop through the
 * current order's CanPlaceIngredient. OnDropObject then routes it by the dropped object's
 * component to the matching AddIngredient overload, followed by a put-on sound and a tutorial
 * hook.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public sealed class VegetableSaladOrderConstructionSite : OrderConstructionSite
    {
        private VegetableSaladOrder m_Order;

        /// <summary>
        /// Position of this site in the station's unlock sequence, compared with the upgrade's
        /// level index.
        /// </summary>
        public int Index;
        
        public VegetableSaladOrderConstructionSite()
            : base()
        {
        }

        public AudioSource[] PutOnSound;
        /// <summary>
        /// Plays one of the sounds chosen at random, and does nothing when the array is empty.
        /// </summary>
        private void PlayRandomPutOnSound()
        {
            if (PutOnSound.Length > 0)
            {
                var index = UnityEngine.Random.Range(0, PutOnSound.Length);
                PutOnSound[index].Play();
            }
        }


        void Start()
        {
            SetAvailable();
        }

        /// <summary>
        /// Site N becomes usable once the upgrade level index reaches N; for example, level index 1
        /// unlocks sites 0 and 1. The grow effect plays only the first time a site becomes usable
        /// in gameplay, and the site is then marked discovered so the effect does not repeat. An
        /// unlocked site drops its placeholder sprite and gets an empty glass.
        /// </summary>
        void SetAvailable()
        {
            var upgradeDescriptor = EquipmentUpgradeManager.Instance.GetDescriptor(EquipmentItem.CREATOR_VegetableSalads);

            bool isAvail = upgradeDescriptor.EQ_LevelIndex >= Index;
            CanGrab = isAvail;

            if (!upgradeDescriptor.EQ_IsDiscoveredInGameplay(Index) && isAvail)
            {
                InitGrowEffect(1, CustomerManager.Instance.NewItemEffectParticle);
                upgradeDescriptor.EQ_MarkAsDiscoveredInGameplay(Index);
            }

            if (isAvail)
            {
                var spriteRenderer = GetComponent<SpriteRenderer>();
                spriteRenderer.sprite = null;
                CreateEmpty();
            }
        }

        /// <summary>
        /// The new glass sits at the placement pivot's origin and becomes ConstructedObject, and
        /// m_Order caches its order component for drop handling.
        /// </summary>
        public override void CreateEmpty()
        {
            m_Order = null;
            base.CreateEmpty();

            GameObject order = VegetableSaladOrder.CreateEmpty(PrefabDescriptor, SortingOrder);
            order.transform.parent = CurrentPlacementPivot.transform;
            order.transform.localPosition = Vector3.zero;
            order.transform.localScale = Vector3.one;
            order.transform.rotation = Quaternion.identity;
            ConstructedObject = order;
            m_Order = order.GetComponent<VegetableSaladOrder>();
        }

        /// <summary>
        /// Refused when the base handler refuses or no glass exists. Base drops and topping drops
        /// are told apart by which drop component the object carries.
        /// </summary>
        protected override bool OnDropObject(GameObject dropObject, GameObject dropSource)
        {
            if (!base.OnDropObject(dropObject, dropSource) || m_Order == null)
            {
                return false;
            }

            var dropBase = dropObject.GetComponent<VegetableSaladBaseIngredientDropObject>();
            if (dropBase != null)
            {
                m_Order.AddIngredient(dropBase.Ingredient);
                PlayRandomPutOnSound();
                CustomerManager.Instance.ApplyIncompatibleOrderTutorial(this, m_Order);
                return true;
            }

            var dropIngredient = dropObject.GetComponent<VegetableSaladIngredientDropObject>();
            if (dropIngredient != null)
            {
                m_Order.AddIngredient(dropIngredient.Ingredient);
                PlayRandomPutOnSound();
                CustomerManager.Instance.ApplyIncompatibleOrderTutorial(this, m_Order);
                return true;
            }

            return false;
        }

        protected override bool CanDropObject(GameObject dropObject, GameObject dropSource)
        {
            if (m_Order == null)
            {
                return false;
            }

            return m_Order.CanPlaceIngredient(dropObject);
        }

    }
}
