using UnityEngine;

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
            if(m_Money >= 500f)
            {
                GPGManager.CallAchivement("ACHIEVEMENT_ID_PLACEHOLDER");
            }
        }

        public void TakeMoney(float value)
        {
            m_Money = Mathf.Max(m_Money - value, 0f);
        }

        public bool HasMoney(float value)
        {
            return m_Money >= value;
        }

        public void Load()
        {
            m_Money = PlayerPrefs.GetInt(PrefKey_Money, 0);
        }

        public void Save()
        {
            PlayerPrefs.SetInt(PrefKey_Money, (int)m_Money);
        }

        public void Reset()
        {
            m_Money = 0f;
        }
    }
}
