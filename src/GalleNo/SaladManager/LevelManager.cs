/*
 * Holds the 45 level descriptors, the selected level and the highest unlocked level index, and is
 * reached through the Instance set in Awake. LoadLevelOrdersFromXml must run first, because it
 * builds the order table and every level, and the preference, stats and lookup methods all index
 * m_Levels. Selecting, finishing and unlocking levels also refreshes ingredient discovery through
 * EquipmentUpgradeManager. Preferences cover the unlocked level, each level's best results and the
 * three ingredient managers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

namespace GalleNo.SaladManager
{
    /// <summary>
    /// Level manager
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        /// <summary>The instance</summary>
        public static LevelManager Instance { get; private set; }

        public const int LevelCount = 45;

        private LevelDescriptor[] m_Levels;
        public LevelDescriptor CurrentLevel { get { return this.m_CurrentLevel; } }
        private LevelDescriptor m_CurrentLevel;

        public int CurrentLevelIndex { get { return this.m_CurrentLevelIndex; } }
        private int m_CurrentLevelIndex = -1;

        private bool m_IsLevelEnd = false;

        /// <summary>
        /// Zero-based index of the highest playable level; EnableLevel only raises it and caps it
        /// at the level count.
        /// </summary>
        public int MaxUnlockedLevel;

        public void MarkAsDiscovered()
        {
            EquipmentUpgradeManager.Instance.MarkAsDiscovered();
        }

        public void CheckIfDiscovered()
        {
            EquipmentUpgradeManager.Instance.CheckIfDiscovered();
        }

        /// <summary>
        /// Ignored when CanPlayLevel fails, so the previous current level stays selected.
        /// </summary>
        public void PlayLevel(int id)
        {
            if (this.CanPlayLevel(id))
            {
                this.m_CurrentLevelIndex = id;
                this.m_CurrentLevel = this.m_Levels[id];
                this.m_IsLevelEnd = false;
                this.CheckIfDiscovered();
            }
        }

        public void PlayNextLevel()
        {
            this.PlayLevel(this.m_CurrentLevelIndex + 1);
        }

        public bool CanPlayLevel(int id)
        {
            return id <= this.MaxUnlockedLevel && id < LevelCount;
        }

        public bool IsLevelEnd
        {
            get
            {
                return this.m_IsLevelEnd;
            }
        }

        /// <summary>
        /// Clears the current level either way. A win unlocks the following index and then
        /// refreshes discovery, so ingredients tied to the new level are found.
        /// </summary>
        public void EndLevel(bool playerWon)
        {
            m_CurrentLevel = null;
            m_IsLevelEnd = false;
            if (playerWon)
            {
                this.EnableLevel(this.m_CurrentLevelIndex + 1);
                Instance.MarkAsDiscovered();
                Instance.CheckIfDiscovered();
            }
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
        }

        /// <summary>
        /// Refreshes only the stats of levels that are already built; the star thresholds computed
        /// from the earlier stats are not recalculated.
        /// </summary>
        public void LoadLevelStatsFromXml(XmlElement element) 
        {
            for (int levelId = 0; levelId < LevelManager.LevelCount; ++levelId)
            {
                var id = levelId + 1;
                var levelXmlName = "Level_" + id;
                var levelXmlElement = element[levelXmlName];

                var level = this.m_Levels[levelId];

                level.LoadStatsFromXml(levelXmlElement);
            }
        }

        public void LoadLevelOrdersFromXml(XmlElement levelDescriptors, XmlElement levelStats)
        {
            var all_orders_nodes = levelDescriptors["Orders"].ChildNodes;
            // Map order from order id
            var orderById = new Dictionary<string, BaseOrderDescriptor>();

            // Only Order elements are read. A missing Type falls back to VegetableSalad, and a
            // repeated Id makes Dictionary.Add throw.
            for (int i = 0; i < all_orders_nodes.Count; ++i)
            {
                var node = all_orders_nodes[i];
                var orderElement = node as XmlElement;
                if (orderElement != null && orderElement.Name == "Order")
                {
                    var type = orderElement.GetEnumValue("Type", OrderType.VegetableSalad);
                    var id = node.Attributes["Id"].Value;
                    var order = BaseOrderDescriptor.CreateOrderDescriptorByType(type);
                    order.Deserialize(orderElement);
                    orderById.Add(id, order);
                }
            }

            this.m_Levels = new LevelDescriptor[LevelCount];


            var levels = levelDescriptors["Levels"];
            for (int levelId = 0; levelId < LevelManager.LevelCount; ++levelId)
            {
                var id = levelId + 1;
                var levelXmlName = "Level_" + id;
                var levelXmlElement = levels[levelXmlName];

                var levelStatsXmlElement = levelStats[levelXmlName];
                var level = new LevelDescriptor();
                // Stats are loaded first because LoadFromXml reads ScoreAddend and ScoreMultiplier
                // for the star thresholds.
                level.LoadStatsFromXml(levelStatsXmlElement);
                level.LoadFromXml(levelId, orderById, levelXmlElement);

                this.m_Levels[levelId] = level;
            }
        }

        public LevelDescriptor GetLevelDescriptor(int index)
        {
            return this.m_Levels[index];
        }

        public int GetLevelCount()
        {
            return this.m_Levels.Length;
        }

        public void EnableLevel(int index)
        {
            // Never lowers the unlocked level: with MaxUnlockedLevel 3, EnableLevel(2) keeps 3 and
            // EnableLevel(50) gives 45.
            var _index = Mathf.Min(index, this.m_Levels.Length);
            var _maxIndex = Mathf.Max(this.MaxUnlockedLevel, _index);
            this.MaxUnlockedLevel = _maxIndex;
        }

        public bool IsLevelAvailable(int index)
        {
            // True only for indices strictly below MaxUnlockedLevel, while CanPlayLevel also
            // accepts MaxUnlockedLevel itself.
            return index < this.MaxUnlockedLevel;
        }

        public void DumpLogs()
        {
            Debug.Log("LevelInfo:   T - czas   C - klienci   D - dania   I - skladniki   M - ruchy   P1 - cena 1   P2 - cena 2   P3 - cena 3");
        }

        public void LoadPreferences()
        {
            int level = PlayerPrefs.GetInt("SL_MaxUnlockedLevel", 0);
            // Zeroed first so that EnableLevel takes the stored value rather than a higher one
            // already in memory.
            this.MaxUnlockedLevel = 0;
            this.EnableLevel(level);

            for (int i = 0; i < this.m_Levels.Length; i++)
            {
                // The levels must be built by now; each one has its stars recomputed from its
                // stored results.
                this.m_Levels[i].LoadPreferences(i);
            }

            VegetableSaladIngredientManager.Instance.LoadPreferences();
            FruitSaladIngredientManager.Instance.LoadPreferences();
            YoghurtIngredientManager.Instance.LoadPreferences();
        }
        public void SavePreferences()
        {
            PlayerPrefs.SetInt("SL_MaxUnlockedLevel", this.MaxUnlockedLevel);

            for (int i = 0; i < this.m_Levels.Length; i++)
            {
                this.m_Levels[i].SavePreferences(i);
            }

            VegetableSaladIngredientManager.Instance.SavePreferences();
            FruitSaladIngredientManager.Instance.SavePreferences();
            YoghurtIngredientManager.Instance.SavePreferences();
        }

        /// <summary>
        /// Clears memory only; PlayerPrefs keeps the old progress until SavePreferences runs.
        /// </summary>
        public void Reset()
        {
            this.MaxUnlockedLevel = 0;
            this.m_CurrentLevel = null;
            this.m_CurrentLevelIndex = -1;
            if (this.m_Levels != null)
            {
                for (int i = 0; i < this.m_Levels.Length; ++i)
                {
                    this.m_Levels[i].ResetPreferences();
                }
            }
        }
    }
}
