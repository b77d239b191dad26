/*
 * Runs the yoghurt machine station. Whether the machine upgrade was discovered decides if the
 * station, its buttons and its indicators are shown. When discovered, it keeps an empty
 * YoghurtOrder cup at its placement pivot and fills it when BeginCreateYoghurt is called. Filling
 * resets a timer that FixedUpdate advances; once the timer reaches CreationTime, the stream is
 * hidden, grabbing is allowed and a cooloff tutorial action is reported once.
 */
using GalleNo.SushiManager;
using UnityEngine;

namespace  GalleNo.SaladManager {

    public sealed class YoghurtOrderConstructionSite : OrderConstructionSite {
        public float CreationTime;

        YoghurtOrder m_Order;
        public GameObject[] IngredientIndicators;
        public GameObject[] Buttons;
        public GameObject YoghurtStream;
        public Sprite[] Upgrades;
        public AudioSource MachineSound;

        float m_CreateYoghurtTimeout;

        bool m_IsCooloff;

        void Start() {
            SetAvailable();
        }

        void SetAvailable() {
            EquipmentUpgradeDescriptor descriptor = EquipmentUpgradeManager.Instance.GetDescriptor(EquipmentItem.CREATOR_YoghurtMachine);
            bool isAvailableEquip = descriptor.EQ_WasDiscovered;
            
            this.CanGrab     = isAvailableEquip;
            // Deactivating the object does not end this call; the loops, the discovery check and
            // the upgrade sprite below still run.
            gameObject.SetActive(isAvailableEquip);
            
            for (int i = 0; i < this.IngredientIndicators.Length; ++i) {
                GameObject obj = this.IngredientIndicators[i];
                if (obj != null) {
                    obj.SetActive(isAvailableEquip);
                }
            }

            for (int i = 0; i < this.Buttons.Length; ++i) {
                GameObject obj = this.Buttons[i];
                if (obj != null) {
                    obj.SetActive(isAvailableEquip);
                }
            }
            
            // The grow effect plays once, because the descriptor is marked right after it.
            if (descriptor.EQ_WasDiscoveredInGameplay == true){
                InitGrowEffect(1f, CustomerManager.Instance.NewItemEffectParticle);
                descriptor.EQ_MarkAsDiscoveredInGameplay();
            }
            
            // Only a discovered machine gets an empty cup, so m_Order stays null otherwise.
            if (isAvailableEquip) {
                CreateEmpty();
            }
            
            IngredientConstructionSite.ApplyUpgrade((IngredientUpgradeLevel)descriptor.EQ_UpgradeLevel, GetComponent<SpriteRenderer>(), Upgrades);
        }

        public override void CreateEmpty() {
            m_Order = null;

            base.CreateEmpty();
            
            GameObject obj = YoghurtOrder.CreateEmpty(PrefabDescriptor, SortingOrder);
            
            obj.transform.parent             = CurrentPlacementPivot.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale    = Vector3.one;
            obj.transform.rotation      = Quaternion.identity;
            // The new cup becomes the site's constructed object at the current pivot and cannot be
            // grabbed yet.
            ConstructedObject          = obj;
            m_Order                    = obj.GetComponent<YoghurtOrder>();

            ActualCanGrab = false;
        }

        /// <summary>
        /// The station refuses every drop; cups are filled only through BeginCreateYoghurt.
        /// </summary>
        protected override bool CanDropObject(GameObject dropObject, GameObject dropSource) {
            return false;
        }

        protected override bool OnDropObject(GameObject dropObject, GameObject dropSource) {
            return false;
        }

        /// <summary>
        /// The timer runs on every fixed step, filled or not. Once it passes CreationTime, each
        /// step hides the stream and allows grabbing, and m_IsCooloff limits the tutorial report to
        /// one per fill.
        /// </summary>
        void FixedUpdate() {
            m_CreateYoghurtTimeout += Time.fixedDeltaTime;

            if (m_CreateYoghurtTimeout >= CreationTime) {
                YoghurtStream.SetActive(false);
                ActualCanGrab = true;

                if (m_IsCooloff) {
                    TutorialSystem.Instance.HandleGameplayAction(gameObject, null, TutorialAction.Cooloff);
                    m_IsCooloff = false;
                }
            }
        }

        /// <summary>
        /// Needs m_Order, which exists only after CreateEmpty. Does nothing when the cup already
        /// holds an ingredient or the lookup fails.
        /// </summary>
        public void BeginCreateYoghurt(YoghurtIngredient ingredient) {
            if (m_Order.AddIngredient(ingredient) == true) {
                m_CreateYoghurtTimeout = 0.0f;
                ActualCanGrab    = false;
                m_IsCooloff           = true;
                
                int index = (int) ingredient; 
                
                // The stream animator is stopped and its sprite cleared before the object is
                // shown; it is then given the zero-based ingredient index, which is the enum value
                // minus 1.
                Animator an           = YoghurtStream.GetComponent<Animator>();
                an.Stop();

                SpriteRenderer sr = YoghurtStream.GetComponent<SpriteRenderer>();
                sr.sprite        = null;
                YoghurtStream.SetActive(true);

                an.SetInteger("ingredient", index - 1);
                an.enabled = true;
                an.Play("New State");

                CustomerManager.Instance.ApplyIncompatibleOrderTutorial(this, m_Order); // if yoghurt is wrong

                if (MachineSound != null) {
                    MachineSound.Play();
                }
            }
        }
    }
}
