/*
 * Presents one decoration upgrade as a row in a UI list. It reads the current level and option
 * availability from PMUserCareer.decorationUpgrade[decorationParamID]. A list owner positions rows
 * with SetPosition and highlights one with SetActive, which grows its height and icons. After a
 * change, UpdateItem refreshes the sprites. Icon sizes are always computed from defaults captured
 * in Awake, so repeated resizing does not compound.
 */
using GalleNo.PizzaManager;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
    public class PMUpgradeItem : MonoBehaviour
    {
        /// <summary>
        /// Row heights for the highlighted and plain states. SetHeight compares against
        /// inactiveSize to pick the icon scale.
        /// </summary>
        public const float activeSize = 115f, inactiveSize = 110f;
        public const int TYPE_NORMAL = 0, TYPE_ICON = 1, TYPE_SECOND_ICON = 2, TYPE_SECOND_ICON_2 = 3;
        public int decorationParamID;
        public int informationType;
        public Text name;
        public Image activeArrow, activeShadow, rightShadow;
        public Image upgradeLevel;
        public Sprite[] upgradeLevelSprite;
        public Sprite[] upgradeIcon;
        public RectTransform[] icon, iconBG;
        public Sprite availableCheck, availableLock;
        public Image[] availableIcon;

        private RectTransform rect;
        private float height;
        private int selectIcon;
        Vector2 iconDefaultSize, iconBGDefaultSize;

        void Awake()
        {
            activeArrow.enabled = false;
            activeShadow.enabled = false;
            rightShadow.enabled = true;

            rect = gameObject.GetComponent<RectTransform>();

            // Defaults come from the first icon and background and are applied to every icon, so
            // all icons share one base size.
            iconDefaultSize = new Vector2(icon[0].sizeDelta.x, icon[0].sizeDelta.y);
            iconBGDefaultSize = new Vector2(iconBG[0].sizeDelta.x, iconBG[0].sizeDelta.y);

            SetHeight(inactiveSize);
        }

        void Start()
        {
            UpdateIcon();

            if (name != null)
                name.text = PMLanguagePack.GetTranslatedString(PMDecorationParam.name[decorationParamID]);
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

        /// <summary>
        /// A selected icon gets an extra factor of 1.1 on top of the row scale. In an active row
        /// that makes it 1.1 * 1.1 = 1.21 times the default.
        /// </summary>
        void SetIconSize(float scale)
        {
            for (int i = 0; i < icon.Length; i++)
            {
                float selectScale = (selectIcon == i ? 1.1f : 1f);
                icon[i].sizeDelta = iconDefaultSize * scale * selectScale;
                iconBG[i].sizeDelta = iconBGDefaultSize * scale * selectScale;
            }
        }

        void UpdateIcon()
        {
            // An ID outside the upgrade array leaves the row unchanged.
            if (decorationParamID >= 0 && decorationParamID < PMUserCareer.decorationUpgrade.Length)
            {
                int level = PMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel();

                if (level < upgradeLevelSprite.Length && upgradeLevel != null)
                    upgradeLevel.sprite = upgradeLevelSprite[level];

                if (level >= 0 && level < upgradeIcon.Length)
                    icon[0].gameObject.GetComponent<Image>().sprite = upgradeIcon[level];

                // Walks the markers up to the option count. The current option shows a check,
                // other available options hide their marker, and unavailable options show a lock.
                // Markers beyond Count are left as they were.
                if (availableIcon.Length > 0)
                {
                    int availableCount = PMUserCareer.decorationUpgrade[decorationParamID].Count();

                    for (int i = 0; i < availableCount; i++)
                    {
                        if (i < availableIcon.Length)
                        {
                            availableIcon[i].gameObject.SetActive(true);

                            if (PMUserCareer.decorationUpgrade[decorationParamID].IsAvailable(i))
                            {
                                if (i == level)
                                    availableIcon[i].sprite = availableCheck;
                                else
                                    availableIcon[i].gameObject.SetActive(false);
                            }
                            else
                            {
                                availableIcon[i].sprite = availableLock;
                            }
                        }
                    }
                }
            }
        }

        public void UpdateItem()
        {
            UpdateIcon();
        }

        void SetHeight(float height)
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);

            if (height == inactiveSize)
                SetIconSize(1f);
            else
                SetIconSize(1.1f);

            this.height = height;
        }

        public PMDecorationParam GetDecorationParam()
        {
            return PMUserCareer.decorationUpgrade[decorationParamID];
        }

        /// <summary>
        /// Returns the next level's icon, or the current one at the last level. With three icons
        /// and level 2, index 3 falls back to 2.
        /// </summary>
        public Sprite GetUpgradeIcon()
        {
            int level = PMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel() + 1;

            if (level >= upgradeIcon.Length)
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
        /// Invalid IDs are ignored, and the sound plays only when the selection changes. Sizes are
        /// not refreshed here; the new selection is enlarged at the next SetHeight.
        /// </summary>
        public void SelectIcon(int iconID)
        {
            if (iconID >= 0 && iconID < icon.Length)
            {
                if (selectIcon != iconID)
                    PMSoundManager.PlaySound("screen_open");

                selectIcon = iconID;
            }
        }
    }
}
