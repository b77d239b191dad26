/*
 * Keeps one descriptor per yoghurt ingredient, read from the Ingredients objects on Awake and
 * reached through a static Instance. A lookup maps an ingredient's enum value to an array slot, so
 * the Ingredients array must be ordered to match the enum. XML loading, preference saving and
 * discovery calls are forwarded to each descriptor in turn. Per-ingredient preference keys are
 * built from a fixed prefix and the ingredient name.
 */
using UnityEngine;
using System.Xml;

namespace GalleNo.SaladManager
{
    public class YoghurtIngredientManager : MonoBehaviour
    {
        private const string PlayerPreferencesPrefix = "SL_YIngredient";

        public static YoghurtIngredientManager Instance { get; private set; }
        /// <summary>
        /// Sets the static Instance, so a later Awake on another manager replaces it. Descriptors
        /// are cached in the same order as Ingredients.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            m_IngredientDescriptors = new YoghurtIngredientDescriptor[Ingredients.Length];
            for (int i = 0; i < Ingredients.Length; ++i)
            {
                var gameObject = Ingredients[i];
                var descriptor = gameObject.GetComponent<YoghurtIngredientDescriptor>();
                m_IngredientDescriptors[i] = descriptor;
            }
        }

        /// <summary>
        /// Needs one object per non-None ingredient in enum order, each carrying a
        /// YoghurtIngredientDescriptor.
        /// </summary>
        public GameObject[] Ingredients;

        private YoghurtIngredientDescriptor[] m_IngredientDescriptors;

        public bool IsIngredientAvailable(YoghurtIngredient ingredient)
        {
            return GetDescriptor(ingredient).IsAvailable;
        }

        /// <summary>
        /// Returns true as soon as one descriptor is available, and false when the array is empty.
        /// </summary>
        public bool IsAnyIngredientAvailable()
        {
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                var descriptor = m_IngredientDescriptors[index];
                if (descriptor.IsAvailable)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// None gives null. Other values shift down by one, so an ingredient whose numeric value is
        /// 3 reads slot 2.
        /// </summary>
        public YoghurtIngredientDescriptor GetDescriptor(YoghurtIngredient ingredient)
        {
            if (ingredient == YoghurtIngredient.None)
            {
                return null;
            }

            int index = (int)ingredient - 1; // start indexing from 0
            var descriptor = m_IngredientDescriptors[index];
            return descriptor;
        }

        /// <summary>
        /// Only child elements named Ingredient are used. Each element's Type attribute is parsed
        /// to an ingredient, and that ingredient's descriptor loads the rest of the element.
        /// </summary>
        public void LoadDescriptorsFromXml(XmlElement element)
        {
            XmlNodeList children = element.ChildNodes;
            for (int i = 0; i < children.Count; ++i)
            {
                XmlElement child = children[i] as XmlElement;
                if (child != null && child.Name == "Ingredient")
                {
                    string type = child.Attributes["Type"].Value;
                    YoghurtIngredient ingredient = IngredientDescriptorBase.TryParseIngredient(type, YoghurtIngredient.None);
                    GetDescriptor(ingredient).LoadFromXml(child);
                }
            }
        }

        /// <summary>
        /// Keys take the form prefix, underscore, ingredient name, so each descriptor reads its own
        /// entries, and SavePreferences writes the same keys.
        /// </summary>
        public void LoadPreferences()
        {
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                var descriptor = m_IngredientDescriptors[index];
                string prefKeyPrefix = PlayerPreferencesPrefix + "_" + descriptor.Ingredient.ToString();
                descriptor.LoadFromPreferences(prefKeyPrefix);
            }
        }
        public void SavePreferences()
        {
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                var descriptor = m_IngredientDescriptors[index];
                string prefKeyPrefix = PlayerPreferencesPrefix + "_" + descriptor.Ingredient.ToString();
                descriptor.SaveToPreferences(prefKeyPrefix);
            }
        }

        public void MarkAsDiscovered()
        {
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                var descriptor = m_IngredientDescriptors[index];
                descriptor.MarkAsDiscoveredInGameplay();
            }
        }

        public void CheckIfDiscovered()
        {
            for (int index = 0; index < m_IngredientDescriptors.Length; ++index)
            {
                var descriptor = m_IngredientDescriptors[index];
                descriptor.CheckIfDiscovered();
            }
        }

    }
}
