/*
 * Fills one game entry with its name, genre, size, description, image and store link, and opens
 * that link with an analytics event on request. A sliding description panel toggles with the info
 * button. The genre and description are stored as translation IDs and retranslated on each enable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BMG_Game : MonoBehaviour
{
    public Image gameImg;
    public Transform texts;
    public Transform downloadButton;
    public Transform descriptionArea;
    public Button infoButton;
    public Sprite infoOnSprite;
    public Sprite infoOffSprite;

    string DownloadLink;
    string descriptionID;
    string genreID;
    bool isInfoOpen;
    int descriptionAreaAwayX;
    void Start()
    {
        // Caches the starting local x, truncated to int, as the closed spot that CloseInfo slides
        // back to.
        descriptionAreaAwayX = (int)descriptionArea.localPosition.x;
    }

    void OnEnable()
    {
        // Re-translates on each enable: the download label from the offline dictionary, and genre
        // and description from the online one.
        downloadButton.GetChild(0).GetComponent<Text>().text = BMLanguagePack.GetTranslatedString("TID_MOREGAMES_DOWNLOAD", BMG_MoreGames.moreGamesDictionaryOfflineName);
        texts.GetChild(1).GetComponent<Text>().text = BMLanguagePack.GetTranslatedString(genreID, BMG_MoreGames.moreGamesDictionaryOnlineName);
        descriptionArea.GetChild(0).GetChild(0).GetComponent<Text>().text = BMLanguagePack.GetTranslatedString(descriptionID, BMG_MoreGames.moreGamesDictionaryOnlineName);
    }

    /// <summary>
    /// The children of texts at positions 0, 1 and 2 hold the name, genre and size. gameGenre and
    /// gameDescription are translation IDs, kept so OnEnable can translate them again.
    /// </summary>
    public void SetValues(string gameName, string gameGenre, string gameSize, string gameDescription, Sprite sprite, string downloadLink)
    {
        texts.GetChild(0).GetComponent<Text>().text = gameName;
        genreID = gameGenre;
        descriptionID = gameDescription;
        texts.GetChild(1).GetComponent<Text>().text = BMLanguagePack.GetTranslatedString(genreID, BMG_MoreGames.moreGamesDictionaryOnlineName);
        texts.GetChild(2).GetComponent<Text>().text = gameSize;
        descriptionArea.GetChild(0).GetChild(0).GetComponent<Text>().text = BMLanguagePack.GetTranslatedString(descriptionID, BMG_MoreGames.moreGamesDictionaryOnlineName);
        gameImg.sprite = sprite;
        DownloadLink = downloadLink;
    }

    public void GoDownloadGameFromGooglePlay()
    {
        AnalyticsManager.Instance.OpenPlayStoreCustomEvent(DownloadLink);
        UnityEngine.Application.OpenURL(DownloadLink);
    }

    public void InfoButtonClick()
    {
        BMG_Sounds.Instance.PlaySingle(BMG_Sounds.Instance.infoBox);
        // Killing a running slide first stops a pending close from deactivating the area after a
        // reopen, because DOTween.Kill does not run OnComplete by default.
        if (DOTween.IsTweening(descriptionArea))
            Debug.Log("Tweens destroyed: " + DOTween.Kill(descriptionArea));
        if (isInfoOpen)
            CloseInfo();
        else
            OpenInfo();
    }

    void OpenInfo()
    {
        infoButton.transform.GetChild(0).GetComponent<Image>().sprite = infoOnSprite;
        descriptionArea.gameObject.SetActive(true);
        isInfoOpen = true;
        descriptionArea.DOLocalMoveX(0, .25f);
    }

    void CloseInfo()
    {
        infoButton.transform.GetChild(0).GetComponent<Image>().sprite = infoOffSprite;
        isInfoOpen = false;
        descriptionArea.DOLocalMoveX(descriptionAreaAwayX, .25f).OnComplete(() =>
        {
            descriptionArea.gameObject.SetActive(false);
        });
    }
}
