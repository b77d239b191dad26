/*
 * Row in an equipment list that sizes itself as active (115) or inactive (110), scaling its icon
 * with it. It draws the equipment's level badge and icon from its EquipmentUpgradeDescriptor.
 * Awake caches the icon's default sizes before the first resize, since every later resize scales
 * from those defaults. Clicks are forwarded to the tutorial system only when this row is the
 * tutorial's source.
 */
using GalleNo;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SaladManager
{
	public class BMEquipmentItem : MonoBehaviour
	{
		public EquipmentItem Item;

		public EquipmentItemGranularityType GranularityType;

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

		public const float activeSize = 115;
		public const float inactiveSize = 110;

		private RectTransform rect;
		/// <summary>
		/// Last height passed to SetHeight, returned by GetHeight.
		/// </summary>
		private float height;

        private Vector2 iconDefaultSize;
        private Vector2 iconBGDefaultSize;

		#region Init

		private void Awake()
		{
			activeArrow.enabled = false;
			activeShadow.enabled = false;
			rightShadow.enabled = true;

			rect = gameObject.GetComponent<RectTransform>();

            // Defaults are copied once so repeated SetIconSize calls scale from them and do not
            // compound.
            iconDefaultSize = new Vector2(icon.sizeDelta.x, icon.sizeDelta.y);
            iconBGDefaultSize = new Vector2(iconBG.sizeDelta.x, iconBG.sizeDelta.y);

            SetHeight(inactiveSize);
		}

		private void Start()
		{
            UpdateIcon();

			EquipmentUpgradeDescriptor desc = EquipmentUpgradeManager.Instance.GetDescriptor(Item);

			name.text = BMLanguagePack.GetTranslatedString(desc.EQ_TID);
		}

		#endregion

		// Update is called once per frame
		private void Update()
		{

		}

		public void SetActive(bool active)
		{
			activeArrow.enabled = active;
			activeShadow.enabled = active;
			rightShadow.enabled = !active;

			if (active == true)
			{
                SetHeight(activeSize);
			}
			else
			{
                SetHeight(inactiveSize);
			}
		}

        private void SetIconSize(float scale)
        {
            // Every size gets a further factor of 1.1: inactive rows become 1.1 times the default,
            // and active rows 1.1 × 1.1 = 1.21.
            float debugScale = 1.1f;

            icon.sizeDelta = iconDefaultSize * scale * debugScale;
            iconBG.sizeDelta = iconBGDefaultSize * scale * debugScale;
        }

        private void UpdateIcon()
        {
			EquipmentUpgradeDescriptor desc = EquipmentUpgradeManager.Instance.GetDescriptor(Item);
			// A negative level index is treated as 0.
			int index = Mathf.Max(0, desc.EQ_LevelIndex);

            if (desc.EQ_WasDiscovered)
            {
                upgradeLevel.gameObject.SetActive(true);

                if (index < upgradeLevelSprite.Length && upgradeLevel != null)
				{
                    upgradeLevel.sprite = upgradeLevelSprite[index];
				}

				// Level 0 keeps the current icon. Level n shows upgradeIcon[n + 1] when that slot
				// exists, so level 2 uses slot 3.
				if (index > 0 && (index + 1) < upgradeIcon.Length)
				{
                    icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[index + 1];
				}
            }
            else
            {
                // Undiscovered equipment shows the first icon with no level badge.
                upgradeLevel.gameObject.SetActive(false);
				icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[0];
            }

            // The new badge appears for newly discovered items that were not available from the
            // game's start.
            newEquipment.SetActive(desc.EQ_WasRecentlyDiscovered && !desc.EQ_IsAvailableFromGameStart);
        }

        public void UpdateItem()
		{
			UpdateIcon();
		}

        private void SetHeight(float height)
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);

            // Any height other than inactiveSize scales the icon as active.
            if (height == inactiveSize)
            {
                SetIconSize(1f);
            }
            else
            {
                SetIconSize(1.1f);
            }

            this.height = height;
        }

		public int GetUpgradeSize()
		{
			return upgradeLevelSprite.Length;
		}

		public Sprite GetUpgradeIcon()
		{
			EquipmentUpgradeDescriptor desc = EquipmentUpgradeManager.Instance.GetDescriptor(Item);

			// Returns the icon one past the current level, capped at the last slot: with 4 icons,
			// level 1 gives slot 2 and level 3 gives slot 3.
			int index = desc.EQ_LevelIndex;
			index++;

			if (index >= upgradeIcon.Length)
			{
				index -= 1;
			}

			return upgradeIcon[index];
		}

		public float GetHeight()
		{
			return height;
		}

		public void SetPosition(float pos)
		{
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, pos);
		}

		public void HandleButtonClick()
		{
            // Only clicks on the row the tutorial is waiting for are reported.
            if (TutorialSystem.Instance.IsTutorialSource(this.gameObject))
            {
                TutorialSystem.Instance.HandleGameplayAction(this.gameObject, null, TutorialAction.Click);
            }
		}
	}
}
