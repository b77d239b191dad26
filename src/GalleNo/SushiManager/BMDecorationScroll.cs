/*
 * Tracks which decoration item in a list is selected and highlights it, while deselecting every
 * item in the linked equipment scroll. Other code can request a starting item through the static
 * ActiveItem, after which Update highlights that item and scrolls the list to it once. Active
 * changes the selection and raises BMDecorationScreen.updateInfo so the screen rebuilds.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
public class BMDecorationScroll : MonoBehaviour
{
	public GameObject infoBG_food;
	
	public GameObject infoBG_decoration;
	
	public static int startActiveItem;
	public static bool startActive = false;
	
	public UnityEngine.UI.ScrollRect scrollRect;
	
	public BMUpgradeItem[] items;
	
	private int currentItem;
	
	public UnityEngine.UI.Scrollbar scrollBar;
	
	public BMEquipmentScroll equipmentScroll;

	private void Start ()
	{
		// An out-of-range starting item falls back to the first one.
		if (startActiveItem < 0 || startActiveItem >= items.Length)
		{
			startActiveItem = 0;
		}
		
		Active(startActiveItem);
		
		UpdatePanel();
	}
	
	void Update ()
	{
		if (startActive)
		{
			items[startActiveItem].SetActive(true);
			
			scrollBar.value = (items.Length - startActiveItem - 1) / (float)(items.Length + 3);
			
			UnselectEquipment();
			{
				RectTransform rect = scrollRect.gameObject.GetComponent<RectTransform>();
				
				// Rows are taken as 110 units tall, and the target sits three rows past the item,
				// clamped at zero. With 10 items in a 550-high view there are 550 units to scroll:
				// item 0 gives 1 - 330/550 = 0.4, and item 2 gives 0.
				float itemsSize = items.Length * 110.0f - rect.rect.height;
				
				float v = 1.0f - 110.0f * (startActiveItem + 3) / itemsSize;
				v = (v < 0) ? 0 : v;
				scrollRect.verticalNormalizedPosition = v;
			}
			startActiveItem = 0;
			startActive = false;
		}
	}
	
	private void UnselectEquipment()
	{
		infoBG_food.SetActive(false);
		infoBG_decoration.SetActive(true);
		foreach (BMEquipmentItem item in equipmentScroll.items)
		{
			item.SetActive(false);
		}
	}
	
	private void UpdatePanel()
	{
	}
	
	public void Active(int itemID)
	{
		UnselectEquipment();
		
		if (currentItem != itemID)
		{
			BMSoundManager.PlaySound("screen_open");
		}
		
		currentItem = itemID;
		
		Reset();
		
		// Moving the item to the last sibling draws it above the others. Reset restores the
		// original order first.
		items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
		items[itemID].SetActive(true);
		
		BMDecorationScreen.updateInfo = true;
		
		UpdatePanel();
	}
	
	private void Reset()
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
