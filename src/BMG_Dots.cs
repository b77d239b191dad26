/*
 * Creates one dot per carousel header under dotsParent. The dot matching the carousel's current
 * slot shows activeSprite. It re-checks the highlight on every BMG_Carousel.OnItemChanged while
 * enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BMG_Dots : MonoBehaviour
{
    [SerializeField] GameObject dotPrefab;
    [SerializeField] RectTransform dotsParent;
    [SerializeField] BMG_Carousel carousel;
    [SerializeField] Sprite activeSprite;
    [SerializeField] Sprite defaultSprite;

    int dotsAmount;
    int activeDotIndex;
    List<GameObject> dots;

    void OnEnable()
    {
        BMG_Carousel.OnItemChanged += CheckForActiveDot;
    }

    void OnDisable()
    {
        BMG_Carousel.OnItemChanged -= CheckForActiveDot;
    }

    public void Create()
    {
        dotsAmount = carousel.headers.Count;
        CreateDots();
        CheckForActiveDot();
    }

    void CreateDots()
    {
        dots = new List<GameObject>();
        for (int i = 0; i < dotsAmount; i++)
        {
            var item = Instantiate(dotPrefab, dotsParent);
            dots.Add(item);
        }
    }

    /// <summary>
    /// The dot whose position equals the index in carousel slot 1 gets activeSprite, and every
    /// other dot gets defaultSprite.
    /// </summary>
    void CheckForActiveDot()
    {
        activeDotIndex = carousel.items[1].GetComponent<BMG_ItemCtrl>().index;
        for (int i = 0; i < dots.Count; i++)
        {
            if (i == activeDotIndex)
            {
                ChangeSprite(dots[i], activeSprite);
            }
            else
            {
                ChangeSprite(dots[i], defaultSprite);
            }
        }
    }

    void ChangeSprite(GameObject dot, Sprite sprite)
    {
        dot.GetComponent<Image>().sprite = sprite;
    }
}
