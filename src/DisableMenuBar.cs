/*
 * Hides the scene's BMMenuBar object while this object is enabled and shows it again on disable.
 */
using UnityEngine;
using GalleNo.BreakfastManager;

public class DisableMenuBar : MonoBehaviour
{
    BMMenuBar menuBar;

    private void OnEnable()
    {
        // Disable MenuBar
        menuBar = FindObjectOfType<BMMenuBar>();
        menuBar.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Enable MenuBar
        menuBar.gameObject.SetActive(true);
    }
}
