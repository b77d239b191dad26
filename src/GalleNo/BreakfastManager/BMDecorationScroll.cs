/*
 * Stacks items vertically and tracks the active one, moving it to the last sibling index so it
 * draws above the others. Activating an item also tells BMDecorationScreen to refresh. ActiveItem
 * sets static state so that the next Update scrolls to the requested item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
	public class BMDecorationScroll : MonoBehaviour 
	{
		public static int startActiveItem = 0;
		public ScrollRect scrollRect;
		public BMUpgradeItem[] items;
		private int currentItem;
		public static bool startActive = false;

		void Start () 
		{
			if(startActiveItem < 0 || startActiveItem >= items.Length)
			{
				startActiveItem = 0;
			}
			Active(startActiveItem);
			UpdatePanel();
		}

		void Update ()
		{
			if(startActive == true)
			{
				RectTransform rt = scrollRect.gameObject.GetComponent<RectTransform>();
				// Items are counted as 110 units tall. With 10 items in a 550-unit view, height is
				// 550, and item 2 gives 1 - 220/550 = 0.6. Negative results are clamped to 0.
				float height = items.Length*110f - rt.rect.height;
				float progress = 1f - (110f*startActiveItem) / height;
				progress = (progress < 0f ? 0f : progress);
				scrollRect.verticalNormalizedPosition = progress;
				startActiveItem = 0;
				startActive = false;
			}
		}

		private void UpdatePanel()
		{
			float allPosY = 0f;
			for (int i=0;i<items.Length;i++)
			{
				// Each height is reduced by 1 so that neighbours overlap by one unit. The running
				// total becomes the content height.
				float height = items[i].GetHeight()-1f;
				items[i].SetPosition(-height/2f - allPosY);
				allPosY += height;
			}

			RectTransform rt = gameObject.GetComponent<RectTransform>();
			Vector2 size = rt.sizeDelta;
			size.y = allPosY;
			rt.sizeDelta = size;
		}

		public void Active(int itemID)
		{
			// The sound plays only on a change; currentItem starts at 0, so activating item 0 is
			// silent.
			if(currentItem != itemID)
			{
				BMSoundManager.PlaySound("screen_open");
			}
			currentItem = itemID;
			Reset();
			items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
			items[itemID].SetActive(true);
			BMDecorationScreen.updateInfo = true;
			UpdatePanel();
		}		

		private void Reset()
		{
			for (int i=0;i<items.Length;i++)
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
