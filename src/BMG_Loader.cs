/*
 * Shows a looping fill animation while enabled, asks BMG_MoreGames to read data every two seconds,
 * and reveals a disconnect panel after ten seconds. Disabling stops both, hides the panel and
 * plays a sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class BMG_Loader : MonoBehaviour
{
    public BMG_MoreGames moreGames;
    public Image loaderValueImage;
    public GameObject disconnectContainer;
    public Button disconnectBackButton;

    private Coroutine disconnectRoutine;

    private void OnEnable()
    {
        RunDownload();
        // Kept so OnDisable can stop the timer before the panel appears.
        disconnectRoutine = StartCoroutine(TurnOnDisconnectAfterTime(10));
    }

    private void OnDisable()
    {
        CancelInvoke();
        disconnectContainer.SetActive(false);
        if (disconnectRoutine != null)
        {
            StopCoroutine(disconnectRoutine);
            disconnectRoutine = null;
        }
        BMG_Sounds.Instance.PlaySingle(BMG_Sounds.Instance.shopLoaded);
    }

    public void RunDownload()
    {
        Animate();
        // First call after 2 s, then every 2 s until CancelInvoke in OnDisable.
        InvokeRepeating("DownloadAndAnim", 2, 2);
    }

    public void DownloadAndAnim()
    {
        moreGames.ReadData();
        Animate();
    }

    public void Animate()
    {
        loaderValueImage.fillAmount = 0;
        loaderValueImage.DOFillAmount(1, 1);
    }
    
    private IEnumerator TurnOnDisconnectAfterTime(int time)
    {
        yield return new WaitForSeconds(time);
        disconnectContainer.SetActive(true);
    }
}
