/*
 * Describes the upgrade tiers of one decoration. DecorationUpgradeData holds a tier's waiting
 * time, tip amount, price and unlock flag read from XML. DecorationUpgradeDescriptor owns the tier
 * array built from the Upgrade1–Upgrade4 child elements and tracks the current level. It sums or
 * takes maxima over tier values. Unlock flags and the level persist in PlayerPrefs under keys
 * built from the item name. LoadFromXml must run first, since it creates the tier array.
 */
using System;
using System.Xml;
using UnityEngine;

namespace GalleNo.SaladManager
{
	public class DecorationUpgradeData
	{
		public float WaitingTime;
		public float TipAmount;
		public float UpgradePrice;
        public bool IsUnlocked;
        /// <summary>
        /// The XML default. Saved preferences can add an unlock but not remove it, and Reset
        /// returns to this value.
        /// </summary>
        bool m_IsUnlockedOriginal;

        /// <summary>
        /// Returns itself so it can be chained after new.
        /// </summary>
        public DecorationUpgradeData LoadFromXml(System.Xml.XmlElement element, bool isUnlocked)
		{
			element.TryGetValue("WaitingTime", out WaitingTime);
			element.TryGetValue("TipAmount", out TipAmount);
			element.TryGetValue("UpgradePrice", out UpgradePrice);
            this.IsUnlocked = isUnlocked;
            m_IsUnlockedOriginal = isUnlocked;
            return this;
		}

        public void LoadPreferences(string key)
        {
            // The saved flag is ORed with the XML default, so a tier unlocked by default stays
            // unlocked even if the saved value is 0.
            this.IsUnlocked = PlayerPrefs.GetInt(key + "_IsUnlocked", 0) != 0 || m_IsUnlockedOriginal;
        }

        public void SavePreferences(string key)
        {
            PlayerPrefs.SetInt(key + "_IsUnlocked", IsUnlocked ? 1 : 0);
        }

        public void Reset()
        {
            IsUnlocked = m_IsUnlockedOriginal;
        }

	}

	public class DecorationUpgradeDescriptor
	{
		DecorationUpgradeData[] m_UpgradeLevels;
        /// <summary>
        /// The number of DecorationUpgradeLevel values. GetIndex accepts 0 up to this number minus
        /// one.
        /// </summary>
        public static readonly int MaxLevelsCount = Enum.GetValues(typeof(DecorationUpgradeLevel)).Length;

        public DecorationUpgradeDescriptor(DecorationItem item, string tid)
		{
			Item = item;
			Level = DecorationUpgradeLevel.Level1;
			TID = tid;
		}

		public DecorationItem Item { get; private set; }
		public DecorationUpgradeLevel Level { get; private set; }
		public string TID { get; private set; }
        /// <summary>
        /// Out-of-range levels count as locked.
        /// </summary>
        public bool IsLevelUnlocked(DecorationUpgradeLevel level)
		{
			int i = GetIndex(level);
			if (i != -1)
				return m_UpgradeLevels[i].IsUnlocked;
			return false;
		}

	    /// <summary>
	    /// Depends only on tier 1, which LoadFromXml marks unlocked.
	    /// </summary>
	    public bool IsAvailable 
        {
			get
			{
				bool available = IsLevelUnlocked(DecorationUpgradeLevel.Level1);
				return available;
			}
		}

		/// <summary>
		/// Uses the enum's integer value directly as the array index, so it assumes Level1 is 0.
		/// Out-of-range values give -1.
		/// </summary>
		public static int GetIndex(DecorationUpgradeLevel level)
		{
			int index = (int) level;
			return (index >= 0 && index < MaxLevelsCount) ? index : -1;
		}

		/// <summary>
		/// Out-of-range levels return infinity, which exceeds any finite amount.
		/// </summary>
		public float GetUpgradePrice(DecorationUpgradeLevel level)
		{
			int i = GetIndex(level);
			if (i != -1)
				return m_UpgradeLevels[i].UpgradePrice;
			return Mathf.Infinity;
		}

		public float GetWaitingTime(DecorationUpgradeLevel level)
		{
			int i = GetIndex(level);
			if (i != -1)
				return m_UpgradeLevels[i].WaitingTime;
			return Mathf.Infinity;
		}

		public float GetTipAmount(DecorationUpgradeLevel level)
		{
			int i = GetIndex(level);
			if (i != -1)
				return m_UpgradeLevels[i].TipAmount;
			return Mathf.Infinity;
		}

		/// <summary>
		/// These report the next tier: at Level2 they read Level3. At the last level the index is
		/// out of range, so they return infinity.
		/// </summary>
		public float UpgradePrice { get { return GetUpgradePrice((DecorationUpgradeLevel)((int)(Level + 1))); } }
		public float WaitingTime { get { return GetWaitingTime((DecorationUpgradeLevel)((int)(Level + 1))); } }
		public float TipAmount { get { return GetTipAmount((DecorationUpgradeLevel)((int)(Level + 1))); } }

