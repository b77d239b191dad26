using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    // equipment item
    public class BMEquipmentItem : MonoBehaviour
    {
        // active item size
        public const float activeSize = 115f;

        // inactive item size
        public const float inactiveSize = 110f;

        // equipment param id
        public int equipmentParamID;

        // type of information
        public int informationType;

        // name text
        public Text name;

        // this item is active image
        public Image activeArrow;

        // this item is active - the shadow on the left from this item
        public Image activeShadow;

        // inactive item - shadow on the right
        public Image rightShadow;

        // upgrade level, inactive when the equipment is locked
        public Image upgradeLevel;

        // sprites upgrade level
        public Sprite[] upgradeLevelSprite;

        // upgrade icon sprites
        public Sprite[] upgradeIcon;

        // item icon
        public RectTransform icon;

        // item background
        public RectTransform iconBG;

        // new equipment mark
        public GameObject newEquipment;

        private RectTransform rect;

        private float height;

        private Vector2 iconDefaultSize;

        private Vector2 iconBGDefaultSize;

        // Use this for initialization
        void Awake()
        {
            activeArrow.enabled = false;
            activeShadow.enabled = false;
            rightShadow.enabled = true;

            rect = this.gameObject.GetComponent<RectTransform>();

            // Captured once here so later scaling always starts from the authored size instead of
            // compounding.
            iconDefaultSize = new Vector2(icon.sizeDelta.x, icon.sizeDelta.y);
            iconBGDefaultSize = new Vector2(iconBG.sizeDelta.x, iconBG.sizeDelta.y);

            // Items start inactive; SetActive(true) switches to the taller height.
            SetHeight(inactiveSize);
        }

        void Start()
        {			
            UpdateIcon();
            name.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[equipmentParamID]);
        }

        void Update()
        {

        }

        // activate or deactivate this item
        public void SetActive(bool active)
        {
            activeArrow.enabled = active;
            activeShadow.enabled = active;
            rightShadow.enabled = !active;
            SetHeight(active ? activeSize : inactiveSize);
        }

        // Set icon size
        private void SetIconSize(float scale)
        {
            // Adds an extra 10% to every scale: inactive icons get 1.1x the default size and
            // active ones 1.21x.
            float dp = 1.1f;
            icon.sizeDelta = iconDefaultSize * scale * dp;
            iconBG.sizeDelta = iconBGDefaultSize * scale * dp;
        }

        // update equipment icon
        private void UpdateIcon()
        {
            // An out-of-range ID skips the icon change but still refreshes the new-equipment mark
            // below.
            if(equipmentParamID >= 0 && equipmentParamID < BMUserCareer.equipment.Length)
            {
                int currLevel = BMUserCareer.equipment[equipmentParamID].GetCurrentLevel();
                // A negative level means the equipment is locked.
                if(currLevel >= 0)
                {
                    // activate upgrade level image
                    upgradeLevel.gameObject.SetActive(true);

                    // change upgrade level sprite		
                    if(currLevel < upgradeLevelSprite.Length && upgradeLevel != null)
                    {
                        upgradeLevel.sprite = upgradeLevelSprite[currLevel];
                    }

                    // change item sprite
                    if((currLevel > 0) && (currLevel+1 < upgradeIcon.Length))
                    {
                        icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[currLevel+1];
                    }
                }
                else
                {
                    // deactivate upgrade level image
                    upgradeLevel.gameObject.SetActive(false);

                    // change item sprite
                    icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[0];
                }
            }

            // for open new equipment
            int num = BMUserCareer.newUnlockList.Count;
            // Cleared first so the mark shows only while this ID is in the new-unlock list.
            newEquipment.SetActive(false);
            for(int i = 0; i < num; i++)
            {
                if(equipmentParamID == BMUserCareer.newUnlockList[i])
                {
                    newEquipment.SetActive(true);
                    break;
                }
            }
        }

        // update item
        public void UpdateItem()
        {
            UpdateIcon();
        }

        // set height
        private void SetHeight(float height)
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
            // Any height other than inactiveSize counts as active and gets the larger icon.
            if(height == inactiveSize)
            {
                SetIconSize(1.0f);
            }
            else
            {
                SetIconSize(1.1f);
            }
            this.height = height;
        }

        // get equipment param
        public BMEquipmentParam GetEquipmentParam()
        {
            return BMUserCareer.equipment[equipmentParamID];
        }

        // return size of upgrades
        public int GetUpgradeSize()
        {
            return upgradeLevelSprite.Length;
        }

        // return the next upgrade icon
        public Sprite GetUpgradeIcon()
        {
            // Two past the current level, one beyond the level+1 sprite used in UpdateIcon. At the
            // end it steps back: with 5 icons, level 3 gives 5, which becomes 4. A locked level of
            // -1 gives 1.
            int nextUpgrade = BMUserCareer.equipment[equipmentParamID].GetCurrentLevel() + 2;
            if(nextUpgrade >= upgradeIcon.Length) nextUpgrade--;
            return upgradeIcon[nextUpgrade];
        }

        public float GetHeight()
        {
            return height;
        }

        public void SetPosition(float pos)
        {
            // Only Y changes; the X anchor is kept.
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, pos);
        }
    }
}
