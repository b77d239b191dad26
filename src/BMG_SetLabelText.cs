/*
 * Sets its Text to a translated string whenever enabled. An inspector enum picks the dictionary,
 * online or offline, once in Awake before the first OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BMG_SetLabelText : MonoBehaviour
{
    [SerializeField] string stringID;
    [SerializeField] DictionaryID dictionaryVersion;
    Text label;
    string dictionaryID;

    void Awake()
    {
        ChooseDictionaryVersion();
        label = GetComponent<Text>();
    }

    void OnEnable()
    {
        label.text = BMLanguagePack.GetTranslatedString(stringID, dictionaryID);
    }

    /// <summary>
    /// Any other enum value leaves dictionaryID null.
    /// </summary>
    void ChooseDictionaryVersion()
    {
        switch (dictionaryVersion)
        {
            case DictionaryID.online:
                dictionaryID = BMG_MoreGames.moreGamesDictionaryOnlineName;
                break;
            case DictionaryID.offline:
                dictionaryID = BMG_MoreGames.moreGamesDictionaryOfflineName;
                break;
            default:
                break;
        }
    }
}
