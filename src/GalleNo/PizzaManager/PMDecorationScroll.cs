/*
 * Lays out a vertical list of upgrade items and tracks which one is selected. On Start it selects
 * the requested item and stacks the items by height. Active reorders the items so the selected one
 * draws last, marks it active and flags the decoration screen to refresh. ActiveItem lets another
 * scene request both the starting item and a scroll to it, and Update applies that request once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.PizzaManager
{
	public class PMDecorationScroll : MonoBehaviour
	{
		/// <summary>
		/// These static values carry a selection request across scene loads. Start uses
		/// startActiveItem to pick the item, and Update scrolls to it only when startActive is set.
		/// </summary>
		public static int startActiveItem;
		public static bool startActive = false;
		
		public ScrollRect scrollRect;
		
		public PMUpgradeItem[] items;
		int currentItem;

		void Start ()
		{
			if (startActiveItem < 0 || startActiveItem >= items.Length)
				startActiveItem = 0;
			
			Active(startActiveItem);
			UpdatePanel();
		}

		void Update ()
		{
			if (startActive)
			{
				RectTransform rect = scrollRect.gameObject.GetComponent<RectTransform>();
				// The scroll range assumes 110 units per item, minus the viewport height. For
				// example, 10 items with a viewport height of 550 give 550, and item 2 gives 1 -
				// 220/550 = 0.6. Negative results are clamped to 0, which is the bottom.
				float size = items.Length * 110.0f - rect.rect.height;
				
				float pos = 1.0f - 110.0f * startActiveItem / size;
				pos = (pos < 0) ? 0 : pos;
				scrollRect.verticalNormalizedPosition = pos;				
				
				startActiveItem = 0;
				startActive = false;
			}	
		}
		
		void UpdatePanel()
		{
			// Items are stacked downward, each overlapping the next by one unit. For heights 110,
			// 115 and 110, the centres are at -54.5, -166 and -277.5, and the content height
			// becomes 332.
			float currentHeight = 0.0f;
			for (int i=0;i<items.Length;++i)
			{				
				float height = items[i].GetHeight() - 1.0f;
				items[i].SetPosition(-height/2 - currentHeight);
				currentHeight += height;
			}
			
			RectTransform rect = gameObject.GetComponent<RectTransform>();
			Vector2 size = rect.sizeDelta;
			size.y = currentHeight;
			rect.sizeDelta = size;
		}
		
		public void Active(int itemID)
		{
			if (currentItem != itemID)
				PMSoundManager.PlaySound("screen_open");
			
			currentItem = itemID;
			
			Reset();

			// Moving the selected item to the last sibling index draws it above its overlapping
			// neighbours. Reset first puts every item back at its own index.
			items[itemID].gameObject.transform.SetSiblingIndex(items.Length);			
			items[itemID].SetActive(true);
			
			PMDecorationScreen.updateInfo = true;
			UpdatePanel();
		}
		
		void Reset()
		{
			for (int i=0;i<items.Length;++i)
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
