/*
 * Shows whether a yoghurt ingredient is stocked at the machine, decided once in Start. When the
 * ingredient is available, IngredientConstructionSite.ApplyUpgrade picks the sprite from StateFull
 * by the machine's upgrade level. Otherwise StateEmpty is shown.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    [RequireComponent(typeof(SpriteRenderer))]
    public sealed class YoghurtMachineIngredientIndicator : MonoBehaviour
    {
        public GameObject ConstructionSite;

        /// <summary>
        /// One sprite per machine upgrade level, selected by ApplyUpgrade.
        /// </summary>
        public Sprite[] StateFull;
        public Sprite StateEmpty;

        public YoghurtIngredient Ingredient;

        private SpriteRenderer m_Indicator;
        private bool IsEnabled = false;

        void Start()
        {
            var sr = GetComponent<SpriteRenderer>();
            m_Indicator = sr;

            bool isAvailable = YoghurtIngredientManager.Instance.IsIngredientAvailable(Ingredient);
            SetAvailable(isAvailable);
        }

        private void SetAvailable(bool value)
        {
            IsEnabled = value;
            if (value)
            {
                var upgradeStage = EquipmentUpgradeManager.Instance.GetDescriptor(EquipmentItem.CREATOR_YoghurtMachine);
                IngredientConstructionSite.ApplyUpgrade((IngredientUpgradeLevel)(upgradeStage.EQ_UpgradeLevel), m_Indicator, StateFull);
            }
            else
            {
                m_Indicator.sprite = StateEmpty;
            }
        }

    }
}
