/*
 * Serves as the scene-wide lookup for salad base and topping descriptors. Awake registers Instance
 * and gathers one descriptor per prefab, and GetDescriptor maps an enum value to its array slot.
 * LoadDescriptorsFromXml fills those descriptors from configuration elements, and LoadPreferences
 * and SavePreferences move each descriptor's state to and from player preferences under keys built
 * from its own value. Every lookup and loading call depends on Awake having built the arrays
 * first.
 */
using UnityEngine;
using System.Xml;

namespace GalleNo.SaladManager
{
    public class VegetableSaladIngredientManager : MonoBehaviour
    {
        private const string BasePreferencesPrefix = "SL_VBIngredient";
        private const string PlayerPreferencesPrefix = "SL_VIngredient";

        public static VegetableSaladIngredientManager Instance { get; private set; }
        private void Awake()
        {
            // The last instance to wake becomes Instance. Construction sites read it in their
            // Start, which Unity runs after Awake for objects present at load.
            Instance = this;
            m_BaseDescriptors = new VegetableSaladBaseIngredientDescriptor[BaseIngredients.Length];
            // Prefab order must match enum order without None: BaseIngredients[0] is Lettuce, [1]
            // Spinach, [2] Arugula. A prefab lacking the descriptor component leaves a null slot.
            for (int i = 0; i < BaseIngredients.Length; ++i)
            {
                m_BaseDescriptors[i] = BaseIngredients[i].GetComponent<VegetableSaladBaseIngredientDescriptor>();
            }
            m_IngredientDescriptors = new VegetableSaladIngredientDescriptor[Ingredients.Length];
            for (int i = 0; i < Ingredients.Length; ++i)
            {
                m_IngredientDescriptors[i] = Ingredients[i].GetComponent<VegetableSaladIngredientDescriptor>();
            }
        }

        public GameObject[] BaseIngredients;
        public GameObject[] Ingredients;

        private VegetableSaladBaseIngredientDescriptor[] m_BaseDescriptors;
        private VegetableSaladIngredientDescriptor[] m_IngredientDescriptors;

        public VegetableSaladBaseIngredientDescriptor GetDescriptor(VegetableSaladBaseIngredient ingredient)
        {
            if (ingredient == VegetableSaladBaseIngredient.None)
            {
                return null;
            }
            // Shifts past None, so Spinach (2) reads slot 1. A value beyond the array's end
            // throws.
            return m_BaseDescriptors[(int)ingredient - 1];
        }

        public VegetableSaladIngredientDescriptor GetDescriptor(VegetableSaladIngredient ingredient)
        {
            if (ingredient == VegetableSaladIngredient.None)
            {
                return null;
            }
            return m_IngredientDescriptors[(int)ingredient - 1];
        }

        public void LoadDescriptorsFromXml(XmlElement element)
        {
            XmlNodeList children = element.ChildNodes;
            for (int i = 0; i < children.Count; ++i)
            {
                // Text, comment and other non-element nodes are skipped.
                XmlElement child = children[i] as XmlElement;
                if (child == null)
                {
                    continue;
                }
                // Every element must carry a Type attribute, and it must resolve to a value other
                // than None, because None gives a null descriptor to load into.
                string type = child.Attributes["Type"].Value;
                // Elements named anything other than BaseIngredient or Ingredient are ignored.
                if (child.Name == "BaseIngredient")
                {
                    GetDescriptor(IngredientDescriptorBase.TryParseIngredient(type, VegetableSaladBaseIngredient.None)).LoadFromXml(child);
                }
                else if (child.Name == "Ingredient")
                {
                    GetDescriptor(IngredientDescriptorBase.TryParseIngredient(type, VegetableSaladIngredient.None)).LoadFromXml(child);
                }
            }
        }

        public void LoadPreferences()
        {
            for (int index = 0; index < m_BaseDescriptors.Length; ++index)
            {
                var descriptor = m_BaseDescriptors[index];
                // Keys use the descriptor's own Ingredient, not its slot, e.g.
                // SL_VBIngredient_Spinach. The separate prefixes keep base and topping keys apart.
                descriptor.LoadFromPreferences(BasePreferencesPrefix + "_" + descriptor.Ingredient.ToString());
            }
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                var descriptor = m_IngredientDescriptors[index];
                descriptor.LoadFromPreferences(PlayerPreferencesPrefix + "_" + descriptor.Ingredient.ToString());
            }
        }

        /// <summary>
        /// Writes under the same keys LoadPreferences reads, so the two must change together.
        /// </summary>
        public void SavePreferences()
        {
            for (int index = 0; index < m_BaseDescriptors.Length; ++index)
            {
                var descriptor = m_BaseDescriptors[index];
                descriptor.SaveToPreferences(BasePreferencesPrefix + "_" + descriptor.Ingredient.ToString());
            }
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                var descriptor = m_IngredientDescriptors[index];
                descriptor.SaveToPreferences(PlayerPreferencesPrefix + "_" + descriptor.Ingredient.ToString());
            }
        }
    }
}
