/*
 * Orders RectTransforms left to right by world x, breaking exact x ties by ascending y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BMG_RectTransformComparer : IComparer<RectTransform>
{
    public int Compare(RectTransform a, RectTransform b)
    {
        if (a.position.x < b.position.x)
            return -1;

        // Example: a at (1,5) and b at (1,3) share x, and a.y is not smaller, so the result is 1.
        if (a.position.x == b.position.x)
        {
            if (a.position.y == b.position.y)
                return 0;
            else
                if (a.position.y < b.position.y)
                return -1;
        }

        return 1;
    }

}
