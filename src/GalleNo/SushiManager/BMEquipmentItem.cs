/*
 * One row of the equipment list. It shows the equipment's name, its level badge and an icon, and
 * grows when selected. Awake records the base icon sizes and starts the row inactive at height
 * 110. SetActive switches the arrow and shadows and sets height 115. The icons scale to 1.1 times
 * their base size when inactive and 1.21 when active. UpdateIcon reads the career's current level
 * for equipmentParamID and shows the new marker if that ID is in the career's new-unlock list.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
public class BMEquipmentItem : MonoBehaviour
{
	public const float activeSize = 115;
	public const float inactiveSize = 110;
	
	public int equipmentParamID;
	
	public int informationType;
	
	public UnityEngine.UI.Text name;
	
	public UnityEngine.UI.Image activeArrow;
	public UnityEngine.UI.Image activeShadow;
	public UnityEngine.UI.Image rightShadow;
	
	public UnityEngine.UI.Image upgradeLevel;
	public Sprite[] upgradeLevelSprite;
	
	public Sprite[] upgradeIcon;
	
	public RectTransform icon;
	
	public RectTransform iconBG;
	
	public GameObject newEquipment;
	
	private RectTransform rect;
	
	private float height;
	
	private Vector2 iconDefaultSize;
	
	private Vector2 iconBGDefaultSize;
	
	// Use this for initialization
	private void Awake()
	{
		activeArrow.enabled = false;
		activeShadow.enabled = false;
		rightShadow.enabled = true;
		
		rect = gameObject.GetComponent<RectTransform>();
		
		// Base sizes are captured before any scaling, so SetIconSize always scales from the
		// originals rather than compounding.
		iconDefaultSize = new Vector2(icon.sizeDelta.x, icon.sizeDelta.y);
		iconBGDefaultSize = new Vector2(iconBG.sizeDelta.x, iconBG.sizeDelta.y);
		
		SetHeight(inactiveSize);
	}
	
	private void Start()
	{
		UpdateIcon();
		
		name.text = global::BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[equipmentParamID]);
	}
	
	private void Update()
	{
	}
	
	public void SetActive(bool active)
	{
		activeArrow.enabled = active;
		activeShadow.enabled = active;
		rightShadow.enabled = !active;
		
		SetHeight((active) ? activeSize : inactiveSize);
	}
	
	private void SetIconSize(float scale)
	{
		float ADD = 1.1f;
		icon.sizeDelta = iconDefaultSize * scale * ADD;
		iconBG.sizeDelta = iconBGDefaultSize * scale * ADD;
	}
	
	private void UpdateIcon()
	{
		if (equipmentParamID >= 0 && equipmentParamID < BMUserCareer.equipment.Length)
		{
			int level = BMUserCareer.equipment[equipmentParamID].GetCurrentLevel();
			
			// A negative level means locked: the badge is hidden and the first icon is shown.
			if (level >= 0)
			{
				upgradeLevel.gameObject.SetActive(true);
				
				if (level < upgradeLevelSprite.Length)
				{
					if (upgradeLevel != null)
					{
						upgradeLevel.sprite = upgradeLevelSprite[level];
					}
				}
				
				// Levels above zero show icon level + 1, so level 2 shows upgradeIcon[3]. Level 0
				// keeps whatever sprite the icon already has.
				if (level > 0 && level + 1 < upgradeIcon.Length)
				{
					icon.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = upgradeIcon[level + 1];
				}
			}
			else
			{
				upgradeLevel.gameObject.SetActive(false);
				icon.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = upgradeIcon[0];
			}
		}
		
		int unlock_size = BMUserCareer.newUnlockList.Count;
		
		newEquipment.SetActive(false);
		for (int i = 0; i < unlock_size; i++)
		{
			if (equipmentParamID == BMUserCareer.newUnlockList[i])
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
		
		// Only the exact inactive height counts as inactive. Any other height gets the larger icon
		// scale.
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
	
	public BMEquipmentParam GetEquipmentParam()
	{
		return BMUserCareer.equipment[equipmentParamID];
	}
	
	public int GetUpgradeSize()
	{
		return upgradeLevelSprite.Length;
	}
	
	/// <summary>
	/// Returns the icon at current level plus two, stepped back once if that index is past the end.
	/// With 5 icons, level 1 gives index 3, and level 3 gives 5, which becomes 4.
	/// </summary>
	public Sprite GetUpgradeIcon()
	{
		int nextLevel = BMUserCareer.equipment[equipmentParamID].GetCurrentLevel() + 1;
		
		++nextLevel;
		if (nextLevel >= upgradeIcon.Length)
		{
			--nextLevel;
		}
		
		return upgradeIcon[nextLevel];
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
