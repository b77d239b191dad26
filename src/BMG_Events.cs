/*
 * Static event hub for reading store data, loading icons and reporting results. Each raiser checks
 * for subscribers, so raising with no subscriber does nothing. Handlers live elsewhere and receive
 * the arguments unchanged.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class BMG_Events : MonoBehaviour
{
    public static event UnityAction onManualLoadIcons;
    public static event UnityAction<UnityAction<bool>, bool> onReadStoreData;
    public static event UnityAction<Dictionary<string, Sprite>, Dictionary<string, string>> onLoadIconComplete;
    public static event UnityAction<bool, string, List<string>> onSettingsReadComplete;

    /// <summary>
    /// The result callback and AutoLoadIcons flag are passed through as given to the subscribed
    /// handler.
    /// </summary>
    public static void ReadStoreData(UnityAction<bool> result, bool AutoLoadIcons = true)
    {
        if (onReadStoreData != null)
            onReadStoreData(result, AutoLoadIcons);
    }

    public static void LoadIcons()
    {
        if (onManualLoadIcons != null)
            onManualLoadIcons();
    }

    public static void OnLoadIconsComplete(Dictionary<string, Sprite> icons, Dictionary<string, string> links)
    {
        if (onLoadIconComplete != null)
            onLoadIconComplete(icons, links);
    }

    public static void OnAddSettingsReadComlete(bool Badge, string iconID, List<string> BubbleList)
    {
        if (onSettingsReadComplete != null)
            onSettingsReadComplete(Badge, iconID, BubbleList);
    }
}