		/// <summary>
		/// Tier 1 starts unlocked and the others locked. Each tier reads its own child element.
		/// </summary>
		public DecorationUpgradeDescriptor LoadFromXml(XmlElement element)
		{
			m_UpgradeLevels = new[]
			{
				new DecorationUpgradeData().LoadFromXml(element["Upgrade1"], true),
				new DecorationUpgradeData().LoadFromXml(element["Upgrade2"], false),
				new DecorationUpgradeData().LoadFromXml(element["Upgrade3"], false),
				new DecorationUpgradeData().LoadFromXml(element["Upgrade4"], false)
			};

			return this;
		}

		/// <summary>
		/// Unlocks the requested tier and makes it current. The stored level is clamped to
		/// 0..Level4 by value.
		/// </summary>
		public void UnlockLevel(DecorationUpgradeLevel level)
		{
			var NewLevel = (DecorationUpgradeLevel)(Mathf.Min(Mathf.Max((int)level, 0), (int)DecorationUpgradeLevel.Level4));

			var index = GetIndex(level);
			if (index != -1)
				m_UpgradeLevels[index].IsUnlocked = true;

			Level = NewLevel;
		}

		/// <summary>
		/// Sums every tier, locked or not.
		/// </summary>
		public float GetAllWaitingTime()
		{
			var total = 0.0f;
            for (int i = 0; i < m_UpgradeLevels.Length; ++i)
            {
                DecorationUpgradeData level = m_UpgradeLevels[i];
                total += level.WaitingTime;
			}
			return total;
		}

		public float GetAllTipAmount()
		{
			var total = 0.0f;
            for (int i = 0; i < m_UpgradeLevels.Length; ++i)
            {
                DecorationUpgradeData level = m_UpgradeLevels[i];
                total += level.TipAmount;
			}
			return total;
		}

		/// <summary>
		/// Sums only the unlocked tiers.
		/// </summary>
		public float GetAvailableWaitingTime()
		{
			var total = 0.0f;
            for (int i = 0; i < m_UpgradeLevels.Length; ++i)
            {
                DecorationUpgradeData level = m_UpgradeLevels[i];
                if (level.IsUnlocked)
                    total += level.WaitingTime;
			}
			return total;
		}

		public float GetAvailableTipAmount()
		{
			var total = 0.0f;
            for (int i = 0; i < m_UpgradeLevels.Length; ++i)
            {
                DecorationUpgradeData level = m_UpgradeLevels[i];
                if (level.IsUnlocked)
                    total += level.TipAmount;
			}
			return total;
		}

		/// <summary>
		/// Returns the largest single tier value, starting from 0, so all-negative values give 0.
		/// </summary>
		public float GetMaxTipAmount()
		{
			var total = 0.0f;
            for (int i = 0; i < m_UpgradeLevels.Length; ++i)
            {
                DecorationUpgradeData level = m_UpgradeLevels[i];
				if (level.TipAmount > total)
					total = level.TipAmount;
			}
			return total;
		}

		public float GetMaxWaitingTime()
		{
			var total = 0.0f;
            for (int i = 0; i < m_UpgradeLevels.Length; ++i)
            {
                DecorationUpgradeData level = m_UpgradeLevels[i];
                if (level.WaitingTime > total)
					total = level.WaitingTime;
			}
			return total;
		}

		/// <summary>
		/// Tier keys look like Decoration_&lt;Item&gt;_Upgrade1_IsUnlocked, and the level key is
		/// Decoration_&lt;Item&gt;_Upgrade_Level. A missing level defaults to Level1.
		/// </summary>
		public void LoadPreferences()
		{
			var key = "Decoration_" + Item.ToString() + "_Upgrade";

            for (int i = 0; i < m_UpgradeLevels.Length; ++i)
            {
                string s = (key + (i + 1).ToString());
                DecorationUpgradeData level = m_UpgradeLevels[i];
                level.LoadPreferences(s);
			}

			this.Level = (DecorationUpgradeLevel)PlayerPrefs.GetInt(key + "_Level", (int)DecorationUpgradeLevel.Level1);
		}

		public void SavePreferences()
		{
			var key = "Decoration_" + Item.ToString() + "_Upgrade";

            for (int i = 0; i < m_UpgradeLevels.Length; ++i)
            {
                string s = (key + (i + 1).ToString());
                DecorationUpgradeData level = m_UpgradeLevels[i];
                level.SavePreferences(s);
			}

			PlayerPrefs.SetInt(key + "_Level", (int)this.Level);
		}

		/// <summary>
		/// Restores the XML unlock flags and Level1 in memory only. Saved values stay until
		/// SavePreferences runs.
		/// </summary>
		public void Reset()
		{
            for (int i = 0; i < m_UpgradeLevels.Length; ++i)
            {
                DecorationUpgradeData level = m_UpgradeLevels[i];
                level.Reset();   
			}
			Level = DecorationUpgradeLevel.Level1;
		}

		public int Count()
		{
			return m_UpgradeLevels.Length;
		}
	}
}
