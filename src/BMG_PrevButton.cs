/*
 * Forwards clicks on this object's Button to the static OnClick action, shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BMG_PrevButton : MonoBehaviour
{
    public static Action OnClick = () => { };

    void Start()
    {
        Button button = GetComponent<Button>();
        // OnClick is read at click time, so handlers attached after Start still run.
        button.onClick.AddListener(() => { OnClick(); });
    }
}
