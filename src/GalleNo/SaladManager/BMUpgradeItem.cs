/*
 * A UI row for one decoration upgrade. It shows the decoration's translated name, the sprite for
 * its current upgrade level, and a lock or check marker for each level, all read from
 * DecorationUpgradeManager's descriptor for decorationParamID. Awake hides the active markers,
 * stores the default sizes of the first icon and its background, and applies the inactive height,
 * so icon sizing depends on Awake having run. SetActive switches between the two heights, and each
 * height change rescales every icon, with the selected one drawn a little larger. Callers read
 * GetHeight, place the row with SetPosition, and call UpdateItem to refresh the icons after the
 * upgrade state changes.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.SaladManager;
using GalleNo;

namespace GalleNo.SaladManager
{
    public class BMUpgradeItem : MonoBehaviour
    {
        /// <summary>
        /// These are row heights. SetHeight compares a height to inactiveSize exactly to pick the
        /// icon scale, so any other value is treated as active.
        /// </summary>
        public const float activeSize = 115;
        public const float inactiveSize = 110;

        public DecorationItem decorationParamID;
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
        private float height = 0;
        /// <summary>
        /// This is an index into icon. It starts at 0 and changes only through SelectIcon, and only
        /// to an in-range index.
        /// </summary>
        private int selectIcon;
        /// <summary>
        /// Taken from icon[0] and iconBG[0] in Awake and used as the base size for every element of
        /// both arrays, so all icons are sized from the first one.
        /// </summary>
        private Vector2 iconDefaultSize;
        private Vector2 iconBGDefaultSize;

        private void Awake()
        {
            activeArrow.enabled = false;
            activeShadow.enabled = false;
            rightShadow.enabled = true;
            rect = this.gameObject.GetComponent<RectTransform>();
            // This must run before SetHeight below, because SetIconSize multiplies these stored
            // sizes. Both icon and iconBG need at least one element.
            iconDefaultSize = new Vector2(icon[0].sizeDelta.x, icon[0].sizeDelta.y);
            iconBGDefaultSize = new Vector2(iconBG[0].sizeDelta.x, iconBG[0].sizeDelta.y);

            SetHeight(inactiveSize);
        }

        // Use this for initialization
        private void Start()
        {
            UpdateIcon();
            // The name label is optional; without it, only the icons are refreshed.
            if (name != null)
                name.text = BMLanguagePack.GetTranslatedString(DecorationUpgradeManager.Instance.GetDescriptor(decorationParamID).TID);
        }

        // Update is called once per frame
        private void Update()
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
            for (int i = 0; i < icon.Length; i++)
            {
                // Example: an active row (scale 1.1) with this icon selected gets 1.1 × 1.1 = 1.21
                // times the default size. SelectIcon does not call this, so a new selection takes
                // its size at the next SetHeight.
                float selected = (selectIcon == i) ? 1.1f : 1.0f;
                icon[i].sizeDelta = iconDefaultSize * scale * selected;
                iconBG[i].sizeDelta = iconBGDefaultSize * scale * selected;
            }
        }

        private void UpdateIcon()
        {
            int level = (int)DecorationUpgradeManager.Instance.GetDescriptor(decorationParamID).Level;
            // Each sprite lookup is guarded by its array length, so a level past the end leaves
            // the current sprite unchanged.
            if (level < upgradeLevelSprite.Length && upgradeLevel != null) upgradeLevel.sprite = upgradeLevelSprite[level];
            if ((level >= 0) && (level < upgradeIcon.Length)) icon[0].gameObject.GetComponent<Image>().sprite = upgradeIcon[level];
            if (availableIcon.Length > 0)
            {
                int levelCount = DecorationUpgradeManager.Instance.GetDescriptor(decorationParamID).Count();
                // The loop covers each level up to the descriptor's count that also has an
                // availableIcon slot. Locked levels show the lock, the unlocked current level
                // shows the check, and other unlocked levels are hidden. Example: count 3, level
                // 1, with levels 0 and 1 unlocked gives icon 0 hidden, icon 1 check, icon 2 lock.
                for (int i = 0; i < levelCount; i++)
                {
                    if (i < availableIcon.Length)
                    {
                        // Re-enabled on every refresh, so an icon hidden earlier reappears if its
                        // level becomes locked or current.
                        availableIcon[i].gameObject.SetActive(true);
                        if (DecorationUpgradeManager.Instance.GetDescriptor(decorationParamID).IsLevelUnlocked((DecorationUpgradeLevel)i))
                        {
                            if (i == level)
                            {
                                availableIcon[i].sprite = availableCheck;
                            }
                            else
                            {
                                availableIcon[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            availableIcon[i].sprite = availableLock;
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
            if (height == inactiveSize)
            {
                SetIconSize(1.0f);
            }
            else
            {
                SetIconSize(1.1f);
            }
            this.height = height;
        }

        public Sprite GetUpgradeIcon()
        {
            int level = (int)DecorationUpgradeManager.Instance.GetDescriptor(decorationParamID).Level;
            // Clamps a level one past the end back to the last sprite. For example, level 3 with
            // three sprites returns upgradeIcon[2].
            if (level >= upgradeIcon.Length) level--;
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

        public void SelectIcon(int iconID)
        {
            if (iconID >= 0 && iconID < icon.Length)
            {
                // The sound plays only when the selection actually changes. Out-of-range ids are
                // ignored entirely.
                if (selectIcon != iconID)
                    BMSoundManager.PlaySound("screen_open");
                selectIcon = iconID;
            }
        }
    }
}
