/*
 * Starts a download from BMG_MoreGames.QuamelixAdress plus the file name and returns the WWW at
 * once. The caller must wait for completion itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine;

public class BMG_WebManager : MonoBehaviour
{
    public WWW DownloadFile(string fileName)
    {
        string url = BMG_MoreGames.QuamelixAdress + fileName;

        WWW www = new WWW(url);

        StartCoroutine(WaitForRequest(www));

        return www;
    }

    IEnumerator WaitForRequest(WWW www)
    {
        // Resumes once the download ends; only an error is acted on, by logging it.
        yield return www;

        // check for errors
        if (www.error == null)
        {
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

}
