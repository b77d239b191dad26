/*
 * Sets up Google Play Games as the Social platform in Awake and signs in the local user at Start,
 * logging the result. It also reports achievements by id at full progress. The singleton survives
 * scene loads.
 */
using GooglePlayGames;
using UnityEngine;
using GooglePlayGames.BasicApi;

public class GPGManager : Singleton<GPGManager>
{
    static System.Action<bool> pw;

    protected override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(this);
        // Kreiranje platforme
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        // The instance must be initialized with the config before Activate makes it the Social
        // platform.
        PlayGamesPlatform.InitializeInstance(config);
        // Aktiviranje platforme
        PlayGamesPlatform.Activate();
    }

    private void Start()
    {
        Social.localUser.Authenticate((bool success) => {
            Debug.Log("Login: " + success);
        });
    }

    public void ShowAchiMenu()
    {
        Social.ShowAchievementsUI();
    }
    public static void CallAchivement(string id)
    {
        // A progress value of 100.0 unlocks the achievement outright; the callback prints
        // regardless of success.
        Social.ReportProgress(id, 100.0, (bool success) => {
            print(id + " reported");
        });
    }
}
