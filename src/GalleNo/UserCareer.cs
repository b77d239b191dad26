/*
 * A single process-wide career holding the player's money plus the salad game's audio settings,
 * upgrade progress and customer timing. Load and Save mirror each other through PlayerPrefs. Money
 * is always handled; the salad settings and the managers' preferences are handled only when
 * LevelManager.Instance exists. The timing parameters come from XML. The Update methods cache
 * values worked out by the upgrade managers, and the getters return those cached values, so they
 * stay as they were until the matching Update call.
 */
using System.Xml;
using UnityEngine;
using GalleNo.SaladManager;

namespace GalleNo
{
    public class UserCareer
    {
        private static UserCareer m_Instance = new UserCareer();
        private static readonly string PrefKey_Money = "Money";

        public static UserCareer Instance
        {
            get { return m_Instance; }
        }

        private UserCareer()
        {
        }

        private float m_Money;

        public void Initialize()
        {
        }

        public float Money
        {
            get { return m_Money; }
        }

        public void AddMoney(float value)
        {
            m_Money += value;
            // The achievement call runs on every AddMoney while the balance is at 500 or more, not
            // only when it first crosses 500.
            if(m_Money >= 500f)
            {
                GPGManager.CallAchivement("ACHIEVEMENT_ID_PLACEHOLDER");
            }
        }

        public void TakeMoney(float value)
        {
            // Clamped at zero: 30 − 50 gives 0.
            m_Money = Mathf.Max(m_Money - value, 0f);
        }

        public bool HasMoney(float value)
        {
            return m_Money >= value;
        }

        public void Load()
        {
            // Stored as an int, so fractions are lost; Save truncates 12.7 to 12.
            m_Money = PlayerPrefs.GetInt(PrefKey_Money, 0);

            if (LevelManager.Instance != null)
            {
                IsMusicEnabled = PlayerPrefs.GetInt(PrefKey_SaladMusic, 1) != 0;
                IsSoundEnabled = PlayerPrefs.GetInt(PrefKey_SaladSound, 1) != 0;
                IsGameFinished = PlayerPrefs.GetInt(PrefKey_SaladGameFinished, 0) != 0;
                LevelManager.Instance.LoadPreferences();
                EquipmentUpgradeManager.Instance.LoadPreferences();
                DecorationUpgradeManager.Instance.LoadPreferences();
                TutorialsList.LoadPreferences();
                // Runs after every preference has loaded, so it sees the restored level, upgrade
                // and tutorial data.
                LevelManager.Instance.CheckIfDiscovered();
            }
        }

        public void Save()
        {
            PlayerPrefs.SetInt(PrefKey_Money, (int)m_Money);

            if (LevelManager.Instance != null)
            {
                PlayerPrefs.SetInt(PrefKey_SaladMusic, IsMusicEnabled ? 1 : 0);
                PlayerPrefs.SetInt(PrefKey_SaladSound, IsSoundEnabled ? 1 : 0);
                PlayerPrefs.SetInt(PrefKey_SaladGameFinished, IsGameFinished ? 1 : 0);
                LevelManager.Instance.SavePreferences();
                EquipmentUpgradeManager.Instance.SavePreferences();
                DecorationUpgradeManager.Instance.SavePreferences();
                TutorialsList.SavePreferences();
            }
        }

        public void Reset()
        {
            m_Money = 0f;
        }

        // Salad Manager's career: its settings, progress and customer times.

        private static readonly string PrefKey_SaladMusic = "SL_MusicEnabled";
        private static readonly string PrefKey_SaladSound = "SL_SoundEnabled";
        private static readonly string PrefKey_SaladGameFinished = "SL_GameFinished";

        private float m_DefaultWaitingTime;
        private float m_AdditionalTime;
        private float m_OrderFulfillTime;
        private float m_UpgradeWaitingTime;
        private float m_TipAmount;
        private float m_InteriorProgress;
        private float m_EquipmentProgress;

        public bool IsMusicEnabled { get; set; }
        public bool IsSoundEnabled { get; set; }
        public bool IsGameFinished { get; set; }

        /// <summary>
        /// Reset(false) only clears money. Reset(true) also restores the audio defaults and resets
        /// the three managers, but only when LevelManager exists; tutorial preferences are left
        /// alone.
        /// </summary>
        public void Reset(bool resetProgress)
        {
            Reset();
            if (resetProgress && LevelManager.Instance != null)
            {
                IsMusicEnabled = true;
                IsSoundEnabled = true;
                IsGameFinished = false;
                LevelManager.Instance.Reset();
                EquipmentUpgradeManager.Instance.Reset();
                DecorationUpgradeManager.Instance.Reset();
            }
        }

        public void LoadParamsFromXml(XmlElement element)
        {
            element.TryGetValue("DefaultWaitingTime", out m_DefaultWaitingTime);
            element.TryGetValue("AdditionalTime", out m_AdditionalTime);
            element.TryGetValue("OrderFulfillTime", out m_OrderFulfillTime);
        }

        public void UpdateInteriorUpgrade()
        {
            float total, current;
            DecorationUpgradeManager.Instance.GetUpgradeLevelStats(out total, out current);
            // Progress is a 0–1 fraction: total 10 and current 4 give 0.4. A total of zero gives 0
            // and avoids dividing by zero.
            m_InteriorProgress = total > 0 ? current / total : 0f;
        }

        public void UpdateEquipmentUpgrade()
        {
            float total, current;
            EquipmentUpgradeManager.Instance.GetUpgradeLevelStats(out total, out current);
            m_EquipmentProgress = total > 0 ? current / total : 0f;
        }

        public void UpdateWaitingTime()
        {
            m_UpgradeWaitingTime = DecorationUpgradeManager.Instance.ComputeUpgradeWaitingTime();
        }

        public void UpdateTipAmount()
        {
            m_TipAmount = DecorationUpgradeManager.Instance.ComputeUpgradeTipAmount();
        }

        public float GetInteriorProgress()
        {
            return m_InteriorProgress;
        }

        public float GetEquipmentProgress()
        {
            return m_EquipmentProgress;
        }

        public float GetWaitingTime()
        {
            // The base time from XML plus the upgrade bonus last cached by UpdateWaitingTime.
            return m_DefaultWaitingTime + m_UpgradeWaitingTime;
        }

        public float GetUpgradeWaitingTime()
        {
            return m_UpgradeWaitingTime;
        }

        public float GetMaxWaitingTime()
        {
            return DecorationUpgradeManager.Instance.ComputeAllWaitingTime();
        }

        public float GetTipAmount()
        {
            return m_TipAmount;
        }

        public float GetMaxTipAmount()
        {
            return DecorationUpgradeManager.Instance.ComputeAllUpgradeTipAmount();
        }

        public float GetAdditionalTime()
        {
            return m_AdditionalTime;
        }

        public float GetOrderFulfillTime()
        {
            return m_OrderFulfillTime;
        }
    }
}
