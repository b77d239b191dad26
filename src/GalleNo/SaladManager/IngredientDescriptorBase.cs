/*
 * Reads ingredient data from XML and tracks each ingredient's upgrade and discovery state.
 * XElementExtensions parses attributes with the invariant culture, and UpgradeLevelBase holds one
 * upgrade level's price, upgrade price and portions. IngredientDescriptorBase builds its level
 * list from consecutive Level1, Level2 and later children, reads UnlockLevel, and saves its state
 * to PlayerPrefs under a key prefix the caller gives. Discovery compares UnlockLevel with
 * LevelManager's unlocked level, and the price and portion getters map the current upgrade level
 * onto the loaded list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using System;
using System.Globalization;

using UnityEngine;

namespace GalleNo.SaladManager
{
    internal static class XElementExtensions
    {
        /// <summary>
        /// Returns false both when the attribute is missing and when it won't parse, and value is 0
        /// in either case, so a caller that passes a field as out loses that field's old value.
        /// </summary>
        public static bool TryGetValue(this XmlElement @this, string name, out float value)
        {
            var attrib = @this.Attributes[name];
            if (attrib != null)
            {
                var s = attrib.Value;
                return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }
            value = 0;
            return false;
        }
        public static bool TryGetValue(this XmlElement @this, string name, out int value)
        {
            var attrib = @this.Attributes[name];
            if (attrib != null)
            {
                var s = attrib.Value;
                return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Parses the named attribute case-insensitively; a missing attribute, or one that
        /// Enum.Parse rejects, gives defaultValue, and a rejected one is also logged.
        /// </summary>
        public static T GetEnumValue<T>(this XmlElement @this, string name, T defaultValue = default(T))
        {
            try
            {
                var attrib = @this.Attributes[name];
                if (attrib != null)
                {
                    var s = attrib.Value;
                    var value = (T)Enum.Parse(typeof(T), s, true);
                    return value;
                }
            }
            catch(Exception ex)
            {
                Debug.LogFormat("Cannot parse enum: {0}", ex.Message);
            }
            return defaultValue;
        }
        /// <summary>
        /// Accepts only a numeric attribute that is a defined value of T, for example "2" when T
        /// has a member equal to 2. The boxed int is unboxed straight to T, so T's underlying type
        /// must be int.
        /// </summary>
        public static T GetEnumValueInt<T>(this XmlElement @this, string name, T defaultValue = default(T))
        {
            var attrib = @this.Attributes[name];
            if (attrib != null)
            {
                var s = attrib.Value;
                int value = 0;
                if (int.TryParse(s, out value) && Enum.IsDefined(typeof(T), value))
                {
                    return (T)(object)value;
                }
            }
            return defaultValue;
        }
    }

    /// <summary>
    /// One upgrade level of an ingredient, filled from a LevelN element.
    /// </summary>
    public class UpgradeLevelBase
    {
        /// <summary>
        /// The price for that level
        /// </summary>
        public float Price;

        /// <summary>
        /// The price for upgrading from this level
        /// </summary>
        public float UpgradePrice;
        /// <summary>
        /// The number of portions
        /// </summary>
        public int Portions;

        /// <summary>
        /// Missing or unparsable attributes fall back to Price 0, UpgradePrice 0 and Portions 1.
        /// </summary>
        public void LoadFromXml(XmlElement element)
        {
            if (!element.TryGetValue("Price", out this.Price))
            {
                this.Price = 0f;
            }
            if (!element.TryGetValue("UpgradePrice", out this.UpgradePrice))
            {
                this.UpgradePrice = 0f;
            }
            if (!element.TryGetValue("Portions", out this.Portions))
            {
                this.Portions = 1;
            }
        }

        public void Reset()
        {

        }
    }

    /// <summary>
    /// Base class for all ingredients.
    /// </summary>
    public abstract class IngredientDescriptorBase : MonoBehaviour
    {
        protected static readonly int MaxLevelsCount = Enum.GetValues(typeof(IngredientUpgradeLevel)).Length - 1;

        public Sprite DefaultSprite;

        /// <summary>
        /// Int32.MaxValue is kept when the XML has no UnlockLevel, so CheckIfDiscovered can only
        /// discover the ingredient if MaxUnlockedLevel + 1 reaches that value.
        /// </summary>
        private int m_UnlockLevel = Int32.MaxValue;

        protected UpgradeLevelBase[] m_UpgradeLevels;


        /// <summary>
        /// Has this ingredient been discovered
        /// </summary>
        private bool m_WasDiscovered = false;

        /// <summary>
        /// Set together with m_WasDiscovered on discovery; MarkAsDiscovered clears it.
        /// </summary>
        private bool m_WasDiscoveredRecently = false;

        /// <summary>
        /// Also set on discovery; MarkAsDiscoveredInGameplay clears it.
        /// </summary>
        private bool m_WasDiscoveredInGameplay = false;


        /// <summary>
        /// Parses the ingredients enum.
        /// </summary>
        /// <returns>The ingredients enum.</returns>
        /// <param name="value">Value.</param>
        public static T TryParseIngredient<T>(string value, T defaultValue = default(T))
        {
            // Case-insensitive; a bad value is logged and gives defaultValue instead of throwing.
            try
            {
                var result = (T)Enum.Parse(typeof(T), value, true);
                return result;
            }
            catch (Exception ex)
            {
                Debug.LogFormat("Cannot parse ingredient: {0}", ex.Message);
            }
            return defaultValue;
        }

        public int UnlockLevel { get { return m_UnlockLevel; } }

        /// <summary>
        /// True for an unlock level of 1 or lower, which CheckIfDiscovered already reaches with
        /// MaxUnlockedLevel 0, because 0 + 1 gives 1.
        /// </summary>
        public bool IsAvailableFromGameStart { get { return m_UnlockLevel <= 1; } }
        public bool WasDiscovered { get { return m_WasDiscovered; } }
        public bool WasDiscoveredRecently { get { return m_WasDiscoveredRecently; } }
        public bool WasDiscoveredInGameplay { get { return m_WasDiscoveredInGameplay; } }

        /// <summary>
        /// Each key is keyPrefix plus a suffix, so prefix "P" reads "P_UpgradeLevel". Absent keys
        /// read as 0, so the flags default to false and the level to the enum's zero value.
        /// </summary>
        public virtual void LoadFromPreferences(string keyPrefix)
        {
            this.m_CurrentUpgradeLevel = (IngredientUpgradeLevel)PlayerPrefs.GetInt(keyPrefix + "_UpgradeLevel", 0);
            this.m_WasDiscovered = PlayerPrefs.GetInt(keyPrefix + "_WasDiscovered", 0) != 0;
            this.m_WasDiscoveredRecently = PlayerPrefs.GetInt(keyPrefix + "_WasDiscoveredRecently", 0) != 0;
            this.m_WasDiscoveredInGameplay = PlayerPrefs.GetInt(keyPrefix + "_WasDiscoveredInGameplay", 0) != 0;
        }
        /// <summary>
        /// Mirror of LoadFromPreferences: the same keys, with the flags stored as 1 or 0 and the
        /// level as its int value.
        /// </summary>
        public virtual void SaveToPreferences(string keyPrefix)
        {
            PlayerPrefs.SetInt(keyPrefix + "_UpgradeLevel", (int)this.m_CurrentUpgradeLevel);
            PlayerPrefs.SetInt(keyPrefix + "_WasDiscovered", this.m_WasDiscovered ? 1 : 0);
            PlayerPrefs.SetInt(keyPrefix + "_WasDiscoveredRecently", this.m_WasDiscoveredRecently ? 1 : 0);
            PlayerPrefs.SetInt(keyPrefix + "_WasDiscoveredInGameplay", this.m_WasDiscoveredInGameplay ? 1 : 0);
        }
        /// <summary>
        /// Clears the discovery flags in memory and resets each loaded level. The upgrade level and
        /// the PlayerPrefs keys are left as they are, so SaveToPreferences must run for the reset
        /// to be stored.
        /// </summary>
        public virtual void ResetPreferences(string keyPrefix)
        {
            this.m_WasDiscovered = false;
            this.m_WasDiscoveredRecently = false;
            this.m_WasDiscoveredInGameplay = false;

            if (m_UpgradeLevels != null)
            {
                for (int i = 0; i < m_UpgradeLevels.Length; i++)
                {
                    var level = m_UpgradeLevels[i];
                    level.Reset();
                }
            }
        }

        /// <summary>
        /// Clears the in-gameplay discovery flag that CheckIfDiscovered sets.
        /// </summary>
        public void MarkAsDiscoveredInGameplay()
        {
            this.m_WasDiscoveredInGameplay = false;
        }
        /// <summary>
        /// Clears the recently-discovered flag; m_WasDiscovered stays set.
        /// </summary>
        public void MarkAsDiscovered()
        {
            this.m_WasDiscoveredRecently = false;
        }

        /// <summary>
        /// Acts only until the ingredient is discovered; after that its upgrade level is left
        /// alone. The level checked is MaxUnlockedLevel + 1: with MaxUnlockedLevel 2 and
        /// UnlockLevel 3 the ingredient is discovered and starts at Level1, while with UnlockLevel
        /// 4 it is set to Disabled and checked again on the next call.
        /// </summary>
        public void CheckIfDiscovered()
        {
            if (!this.m_WasDiscovered)
            {
                int currentLevel = LevelManager.Instance.MaxUnlockedLevel + 1;
                bool isDiscovered = currentLevel >= this.m_UnlockLevel;
                if (isDiscovered)
                {
                    this.m_WasDiscovered = true;
                    this.m_WasDiscoveredRecently = true;
                    this.m_WasDiscoveredInGameplay = true;
                    this.m_CurrentUpgradeLevel = IngredientUpgradeLevel.Level1;
                }
                else
                {
                    this.m_CurrentUpgradeLevel = IngredientUpgradeLevel.Disabled;
                }
            }
        }

        /// <summary>
        /// Reads Level1, Level2 and later child elements until the first one that is missing, so
        /// with Level1, Level2 and Level4 present only two levels load. The new list replaces any
        /// earlier one.
        /// </summary>
        public void LoadFromXml(XmlElement element)
        {
            var upgradeLevels = new List<UpgradeLevelBase>();
            int level = 0;
            while (true)
            {
                string levelName = "Level" + (level + 1).ToString(CultureInfo.InvariantCulture);

                var levelElement = element[levelName];
                if (levelElement == null)
                {
                    break;
                }
                else
                {
                    var upgradeLevel = new UpgradeLevelBase();
                    upgradeLevel.LoadFromXml(levelElement);
                    upgradeLevels.Add(upgradeLevel);
                }

                level++;
            }
            this.m_UpgradeLevels = upgradeLevels.ToArray();

            // TryGetValue writes 0 on failure, so the Int32.MaxValue default has to be restored
            // explicitly.
            if (!element.TryGetValue("UnlockLevel", out this.m_UnlockLevel))
            {
                this.m_UnlockLevel = Int32.MaxValue;
            }
        }

        private IngredientUpgradeLevel m_CurrentUpgradeLevel = IngredientUpgradeLevel.Disabled;

        /// <summary>
        /// Sets the upgrade level, limited to the levels loaded for this ingredient.
        /// </summary>
        /// <value>The upgrade level.</value>
        public IngredientUpgradeLevel UpgradeLevel
        {
            get { return this.m_CurrentUpgradeLevel; }

            set
            {
                // The enum value minus one is the index into m_UpgradeLevels. With two levels
                // loaded, Level3 (index 2) is ignored and the current level stays. Before
                // LoadFromXml has run, any value is accepted.
                int _level = (int)value - 1;
                if (m_UpgradeLevels != null)
                {
                    if (_level < m_UpgradeLevels.Count())
                    {
                        // then set the upgrade level to this new value
                        this.m_CurrentUpgradeLevel = value;
                    }
                }
                else
                {
                    this.m_CurrentUpgradeLevel = value;
                }
            }
        }
        public bool IsLevelUnlocked(IngredientUpgradeLevel level)
        {
            // Relies on the enum's declaration order, so a higher level counts every lower level
            // as unlocked.
            return this.m_CurrentUpgradeLevel >= level;
        }

        /// <summary>
        /// State of the ingredient, if was discovered and is not disabled.
        /// </summary>
        /// <value> <c>true</c> if is available; otherwise, <c>false</c>.</value>
        public bool IsAvailable { get { return this.IsLevelUnlocked(IngredientUpgradeLevel.Level1); } }
        
        /// <summary>
        /// Converts the level to index in range 0 to MaxLevel-1
        /// Results -1 is value is outside of supported range.
        /// </summary>
        /// <param name="level">Level.</param>
        protected int GetIndex(IngredientUpgradeLevel level)
        {
            // Level1 maps to 0, and any level without a loaded entry gives -1. LoadFromXml must
            // have run first, because m_UpgradeLevels is read here without a null check.
            var index = (int)level - 1;
            if (0 <= index && index < this.m_UpgradeLevels.Length)
            {
                return index;
            }
            return -1;
        }

        public int GetPortions(IngredientUpgradeLevel level)
        {
            var index = GetIndex(level);
            if (index != -1)
            {
                return this.m_UpgradeLevels[index].Portions;
            }
            // A level without a loaded entry counts as one portion.
            return 1;
        }

        public float GetPrice(IngredientUpgradeLevel level)
        {
            var index = GetIndex(level);
            if (index != -1)
            {
                return this.m_UpgradeLevels[index].Price;
            }
            // A level without a loaded entry reports a price of 1, not 0.
            return 1f;
        }

        public int GetUpgradeLevelsCount()
        {
            // Returns zero before LoadFromXml has run.
            if (this.m_UpgradeLevels != null)
            {
                return this.m_UpgradeLevels.Length;
            }
            return 0;
        }

        public float GetUpgradePrice(IngredientUpgradeLevel level)
        {
            var index = GetIndex(level);
            if (index != -1)
            {
                return this.m_UpgradeLevels[index].UpgradePrice;
            }
            return 1f;
        }

        /// <summary>
        /// Returns number of portions for current level
        /// </summary>
        /// <value>The portions.</value>
        public int Portions
        {
            // The current-level getters use the same fallbacks as the Get methods above.
            get { return this.GetPortions(this.m_CurrentUpgradeLevel); }
        }

        /// <summary>
        /// Returns ingredient price for current upgrade level
        /// </summary>
        /// <value>The price.</value>
        public float Price
        {
            get { return this.GetPrice(this.m_CurrentUpgradeLevel); }
        }

        /// <summary>
        /// Returns price of the upgrade for current upgrade level
        /// </summary>
        /// <value>The upgrade price.</value>
        public float UpgradePrice
        {
            get { return this.GetUpgradePrice(this.m_CurrentUpgradeLevel); }
        }
    }
}
