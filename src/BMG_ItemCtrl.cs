/*
 * Holds one carousel slot's header, index and link, and opens the link via Application.OpenURL
 * when its Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BMG_ItemCtrl : MonoBehaviour
{
    public Sprite header;
    public int index;
    public string downloadLink;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { GoDownloadGameFromGooglePlay(); });
    }

    public void GoDownloadGameFromGooglePlay()
    {
        Application.OpenURL(downloadLink);
    }
}
