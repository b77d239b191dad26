/*
 * Wires a button that opens the more-games window: Awake shows the loader, and the
 * BMG_CreateGames.OnIconsCreated event hides it. Each click sets the menu-bar flag, asks
 * MoreGamesManager to read its data and shows the window.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.BreakfastManager;

public class BMG_OpenMoreGames : MonoBehaviour
{
    public BMG_MoreGames MoreGamesManager;
    public GameObject MoreGamesWindow;
    public GameObject Loader;

    private Button thisButtton;

    void Awake()
    {
        Loader.SetActive(true);
        thisButtton = GetComponent<Button>();
    }

    private void OnEnable()
    {
        BMG_CreateGames.OnIconsCreated += OnIconCreated;
        // Listeners added here are runtime listeners, which RemoveAllListeners in OnDisable
        // clears, so each enable leaves exactly one OpenMoreGames listener.
        thisButtton.onClick.AddListener(OpenMoreGames);
    }

    private void OnDisable()
    {
        thisButtton.onClick.RemoveAllListeners();
    }

    private void OnIconCreated()
    {
        // The Unity null check also skips a Loader that has been destroyed.
        if (Loader != null)
            Loader.SetActive(false);
    }

    public void OpenMoreGames()
    {
        // Show MoreGamesWindow
        BMMenuBar.isMoreGamesWindowActive = true;
        MoreGamesManager.ReadData();
        MoreGamesWindow.SetActive(true);
    }

    public void ManualReadData()
    {
        MoreGamesWindow.SetActive(true);
        // OnComplete only logs the boolean result.
        BMG_Events.ReadStoreData(OnComplete, true);
    }

    void OnComplete(bool result)
    {
        Debug.Log("Data read complete: " + result);
    }
}
