/*
 * Shows one equipment entry in a list. When active, it grows from 110 to 115 units high, enlarges
 * its icons and shows its arrow and shadow. Its level badge and icon follow the career level for
 * its id. The new-equipment marker is shown only while that id is in BMUserCareer.newUnlockList.
 * The id is cast to an int and used as an index into BMUserCareer.equipment.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.BreakfastManager.Share;

namespace GalleNo.BreakfastManager
{
	public class BMEquipmentItem : MonoBehaviour 
	{
		public BMEquipmentParam.EquipmentId equipmentParamID;
		public EquipmentProgressKind informationType;		
		public Text name;
		public Image activeArrow;
		public Image activeShadow;
		public Image rightShadow;
		public Image upgradeLevel;

		public Sprite[] upgradeLevelSprite, upgradeIcon;
		public RectTransform icon, iconBG;

		RectTransform rect;
		float height;

		public const float activeSize = 115f;
		public const float inactiveSize = 110f;
		Vector2 iconDefaultSize, iconBGDefaultSize;
		public GameObject newEquipment;

		void Awake()
		{
			activeArrow.enabled = false;
			activeShadow.enabled = false;
			rightShadow.enabled = true;
			rect = gameObject.GetComponent<RectTransform>();
			// The default sizes are captured once so that SetIconSize scales from them instead of
			// compounding. This gives icons 1.1 times the default when inactive and 1.21 times
			// when active.
			iconDefaultSize = new Vector2(icon.sizeDelta.x, icon.sizeDelta.y);
			iconBGDefaultSize = new Vector2(iconBG.sizeDelta.x, iconBG.sizeDelta.y);
			SetHeight(inactiveSize);
		}

		void Start ()
		{
			UpdateIcon();
			name.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[(int)equipmentParamID]);
		}

		void Update ()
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
			float defScale = 1.1f;
			icon.sizeDelta = iconDefaultSize * scale * defScale;
			iconBG.sizeDelta = iconBGDefaultSize * scale * defScale;
		}

		private void UpdateIcon()
		{
			// A level below zero means the item is locked, so the badge is hidden and the first
			// icon is shown. At level 0 the icon sprite is left unchanged. At level L above 0,
			// upgradeIcon[L+1] is used when that index exists.
			if((int)equipmentParamID >= 0 && (int)equipmentParamID < BMUserCareer.equipment.Length)
			{
				int level = BMUserCareer.equipment[(int)equipmentParamID].GetCurrentLevel();
				if(level >= 0)
				{
					upgradeLevel.gameObject.SetActive(true);
					if(level < upgradeLevelSprite.Length && upgradeLevel != null)
					{
						upgradeLevel.sprite = upgradeLevelSprite[level];
					}
					if(level > 0 && level+1 < upgradeIcon.Length)
					{
						icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[level+1];
					}
				}
				else
				{
					upgradeLevel.gameObject.SetActive(false);
					icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[0];
				}
			}
			// The marker is cleared first and turned back on only when the id is found in the
			// list.
			int count = BMUserCareer.newUnlockList.Count;
			newEquipment.SetActive(false);
			for(int i=0;i<count;i++)
			{
				if((int)equipmentParamID == BMUserCareer.newUnlockList[i])
				{
					newEquipment.SetActive(true);
					break;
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
			// The exact comparison with inactiveSize picks the icon scale, so any other height
			// gets the larger scale.
			if(height == inactiveSize)
			{
				SetIconSize(1f);
			}
			else
			{
				SetIconSize(1.1f);
			}
			this.height = height;
		}

		public BMEquipmentParam GetEquipmentParam()
		{
			return BMUserCareer.equipment[(int)equipmentParamID];
		}

		public int GetUpgradeSize()
		{
			return upgradeLevelSprite.Length;
		}

		public Sprite GetUpgradeIcon()
		{
			// Returns the icon two steps above the current level, moved back by one when the index
			// passes the end. For example, level 1 with five icons gives index 3, and level 3
			// gives index 5, which becomes 4.
			int level = BMUserCareer.equipment[(int)equipmentParamID].GetCurrentLevel()+1;
			level++;
			if(level >= upgradeIcon.Length)
			{
				level--;
			}
			return upgradeIcon[level];
		}

		public float GetHeight()
		{
			return height;
		}

		public void SetPosition(float pos)
		{
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, pos);
		}
	}
}
