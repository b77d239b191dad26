/*
 * One row in the upgrade list, tied to a decoration upgrade by decorationParamID, which indexes
 * BMUserCareer.decorationUpgrade. Awake records the default sizes of the first icon and background
 * and sets the inactive height. SetActive switches the highlight and the height, and SetHeight
 * rescales every icon to match. UpdateIcon redraws the level sprite, the main icon and the
 * availability markers from the career data. A list can lay rows out with SetPosition and
 * GetHeight, and uses SelectIcon to choose which icon is enlarged.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo;
using GalleNo.BurgerManager;

namespace GalleNo.BurgerManager
{
    public class BMUpgradeItem : MonoBehaviour
    {
        public const float activeSize = 115f, inactiveSize = 110f;
        
        public int decorationParamID = 0;
        public int informationType = 0;

        public Text name;
        public Image activeArrow;
        public Image activeShadow;
        public Image rightShadow;
        public Image upgradeLevel;

        public Sprite[] upgradeLevelSprite;
        public Sprite[] upgradeIcon;
        public RectTransform[] icon;
        public RectTransform[] iconBG;

        public Sprite availableCheck;
        public Sprite availableLock;
        public Image[] availableIcon;

        private RectTransform rect;
        private float height;
        private int selectIcon = 0;
        private Vector2 iconDefaultSize;
        private Vector2 iconBGDefaultSize;

        void Awake()
        {
            activeArrow.enabled = false;
            activeShadow.enabled = false;
            rightShadow.enabled = true;

            rect = gameObject.GetComponent<RectTransform>();

            // Every icon and background is later sized from this first entry's size, so all icons
            // share one base size.
            iconDefaultSize = new Vector2(icon[0].sizeDelta.x, icon[0].sizeDelta.y);
            iconBGDefaultSize = new Vector2(iconBG[0].sizeDelta.x, iconBG[0].sizeDelta.y);

            // Needs rect, so it must come after GetComponent above.
            SetHeight(inactiveSize);
        }

        void Start()
        {
            UpdateIcon();

            if(name != null)
                name.text = BMLanguagePack.GetTranslatedString(BMDecorationParam.name[decorationParamID]);
        }

        void Update()
        {
        }

        public void SetActive(bool active)
        {
            activeArrow.enabled = active;
            activeShadow.enabled = active;
            rightShadow.enabled = !active;

            SetHeight(active ? activeSize : inactiveSize);
        }
        
        private void SetIconSize(float scale)
        {
            for(int i = 0; i < icon.Length; i++)
            {
                // The selected icon gets an extra 10%. For example, a selected icon in an active
                // row ends up at default × 1.1 × 1.1 = 1.21. SelectIcon does not resize anything;
                // the new selection shows on the next SetHeight call.
                float mult = (selectIcon == i ? 1.1f : 1f);
                icon[i].sizeDelta = iconDefaultSize * scale * mult;
                iconBG[i].sizeDelta = iconBGDefaultSize * scale * mult;
            }
        }

        private void UpdateIcon()
        {
            // An out-of-range ID leaves all sprites as they are.
            if(decorationParamID >= 0 && decorationParamID < BMUserCareer.decorationUpgrade.Length)
            {
                int cl = BMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel();
                
                if(cl < upgradeLevelSprite.Length && upgradeLevel != null)
                    upgradeLevel.sprite = upgradeLevelSprite[cl];

                // The main icon shows the sprite for the current level, not the next one.
                if(cl >= 0 && cl < upgradeIcon.Length)
                    icon[0].gameObject.GetComponent<Image>().sprite = upgradeIcon[cl];

                if(availableIcon.Length > 0)
                {
                    int count = BMUserCareer.decorationUpgrade[decorationParamID].Count();
                    // For each level slot: if it is available and is the current level, it shows a
                    // check; if it is available but not current, it is hidden; if it is not
                    // available, it shows a lock. Slots past availableIcon's length are skipped,
                    // and markers past count are left untouched.
                    for(int i = 0; i < count; i++)
                    {
                        if(i < availableIcon.Length)
                        {
                            availableIcon[i].gameObject.SetActive(true);
                            if(BMUserCareer.decorationUpgrade[decorationParamID].IsAvailable(i))
                            {
                                if(i == cl)
                                    availableIcon[i].sprite = availableCheck;
                                else availableIcon[i].gameObject.SetActive(false);
                            }
                            else availableIcon[i].sprite = availableLock;
                        }
                    }
                }
            }
        }

        public void UpdateItem()
        {
            UpdateIcon();
        }

        private void SetHeight(float height)
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
                
            // An exact match with inactiveSize gives scale 1; any other height gives 1.1.
            if(height == inactiveSize)
                SetIconSize(1f);
            else SetIconSize(1.1f);

            this.height = height;
        }

        public BMDecorationParam GetDecorationParam()
        {
            return BMUserCareer.decorationUpgrade[decorationParamID];
        }

        public Sprite GetUpgradeIcon()
        {
            // Picks the next level's icon, capped at the last one. With 3 icons, current level 1
            // gives index 2, and current level 2 gives 3, which drops back to 2.
            int level = BMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel() + 1;
            if(level >= upgradeIcon.Length)
                level--;
            return upgradeIcon[level];
        }

        public float GetHeight()
        {
            return height;
        }

        public int GetSelectedIcon()
        {
            return selectIcon;
        }

        public void SetPosition(float pos)
        {
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, pos);
        }

        /// <summary>
        /// An out-of-range ID is ignored. The sound plays only when the selection actually changes.
        /// </summary>
        public void SelectIcon(int iconID)
        {
            if(iconID >= 0 && iconID < icon.Length)
            {
                if(selectIcon != iconID)
                    BMSoundManager.PlaySound("screen_open");
                selectIcon = iconID;
            }
        }
    }
}
