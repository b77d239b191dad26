/*
 * Forwards clicks on this object's Button to the static OnClick action, which does nothing until
 * replaced.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

public class BMG_NextButton : MonoBehaviour
{
    public static Action OnClick = () => { };

    private void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClick();
        });
    }
    
}
