/*
 * One row of an upgrade list, bound by decorationParamID to an entry of
 * BMUserCareer.decorationUpgrade. Awake stores the default sizes of the first icon and background
 * and starts the row collapsed. SetActive toggles the arrow and shadows and switches the row
 * between heights 110 and 115, which also rescales every icon. Start and UpdateItem refresh the
 * level badge, the current-level icon and the per-level availability markers, while callers place
 * the row with SetPosition and choose an icon with SelectIcon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
	public class BMUpgradeItem : MonoBehaviour {

		/// <summary>
		/// SetHeight compares against inactiveSize exactly to choose the icon scale, so heights
		/// must be one of these two values.
		/// </summary>
		public const float
			activeSize = 115, inactiveSize = 110;

		public int decorationParamID = 0;
		public int informationType = 0;
		public Text name = null;
		public Image activeArrow = null, activeShadow = null, rightShadow = null, upgradeLevel = null;
		public Sprite[] upgradeLevelSprite;
		public Sprite[] upgradeIcon;
		public RectTransform[] icon;
		public RectTransform[] iconBG;
        public Sprite availableCheck= null, availableLock = null;
        public Image[] availableIcon;
		private RectTransform rect = null;
		private float height = 0f;
        
		private int selectIcon = 0;
		private Vector2 iconDefaultSize = Vector2.zero;
		private Vector2 iconBGDefaultSize = Vector2.zero;
		//------------------------------------------------------------------ AWAKE ---
		void Awake () 
		{
			activeArrow.enabled = false;
			activeShadow.enabled = false;
			rightShadow.enabled = true;
			rect = gameObject.GetComponent<RectTransform>();
			// Every icon and background is later resized from the size of element 0, so both
			// arrays need at least one element.
			iconDefaultSize = new Vector2(icon[0].sizeDelta.x, icon[0].sizeDelta.y);
			iconBGDefaultSize = new Vector2(iconBG[0].sizeDelta.x, iconBG[0].sizeDelta.y);
			SetHeight(inactiveSize);
		}
		//----------------------------------------------------------------- START ---
		void Start () 
		{
            UpdateIcon();
			if (name!=null)	name.text = BMLanguagePack.GetTranslatedString(BMDecorationParam.name[decorationParamID]);
        }
		//-------------------------------------------------------------- UPDATE -----
		void Update () 
		{
			
		}
		//--------------------------------------------------------------- SET -------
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
				// Scales multiply: in an active row (1.1) the selected icon gets 1.1 × 1.1 = 1.21
				// times its default size. SelectIcon does not resize, so a new selection takes
				// effect on the next SetHeight.
				float selectIconScale  = (selectIcon == i) ? 1.1f : 1f;
				icon[i].sizeDelta = iconDefaultSize * scale * selectIconScale;
				iconBG[i].sizeDelta = iconBGDefaultSize * scale * selectIconScale;
			}
		}

		private void UpdateIcon()
		{

			// An out-of-range id leaves the row unchanged; GetDecorationParam and GetUpgradeIcon
			// index the array without this check.
			if (decorationParamID >= 0 && decorationParamID < BMUserCareer.decorationUpgrade.Length)
			{
				int currLevel = BMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel();
				// A level beyond the badge sprites keeps whatever badge was shown before.
				if (currLevel < upgradeLevelSprite.Length && upgradeLevel != null)
				{
					upgradeLevel.sprite = upgradeLevelSprite[currLevel];
				}
				if (currLevel >= 0 && currLevel < upgradeIcon.Length)
				{
					icon[0].gameObject.GetComponent<UnityEngine.UI.Image>().sprite = upgradeIcon[currLevel];
				}
                if (availableIcon.Length > 0)
                {
                    int availableCount = BMUserCareer.decorationUpgrade[decorationParamID].Count();
                    // One marker per level, and levels past the marker array are skipped. An
                    // available level shows a check only if it is the current level and is hidden
                    // otherwise, while an unavailable level shows a lock. Example: 3 levels,
                    // current 1, levels 0 and 1 available gives marker 0 hidden, marker 1 checked
                    // and marker 2 locked.
                    for(int i = 0; i < availableCount; i++)
                    {
                        if (i < availableIcon.Length)
                        {
                            availableIcon[i].gameObject.SetActive(true);
                            if (BMUserCareer.decorationUpgrade[decorationParamID].IsAvailable(i))
                            {
                                if (i == currLevel) availableIcon[i].sprite = availableCheck;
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

			// Any height other than exactly 110 gives scale 1.1.
			if (height == inactiveSize) SetIconSize(1f);
			else SetIconSize(1.1f);

			this.height = height;
		}
		//--------------------------------------------------------------- GET -------
		public BMDecorationParam GetDecorationParam()
		{ 
			return BMUserCareer.decorationUpgrade[decorationParamID]; 
		}

		public Sprite GetUpgradeIcon()
		{
			// The next level's icon is clamped to the last one: with 3 icons and current level 2,
			// nextLevel 3 becomes 2.
			int nextLevel = BMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel() + 1;
			if (nextLevel >= upgradeIcon.Length) nextLevel--;
			return upgradeIcon[nextLevel];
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
			// Out-of-range ids are ignored, and the sound plays only when the selection actually
			// changes.
			if (iconID >= 0 && iconID < icon.Length)
            {
                if(selectIcon != iconID)
                {
                    BMSoundManager.PlaySound("screen_open");
                }
				selectIcon = iconID;
			}
		}
	}
}
