/*
 * InitSettings starts a coroutine that yields for one frame. GetSortedList returns the SortedList
 * field as it is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BMG_Settings : MonoBehaviour
{
    List<string> SortedList;

    public void InitSettings(UnityAction _callback)
    {
        // Read Settings file
        StartCoroutine(ReadSettings(_callback));
    }

    IEnumerator ReadSettings(UnityAction OnComplete)
    {
        yield return null;
    }

    public List<string> GetSortedList()
    {
        return SortedList;
    }
}
