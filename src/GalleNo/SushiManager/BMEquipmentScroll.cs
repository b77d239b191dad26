/*
 * Holds the equipment cards, tracks which one is selected, and deselects the decoration cards
 * whenever an equipment card is activated. Active is the single entry point for selection. In
 * tutorial mode it only accepts the tutorial's card. It moves the chosen card to the last sibling
 * slot and raises BMEquipmentScreen.updateInfo. ActiveItem stores a pending index in statics, and
 * the next Update scrolls the list to that card and clears the request.
 */
namespace GalleNo.SushiManager
{
	using UnityEngine;
	using UnityEngine.UI;

	public class BMEquipmentScroll : MonoBehaviour
	{
		public BMEquipmentItem[] items;
		public GameObject infoBG_food;
		public GameObject infoBG_decoration;

		public Scrollbar scrollBar;
		public static bool startActive = false;
		public static int startActiveItem;
		public ScrollRect scrollRect;
		public BMDecorationScroll decorationScroll;

		public int currentItem = 0;

		// Use this for initialization
		void Start()
		{
			// An out-of-range pending index falls back to the first card.
			if (startActiveItem < 0 || startActiveItem >= items.Length)
			{
				startActiveItem = 0;
			}
			Active(startActiveItem);
			UpdatePanel();
		}
		
		// Update is called once per frame
		void Update()
		{
			if (startActive)
			{
				items[startActiveItem].SetActive(true);
				UnselectDecoration();
				RectTransform container = scrollRect.gameObject.GetComponent<RectTransform>();
				// Each card is counted as 110 units tall. For example, 10 cards in a 500-unit
				// viewport give maxScroll 600; card 3 then gives 1 - 330/600 = 0.45, and negative
				// results are clamped to 0.
				float maxScroll = items.Length * 110 - container.rect.height;

				float normalizedVal = 1 - 110 * startActiveItem / maxScroll;
				if (normalizedVal < 0) normalizedVal = 0;

				scrollRect.verticalNormalizedPosition = normalizedVal;
				// For example, 10 cards and card 3 give 10/13, about 0.77.
				scrollBar.value = (items.Length + 3 - startActiveItem) / (float)(items.Length + 3);
				startActiveItem = 0;
				startActive = false;
			}
		}

		void UnselectDecoration()
		{
			infoBG_food.SetActive(true);
			infoBG_decoration.SetActive(false);
			foreach (var item in decorationScroll.items)
			{
				item.SetActive(false);
			}
		}

		void UpdatePanel()
		{
		}
		
		public void ActivateByEquipmentId(int id)
		{
		}
		
		public void Active(int itemID)
		{
			// for tutorial
			if (BMTutorialEquipment.isTutorial)
			{
				if (itemID != BMTutorialEquipment.cardID) return;
				BMTutorialEquipment.ActiveCard();
			}
			
			UnselectDecoration();
			
			// The sound plays only when the selection actually changes.
			if (currentItem != itemID) BMSoundManager.PlaySound("screen_open");
			currentItem = itemID;
			// Reset restores the original sibling order and deactivates every card. The chosen
			// card is then moved last so it draws on top.
			Reset();
			items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
			items[itemID].SetActive(true);
			BMEquipmentScreen.updateInfo = true;
			UpdatePanel();
		}
		
		void Reset()
		{
			for (int i = 0; i < items.Length; i++)
			{
				items[i].gameObject.transform.SetSiblingIndex(i);
				items[i].SetActive(false);
			}
		}
		
		public int GetCurrentItem()
		{
			return currentItem;
		}
		
		public static void ActiveItem(int id)
		{
			startActiveItem = id;
			startActive = true;
		}
	}
}
