/*
 * Hides the remove-ads button once ads are off, either from the "noads" flag or from a purchase
 * that IApiManager reports. When pressed, it plays "menu1" and starts the non-consumable purchase
 * after the clip ends.
 */
using UnityEngine;
using System.Collections;
using GalleNo.BreakfastManager;

public class DisableAds : MonoBehaviour {
    private IApiManager iapiManager;
    // Use this for initialization
    void Start () {
        iapiManager = FindObjectOfType<IApiManager>();
        if (PlayerPrefs.GetInt("noads") == 1)
        {
            this.gameObject.SetActive(false);
        }
        else if (iapiManager.CheckIfNoAdsBought())
        {
            this.gameObject.SetActive(false);
            // Saving the flag lets later starts skip the purchase check.
            PlayerPrefs.SetInt("noads", 1);
        }
    }

    public void DisabelAds()
    {
        StartCoroutine(WaitTilSound());
    }

    private IEnumerator WaitTilSound()
    {
        BMSoundManager.PlaySound("menu1");
        float seconds = BMSoundManager.GetSound("menu1").clip.length;
        yield return new WaitForSeconds(seconds);
        iapiManager.BuyNonConsumable();
    }
}
