/*
 * Runs a sliding header carousel in which each slot in items carries a BMG_ItemCtrl holding a
 * header sprite, an index into headers and gameLinks, and a link. After AddHeaderItem fills the
 * lists, CheckIfCarouselShouldBeActive lays the headers onto the slots. Each step snapshots the
 * slots and tweens every slot one place with DOTween. The slot that wraps around gets the next or
 * previous header, and at each tween's end items is re-sorted and OnItemChanged is raised.
 * Auto-scroll repeats ChooseNextItem, and clicks from BMG_NextButton and BMG_PrevButton restart
 * that timer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BMG_Carousel : MonoBehaviour
{
    public List<Sprite> headers;
    public List<string> gameLinks;
    public List<RectTransform> items;
    [SerializeField] Button[] btns;
    [SerializeField] GameObject hoverArea;
    List<RectTransform> positions;
    int lastPos;
    bool invoked = false;
    public float autoScrollSecTime = 5;

    /// <summary>
    /// It is static and preset to an empty delegate, so it can be invoked with no subscribers. It
    /// fires once per tween completion, which means once per slot on every step.
    /// </summary>
    public static Action OnItemChanged = () => { };
    void Start()
    {
    }

    void OnEnable()
    {
        BMG_NextButton.OnClick += ChooseNextItemOnClick;
        BMG_PrevButton.OnClick += ChoosePrevItemOnClick;
        if (headers.Count > 1)
        {
            InvokeAutoScroll();
        }
    }

    void OnDisable()
    {
        BMG_NextButton.OnClick -= ChooseNextItemOnClick;
        BMG_PrevButton.OnClick -= ChoosePrevItemOnClick;
    }

    void ChooseNextItem()
    {
        SetPositions();
        MoveItemsLeft();
    }

    void ChooseNextItemOnClick()
    {
        BMG_Sounds.Instance.PlaySingle(BMG_Sounds.Instance.headerButton);
        // Cancelling and then re-invoking restarts the countdown, so a manual step is not soon
        // followed by an automatic one.
        CancelAutoScroll();
        ChooseNextItem();
        InvokeAutoScroll();
    }

    void ChoosePrevItemOnClick()
    {
        BMG_Sounds.Instance.PlaySingle(BMG_Sounds.Instance.headerButton);
        CancelAutoScroll();
        SetPositions();
        MoveItemsRight();
        InvokeAutoScroll();
    }

    void CancelAutoScroll()
    {
        CancelInvoke();
        invoked = false;
    }

    /// <summary>
    /// The invoked flag stops repeated enables or clicks from stacking a second repeating schedule.
    /// The first step waits a full autoScrollSecTime.
    /// </summary>
    void InvokeAutoScroll()
    {
        if (!invoked)
        {
            InvokeRepeating("ChooseNextItem", autoScrollSecTime, autoScrollSecTime);
            invoked = true;
        }
    }
    public void CheckIfCarouselShouldBeActive()
    {
        // Hides slot 0 and the last slot before the headers are laid out. Slot 1 is read as the
        // current slot, both here and in BMG_Dots.
        lastPos = items.Count - 1;

        DeactivateLastFirstPos();

        if (headers.Count <= 1)
        {
            ActivateBtn(false);
            // A single header goes straight into slot 1 with its link. With no headers, slot 1
            // keeps the header it already had.
            if (headers.Count > 0)
            {
                SetHeaderSprite(1, headers[0]);
                SetLinkStart();
            }
            SetSprites(items[1]);

            ActivateHoverArea(false);
        }
        else
        {
            ActivateBtn(true);

            SetHeaderDataToItemCtrl();
            SetPositions();
            SetHeadersSprites();

            ActivateHoverArea(true);
        }
    }

    void ActivateHoverArea(bool enable)
    {
        hoverArea.SetActive(enable);
    }

    void ActivateBtn(bool activate)
    {
        foreach (Button b in btns)
        {
            b.gameObject.SetActive(activate);
        }
    }

    /// <summary>
    /// Slots 1 onward get headers 0, 1, 2 and so on, wrapping modulo headers.Count, and slot 0 gets
    /// the last header. For example, 4 slots and 3 headers give slot 1→0, 2→1, 3→2 and 0→2.
    /// gameLinks is indexed in step with headers, so it must be at least as long.
    /// </summary>
    void SetHeaderDataToItemCtrl()
    {
        if (headers.Count > 0)
        {
            int index = 0;
            for (int i = 1; i < items.Count; i++)
            {
                SetHeaderSprite(i, headers[index]);
                items[i].GetComponent<BMG_ItemCtrl>().index = index;
                items[i].GetComponent<BMG_ItemCtrl>().downloadLink = gameLinks[index];
                index = (index + 1) % headers.Count;
            }
            SetHeaderSprite(0, headers[headers.Count - 1]);
            items[0].GetComponent<BMG_ItemCtrl>().index = headers.Count - 1;
            items[0].GetComponent<BMG_ItemCtrl>().downloadLink = gameLinks[headers.Count - 1];
        }

    }

    void SetHeaderSprite(int index, Sprite sprite)
    {
        items[index].GetComponent<BMG_ItemCtrl>().header = sprite;
    }

    void SetLinkStart()
    {
        items[1].GetComponent<BMG_ItemCtrl>().downloadLink = gameLinks[0];
    }
    void SetHeadersSprites()
    {
        foreach (RectTransform r in items)
        {
            SetSprites(r);
        }
    }

    void DeactivateLastFirstPos()
    {
        items[0].gameObject.SetActive(false);
        items[lastPos].gameObject.SetActive(false);
    }

    /// <summary>
    /// Snapshots the slot order before a move. Each tween reads its target's x when it is created,
    /// so every slot takes a neighbour's pre-step place.
    /// </summary>
    void SetPositions()
    {
        positions = new List<RectTransform>();
        for (int i = 0; i < items.Count; i++)
        {
            positions.Add(items[i].GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Slot 0 jumps, hidden, to the last slot's x and takes the header after the last slot's. Every
    /// other slot is shown and slides to the previous slot's x.
    /// </summary>
    void MoveItemsLeft()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (i == 0)
            {
                MoveItem(items[i], false, positions[lastPos], 0.5f);
                ChooseNextHeader(items[i]);
                SetSprites(items[i]);
            }
            else
            {
                MoveItem(items[i], true, positions[i - 1], 0.5f);
            }
        }
    }

    /// <summary>
    /// Takes the index after the one held by the last slot, wrapping to 0. With 3 headers, 2 gives
    /// 0 and 1 gives 2.
    /// </summary>
    void ChooseNextHeader(RectTransform item)
    {
        int index = items[lastPos].GetComponent<BMG_ItemCtrl>().index;
        int lastHeaderItem = headers.Count - 1;
        if (index < lastHeaderItem)
        {
            item.GetComponent<BMG_ItemCtrl>().header = headers[++index];
            item.GetComponent<BMG_ItemCtrl>().downloadLink = gameLinks[index];
            item.GetComponent<BMG_ItemCtrl>().index = index++;
        }
        else
        {
            item.GetComponent<BMG_ItemCtrl>().header = headers[0];
            item.GetComponent<BMG_ItemCtrl>().downloadLink = gameLinks[0];
            item.GetComponent<BMG_ItemCtrl>().index = 0;
        }
    }

    void SetSprites(RectTransform item)
    {
        item.GetComponent<Image>().sprite = item.GetComponent<BMG_ItemCtrl>().header;
    }

    /// <summary>
    /// Mirror of MoveItemsLeft: the last slot goes, hidden, to slot 0's x, and the others slide one
    /// place right.
    /// </summary>
    void MoveItemsRight()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (i == lastPos)
            {
                MoveItem(items[i], false, positions[0], 0.5f);
                ChoosePrevHeader(items[i]);
                SetSprites(items[i]);
            }
            else
            {
                MoveItem(items[i], true, positions[i + 1], 0.5f);
            }
        }
    }

    /// <summary>
    /// Takes the index before slot 0's, wrapping to the last header. With 3 headers, 0 gives 2 and
    /// 2 gives 1.
    /// </summary>
    void ChoosePrevHeader(RectTransform item)
    {
        int first = items[0].GetComponent<BMG_ItemCtrl>().index;
        int lastHeaderItem = headers.Count - 1;
        if (first > 0)
        {
            item.GetComponent<BMG_ItemCtrl>().header = headers[--first];
            item.GetComponent<BMG_ItemCtrl>().downloadLink = gameLinks[first];
            item.GetComponent<BMG_ItemCtrl>().index = first--;
        }
        else
        {
            item.GetComponent<BMG_ItemCtrl>().header = headers[lastHeaderItem];
            item.GetComponent<BMG_ItemCtrl>().downloadLink = gameLinks[lastHeaderItem];
            item.GetComponent<BMG_ItemCtrl>().index = lastHeaderItem;
        }
    }

    /// <summary>
    /// While the tween runs, the buttons are not interactable, so a click cannot start a second
    /// move mid-step. Each completion restores them and re-sorts items with
    /// BMG_RectTransformComparer, because the index-based slot lookups depend on that order.
    /// </summary>
    void MoveItem(RectTransform item, bool activeItemOnStart, RectTransform pos, float duration)
    {
        item.DOMoveX(pos.position.x, duration).OnStart(() =>
        {
            ActivateBtns(btns, false);
            ActivateObj(item.gameObject, activeItemOnStart);
        }).OnComplete(() =>
        {
            ActivateBtns(btns, true);
            SortItems();
            OnItemChanged();
        });
    }

    void ActivateBtns(Button[] btn, bool activate)
    {
        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].interactable = activate;
        }
    }

    void ActivateObj(GameObject item, bool active)
    {
        item.SetActive(active);
    }

    void SortItems()
    {
        items.Sort(new BMG_RectTransformComparer());
    }

    /// <summary>
    /// Appends the header and link as a pair so the two lists stay index-aligned.
    /// </summary>
    public void AddHeaderItem(Sprite gameHeader, string gameLink)
    {
        headers.Add(gameHeader);
        gameLinks.Add(gameLink);
    }
}
