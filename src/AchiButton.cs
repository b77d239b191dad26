/*
 * Plays the "menu1" sound, waits for the length of its clip, then opens the platform achievements
 * screen through Social.
 */
using UnityEngine;
using System.Collections;

using GalleNo.BreakfastManager;

public class AchiButton : MonoBehaviour {
    public void ShowAchi() {
        StartCoroutine(WaitTilSound());
    }

    private IEnumerator WaitTilSound() {
        BMSoundManager.PlaySound("menu1");
        float seconds = BMSoundManager.GetSound("menu1").clip.length;
        yield return new WaitForSeconds(seconds);
        Social.ShowAchievementsUI();
    }
}
