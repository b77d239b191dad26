/*
 * Draws one row of the decoration upgrade list for the decoration at decorationParamID, reading
 * its level and availability from BMUserCareer.decorationUpgrade. A row is 110 units tall when
 * inactive and 115 when active, and the active height also scales every icon by 1.1. The
 * selected-icon index adds a further 1.1 to that one icon. Awake records the default icon sizes
 * before any resize, and UpdateItem refreshes the sprites after the career changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
	public class BMUpgradeItem : MonoBehaviour
	{
		public const float activeSize = 115f;

		public const float inactiveSize = 110f;

		public int decorationParamID;

		public int informationType;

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

		private int selectIcon;

		private Vector2 iconDefaultSize;

		private Vector2 iconBGDefaultSize;

		private void Awake()
		{
			activeArrow.enabled = false;
			activeShadow.enabled = false;
			rightShadow.enabled = true;
			rect = base.gameObject.GetComponent<RectTransform>();
			// Both defaults come from the first icon and first background only and are then
			// applied to every entry, so all icons in a row share one base size.
			iconDefaultSize = new Vector2(icon[0].sizeDelta.x, icon[0].sizeDelta.y);
			iconBGDefaultSize = new Vector2(iconBG[0].sizeDelta.x, iconBG[0].sizeDelta.y);
			SetHeight(110f);
		}

		private void Start()
		{
			UpdateIcon();
			if (name != null)
			{
				name.text = BMLanguagePack.GetTranslatedString(BMDecorationParam.name[decorationParamID], "default");
			}
		}

		private void Update()
		{
		}

		public void SetActive(bool active)
		{
			activeArrow.enabled = active;
			activeShadow.enabled = active;
			rightShadow.enabled = !active;
			SetHeight((!active) ? 110f : 115f);
		}

		private void SetIconSize(float scale)
		{
			for (int i = 0; i < icon.Length; i++)
			{
				// Example: a 100-unit icon in an active row becomes 110 wide, or 121 if it is also
				// the selected one.
				float num = ((selectIcon == i) ? 1.1f : 1f);
				icon[i].sizeDelta = iconDefaultSize * scale * num;
				iconBG[i].sizeDelta = iconBGDefaultSize * scale * num;
			}
		}

		private void UpdateIcon()
		{
			if (decorationParamID >= 0 && decorationParamID < BMUserCareer.decorationUpgrade.Length)
			{
				int currentLevel = BMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel();
				if (currentLevel < upgradeLevelSprite.Length && upgradeLevel != null)
				{
					upgradeLevel.sprite = upgradeLevelSprite[currentLevel];
				}
				if (currentLevel >= 0 && currentLevel < upgradeIcon.Length)
				{
					icon[0].gameObject.GetComponent<Image>().sprite = upgradeIcon[currentLevel];
				}
				if (availableIcon.Length <= 0)
				{
					return;
				}
				int num = BMUserCareer.decorationUpgrade[decorationParamID].Count();
				// For each upgrade level, an available level shows a check only if it is the
				// current one and is hidden otherwise, while an unavailable level shows a lock;
				// levels beyond the availableIcon array are skipped.
				for (int i = 0; i < num; i++)
				{
					if (i < availableIcon.Length)
					{
						availableIcon[i].gameObject.SetActive(value: true);
						if (BMUserCareer.decorationUpgrade[decorationParamID].IsAvailable(i))
						{
							if (i == currentLevel)
							{
								availableIcon[i].sprite = availableCheck;
							}
							else
							{
								availableIcon[i].gameObject.SetActive(value: false);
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
			// Any height other than exactly 110 counts as active for icon scaling.
			if (height == 110f)
			{
				SetIconSize(1f);
			}
			else
			{
				SetIconSize(1.1f);
			}
			this.height = height;
		}

		public BMDecorationParam GetDecorationParam()
		{
			return BMUserCareer.decorationUpgrade[decorationParamID];
		}

		public Sprite GetUpgradeIcon()
		{
			// Returns the icon of the next level, held at the last icon once the top is reached:
			// at level 2 with three icons, index 3 is pulled back to 2.
			int num = BMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel() + 1;
			if (num >= upgradeIcon.Length)
			{
				num--;
			}
			return upgradeIcon[num];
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
				// The sound plays only on an actual change; reselecting the same icon is silent,
				// and out-of-range ids are ignored entirely.
				if (selectIcon != iconID)
				{
					BMSoundManager.PlaySound("screen_open");
				}
				selectIcon = iconID;
			}
		}
	}
}
