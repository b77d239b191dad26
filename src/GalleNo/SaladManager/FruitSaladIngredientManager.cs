/*
 * Holds one descriptor per fruit and one per topping, collected in Awake from the components of
 * the Ingredients and Toppings objects, and exposes itself through the static Instance set there.
 * Lookups index these arrays by enum value minus one, so each object list must follow enum order
 * with None left out. LoadDescriptorsFromXml fills descriptors from an XML element.
 * SavePreferences and LoadPreferences store and restore them under keys built from a prefix and
 * the ingredient name. Awake must run before any other member is used, because the arrays are null
 * until then.
 */
using UnityEngine;
using System.Xml;

namespace GalleNo.SaladManager
{
    public class FruitSaladIngredientManager : MonoBehaviour
    {
        /// <summary>
        /// Keys take the form SL_FIngredient_Kiwi for fruits and SL_FTIngredient_Cream for
        /// toppings, so renaming an enum member changes its key and leaves the old saved value
        /// unread.
        /// </summary>
        private const string PlayerPreferencesPrefix = "SL_FIngredient";
        private const string ToppingPreferencesPrefix = "SL_FTIngredient";

        /// <summary>
        /// Set in Awake, so each newly woken manager replaces the previous one.
        /// </summary>
        public static FruitSaladIngredientManager Instance { get; private set; }
        private void Awake()
        {
            Instance = this;
            // Slot i holds the descriptor component of Ingredients[i]; slot 0 must therefore
            // describe Kiwi (value 1).
            m_IngredientDescriptors = new FruitSaladIngredientDescriptor[Ingredients.Length];
            for (int i = 0; i < Ingredients.Length; ++i)
            {
                m_IngredientDescriptors[i] = Ingredients[i].GetComponent<FruitSaladIngredientDescriptor>();
            }
            m_ToppingDescriptors = new FruitSaladToppingIngredientDescriptor[Toppings.Length];
            for (int i = 0; i < Toppings.Length; ++i)
            {
                m_ToppingDescriptors[i] = Toppings[i].GetComponent<FruitSaladToppingIngredientDescriptor>();
            }
        }

        /// <summary>
        /// Ordered by enum value starting at 1: Kiwi, Strawberries, Banana, Orange for Ingredients,
        /// and Cream, Chocolate for Toppings.
        /// </summary>
        public GameObject[] Ingredients;
        public GameObject[] Toppings;

        private FruitSaladIngredientDescriptor[] m_IngredientDescriptors;
        private FruitSaladToppingIngredientDescriptor[] m_ToppingDescriptors;

        /// <summary>
        /// Returns true at the first available fruit; toppings are not considered, and with no
        /// fruits the result is false.
        /// </summary>
        public bool IsAnyIngredientAvailable()
        {
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                if (m_IngredientDescriptors[index].IsAvailable)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For example, Banana (3) reads slot 2. None returns null, which the callers use to skip
        /// empty order slots; a value past the array length throws IndexOutOfRangeException.
        /// </summary>
        public FruitSaladIngredientDescriptor GetDescriptor(FruitSaladIngredient ingredient)
        {
            if (ingredient == FruitSaladIngredient.None)
            {
                return null;
            }
            return m_IngredientDescriptors[(int)ingredient - 1];
        }

        /// <summary>
        /// Toppings follow the same rule: Chocolate (2) reads slot 1.
        /// </summary>
        public FruitSaladToppingIngredientDescriptor GetDescriptor(FruitSaladToppingIngredient ingredient)
        {
            if (ingredient == FruitSaladToppingIngredient.None)
            {
                return null;
            }
            return m_ToppingDescriptors[(int)ingredient - 1];
        }

        /// <summary>
        /// Every element child, whatever its name, must carry a Type attribute, because Type is
        /// read before the name is checked. Non-element nodes are skipped, and elements not named
        /// Ingredient or Topping are ignored.
        /// </summary>
        public void LoadDescriptorsFromXml(XmlElement element)
        {
            XmlNodeList children = element.ChildNodes;
            for (int i = 0; i < children.Count; ++i)
            {
                XmlElement child = children[i] as XmlElement;
                if (child == null)
                {
                    continue;
                }
                string type = child.Attributes["Type"].Value;
                if (child.Name == "Ingredient")
                {
                    // The parsed Type directly selects the descriptor slot, so it must name a
                    // fruit that is present in Ingredients.
                    GetDescriptor(IngredientDescriptorBase.TryParseIngredient(type, FruitSaladIngredient.None)).LoadFromXml(child);
                }
                else if (child.Name == "Topping")
                {
                    GetDescriptor(IngredientDescriptorBase.TryParseIngredient(type, FruitSaladToppingIngredient.None)).LoadFromXml(child);
                }
            }
        }

        /// <summary>
        /// Each key comes from the descriptor's own Ingredient field, not from its slot; all fruits
        /// are restored first, then all toppings.
        /// </summary>
        public void LoadPreferences()
        {
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                var descriptor = m_IngredientDescriptors[index];
                descriptor.LoadFromPreferences(PlayerPreferencesPrefix + "_" + descriptor.Ingredient.ToString());
            }
            for (int index = 0; index < m_ToppingDescriptors.Length; ++index)
            {
                var descriptor = m_ToppingDescriptors[index];
                descriptor.LoadFromPreferences(ToppingPreferencesPrefix + "_" + descriptor.Ingredient.ToString());
            }
        }

        /// <summary>
        /// Uses the same keys as LoadPreferences, built from each descriptor's Ingredient field.
        /// </summary>
        public void SavePreferences()
        {
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                var descriptor = m_IngredientDescriptors[index];
                descriptor.SaveToPreferences(PlayerPreferencesPrefix + "_" + descriptor.Ingredient.ToString());
            }
            for (int index = 0; index < m_ToppingDescriptors.Length; ++index)
            {
                var descriptor = m_ToppingDescriptors[index];
                descriptor.SaveToPreferences(ToppingPreferencesPrefix + "_" + descriptor.Ingredient.ToString());
            }
        }
    }
}
