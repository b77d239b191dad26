/*
 * Displays one entry in the equipment list. It sizes the entry for its active or inactive state,
 * and shows a level badge and an icon that depend on the current level of its
 * PMUserCareer.equipment entry. It also shows a "new" marker when its ID appears in the career's
 * new-unlock list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMEquipmentItem : MonoBehaviour
	{
		/// <summary>
		/// These are the entry heights. SetHeight compares a height against inactiveSize to choose
		/// how far to enlarge the icon.
		/// </summary>
		public const float activeSize = 115.0f;
		public const float inactiveSize = 110.0f;
		
		public int equipmentParamID;
		public int informationType;
		public Text name;
		public Image activeArrow;
		public Image activeShadow;
		public Image rightShadow;
		public Image upgradeLevel;
		public Sprite[] upgradeLevelSprite;
		public Sprite[] upgradeIcon;
		public RectTransform icon;
		public RectTransform iconBG;
		public GameObject newEquipment;
		
		private RectTransform rect;
		private float height;
		private Vector2 iconDefaultSize;
		private Vector2 iconBGDefaultSize;
		void Awake ()
		{
			activeArrow.enabled = false;
			activeShadow.enabled = false;
			rightShadow.enabled = true;
			
			rect = gameObject.GetComponent<RectTransform>();
			// The default icon sizes are captured before SetHeight is first called, because
			// SetIconSize scales from these stored sizes.
			iconDefaultSize = new Vector2(icon.sizeDelta.x, icon.sizeDelta.y);
			iconBGDefaultSize = new Vector2(iconBG.sizeDelta.x, iconBG.sizeDelta.y);
			SetHeight(inactiveSize);
		}

		void Start ()
		{
			UpdateIcon();
			
			name.text = PMLanguagePack.GetTranslatedString(PMEquipmentParam.name[equipmentParamID]);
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

		void SetIconSize(float scale)
		{
			// Every size is scaled by an extra 1.1. Inactive icons are 1.1 times their default
			// size and active ones 1.21 times, so a default of 100 becomes 110 or 121.
			float stopperScale = 1.1f;
			icon.sizeDelta = iconDefaultSize * scale * stopperScale;
			iconBG.sizeDelta = iconBGDefaultSize * scale * stopperScale;
		}
		
		void UpdateIcon()
		{
			if (equipmentParamID >= 0 && equipmentParamID < PMUserCareer.equipment.Length)
			{
				int level = PMUserCareer.equipment[equipmentParamID].GetCurrentLevel();				
				// Locked equipment, with a negative level, hides the badge and shows
				// upgradeIcon[0]. At level 0 the icon set in the editor is kept. From level 1 on,
				// the icon is upgradeIcon[level + 1] while that index exists.
				if (level >= 0)
				{					
					upgradeLevel.gameObject.SetActive(true);
					if (level < upgradeLevelSprite.Length && upgradeLevel != null)
						upgradeLevel.sprite = upgradeLevelSprite[level];
					
					if (level > 0 && (level + 1) < upgradeIcon.Length)
						icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[level + 1];
				}
				else
				{
					upgradeLevel.gameObject.SetActive(false);
					icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[0];
				}
			}
			
			int n = PMUserCareer.newUnlockList.Count;
			// The marker is hidden first and then shown only if this ID is found in the new-unlock
			// list.
			newEquipment.SetActive(false);
			
			for (int i=0;i<n;++i)
				if (equipmentParamID == PMUserCareer.newUnlockList[i])
				{
					newEquipment.SetActive(true);
					break;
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
				SetIconSize(1.0f);
			else
				SetIconSize(1.0f + 0.1f);
			
			this.height = height;
		}
		
		public PMEquipmentParam GetEquipmentParam()
		{
			return PMUserCareer.equipment[equipmentParamID];
		}
		
		public int GetUpgradeSize()
		{
			return upgradeLevelSprite.Length;
		}
		
		public Sprite GetUpgradeIcon()
		{
			// Points one icon past the one for the next level, which is current level + 2, and
			// steps back by one if that index is past the end. For example, at level 0 with 3
			// icons this gives 2, and with 2 icons it gives 1.
			int id = PMUserCareer.equipment[equipmentParamID].GetCurrentLevel() + 1;
			++id;
			if (id >= upgradeIcon.Length)
				--id;
			return upgradeIcon[id];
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
