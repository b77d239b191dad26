/*
 * Drives the More Games feature. On Awake it restores cached game metadata and language text, then
 * invokes the page reader, by default ReadData, either directly or after BMG_Settings finishes.
 * ReadData loads the bundled language pack once and starts a coroutine that downloads the games
 * JSON and the language file through BMG_WebManager. The coroutine rebuilds BMG_GamesData without
 * this app's own entry and writes every collection back to the cache. It then starts sprite
 * loading through BMG_LoadSprites unless sprites have already loaded or auto loading is off.
 * InitGames turns the loaded data into list items and carousel headers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJSON;
using System.IO;
using UnityEngine.Events;

public class BMG_MoreGames : MonoBehaviour
{
    //Config
    public bool ReadOnStart = true;
    [Range(100, 512)]
    public int IconSize = 160;
    public bool AutoLoadIcons = true;
    /// <summary>
    /// When true, cached icons and headers are put into the data before Load downloads the rest.
    /// </summary>
    public bool AlwaysUseCachedIcons;
    
    protected const string CACHE_KEY_NAME = "MG_MoreGamesNames";
    protected const string CACHE_KEY_PATH = "MG_MoreGamesIds";
    protected const string CACHE_KEY_LINK = "MG_MoreGamesLink";
    protected const string CACHE_KEY_DESC = "MG_MoreGamesDesc";
    protected const string CACHE_KEY_ISICONS = "MG_MoreGamesIsIcons";
    protected const string CACHE_KEY_ISHEADERS = "MG_MoreGamesIsHeaders";
    protected const string CACHE_KEY_SIZE = "MG_MoreGamesSize";
    protected const string CACHE_KEY_GENRE = "MG_MoreGamesGenre";

    /// <summary>
    /// Static, so after one successful download later reads skip the network and only report
    /// success.
    /// </summary>
    public static bool didDataDownloaded;
    /// <summary>
    /// Set by BMG_LoadSprites.Load once all icons exist, and reset in Start.
    /// </summary>
    public static bool didDataLoads;
    private bool isBasicLangInit;
    private BMG_LocalCache localCache;
    private BMG_Settings settings;
    private BMG_WebManager webManager;
    private BMG_LoadSprites spirtesLoader;
    private BMG_GamesData gamesData;
    //Variables
    public BMG_Carousel carousel;

    private UnityAction PageReader;
    protected UnityAction<bool> OnReadComplete;
    /// <summary>
    /// Prevents overlapping downloads when ReadData is called repeatedly, for example by BMG_Loader
    /// every two seconds.
    /// </summary>
    protected bool inProcess;

    private List<string> gamesInitedList = new List<string>();

    //Prefabs
    public GameObject gamePrefabLandscape;
    public GameObject gamePrefabPortrait;
    public Transform gamesContainer;

    //Global Variables
    public static string QuamelixAdress = "http://www.moregames.example/MoreGames/";

    /// <summary>
    /// Overwritten in Init from the screen state; used in download URLs and cache paths.
    /// </summary>
    public static string orientation = "portrait/"; // "landscape/" or "portrait/"
    public static string resolution = "high/"; // "high/", "mid/" or "low/"
    public static string moreGamesDictionaryOfflineName = "moreGamesOffineLangs";
    public static string moreGamesDictionaryOnlineName = "moreGamesOnlineLangs";

    private void Start()
    {
        didDataLoads = false;
    }

    private void OnEnable()
    {
        BMG_Events.onReadStoreData += ManualReadPage;
        BMG_Events.onManualLoadIcons += LoadIcons;
    }

    private void OnDisable()
    {
        BMG_Events.onReadStoreData -= ManualReadPage;
        BMG_Events.onManualLoadIcons -= LoadIcons;
    }

    private void ManualReadPage(UnityAction<bool> _callback, bool _auto)
    {
        // Replaces any earlier callback; it later receives true or false when the read finishes.
        OnReadComplete = _callback;
        AutoLoadIcons = _auto;
        PageReader.Invoke();
    }

    private void Awake()
    {
        // Runs in Awake so cached data and PageReader are ready before OnEnable subscribes to the
        // events.
        Init(ReadData);
    }

    public void ReadData()
    {
        // The bundled offline language pack is loaded only on the first read.
        if (!isBasicLangInit)
        {
            LoadStartLang();
            isBasicLangInit = true;
        }
        StartCoroutine(CheckQuamelixServer());
    }

    protected void Init(UnityAction _PageReader)
    {
        SetOrientationAndResolutionFolderNames();
        // Adds a new BMG_GamesData each time Init runs; BMG_LoadSprites finds it through this
        // transform.
        gamesData = gameObject.AddComponent<BMG_GamesData>();
        localCache = new BMG_LocalCache();
        gamesData.AddGameNamesFromCache(localCache.ReadListFromCache(CACHE_KEY_NAME));
        gamesData.AddGamesFromCache(localCache.ReadFromCache(CACHE_KEY_PATH));
        gamesData.AddStoreLinkFromCache(localCache.ReadFromCache(CACHE_KEY_LINK));
        gamesData.AddDescriptionFromCache(localCache.ReadFromCache(CACHE_KEY_DESC));
        gamesData.AddIsIconsFromCache(localCache.ReadBoolFromCache(CACHE_KEY_ISICONS));
        gamesData.AddIsHeadersFromCache(localCache.ReadBoolFromCache(CACHE_KEY_ISHEADERS));
        gamesData.AddGenreFromCache(localCache.ReadFromCache(CACHE_KEY_GENRE));
        gamesData.AddSizeFromCache(localCache.ReadFromCache(CACHE_KEY_SIZE));

        // Applies the cached online language file before any download, so text is available
        // offline; a missing file is skipped.
        LanguageLoader(localCache.GetMoreGamesLang());

        settings = transform.GetComponent<BMG_Settings>();
        PageReader = _PageReader;

        // With BMG_Settings present, reading waits for OnSettingsReadComplete; otherwise the page
        // is read now only if ReadOnStart is set.
        if (settings != null)
        {
            settings.InitSettings(OnSettingsReadComplete);
        }
        else if (ReadOnStart)
        {
            ReadPage();
        }
    }

    private IEnumerator CheckQuamelixServer()
    {
        if (!inProcess && !didDataDownloaded)
        {
            inProcess = true;
            webManager = transform.GetComponent<BMG_WebManager>();

            WWW wwwGames = webManager.DownloadFile("moreGamesData.json");
            WWW wwwLang = webManager.DownloadFile("moreGamesLang.txt");

            // Both requests are already running; the coroutine waits for each in turn.
            yield return wwwGames;
            yield return wwwLang;

            // Either download failing counts as failure; gamesData keeps its cached entries, and
            // they are saved back unchanged below.
            if (wwwGames.error != null || wwwLang.error != null)
            {
                Debug.LogWarning("Can not connect to " + QuamelixAdress);
                if (OnReadComplete != null)
                {
                    OnReadComplete.Invoke(false);
                }
            }
            else
            {
                string N = wwwGames.text;
                JSONNode data = JSON.Parse(N);

                // Old entries are cleared only after both downloads succeed.
                gamesData.ClearData();

                LanguageLoader(wwwLang.bytes);
                localCache.SaveMoreGamesLang(wwwLang);

                // Expects JSON shaped like {"games":{"game":[{"name":..,"folderName":..},..]}};
                // folderName becomes the path segment in the sprite URLs.
                for (int i = 0; i < data["games"]["game"].Count; i++)
                {
                    string str_name = (string) data["games"]["game"][i]["name"];
                    string str_folderName = (string) data["games"]["game"][i]["folderName"];
                    string str_downloadLink = (string) data["games"]["game"][i]["downloadLink"];
                    string str_description = (string) data["games"]["game"][i]["description"];
                    bool b_isInIcons = (bool) data["games"]["game"][i]["isInIcons"];
                    bool b_isInHeaders = (bool) data["games"]["game"][i]["isInHeaders"];
                    string str_genre = (string) data["games"]["game"][i]["genre"];
                    string str_size = (string) data["games"]["game"][i]["size"];

                    // An entry whose name equals the running app's product name is left out.
                    if (str_name != Application.productName)
                    {
                        gamesData.AddGame(str_name, str_folderName, str_downloadLink, str_description, b_isInIcons, b_isInHeaders, str_genre, str_size);
                    }
                }

                didDataDownloaded = true;

                if (OnReadComplete != null)
                {
                    OnReadComplete.Invoke(true);
                }
            }
            // Runs after success and after failure, so the cache always mirrors the current
            // gamesData.
            localCache.SaveListToCache(gamesData.GetNames(), CACHE_KEY_NAME);
            localCache.SaveToCache(gamesData.GetIconsPath(), CACHE_KEY_PATH);
            localCache.SaveToCache(gamesData.GetGameStoreLink(), CACHE_KEY_LINK);
            localCache.SaveToCache(gamesData.GetDescription(), CACHE_KEY_DESC);
            localCache.SaveBoolToCache(gamesData.GetIsIcons(), CACHE_KEY_ISICONS);
            localCache.SaveBoolToCache(gamesData.GetIsHeaders(), CACHE_KEY_ISHEADERS);
            localCache.SaveToCache(gamesData.GetGameGenre(), CACHE_KEY_GENRE);
            localCache.SaveToCache(gamesData.GetSize(), CACHE_KEY_SIZE);
            inProcess = false;
        }
        else if (didDataDownloaded && OnReadComplete != null)
        {
            OnReadComplete.Invoke(true);
        }

        // Also runs when the download branch was skipped, so each ReadData starts icon loading
        // again until didDataLoads is set.
        if (!didDataLoads && AutoLoadIcons)
        {
            LoadIcons();
        }
    }

    private void OnSettingsReadComplete()
    {
        SortGames(settings.GetSortedList());

        if (ReadOnStart) // if necessary immediately display the read data
        {
            ReadPage();
        }
    }

    private void ReadPage()
    {
        // Automatic reads clear the callback so an earlier manual caller is not notified again.
        OnReadComplete = null;
        PageReader.Invoke();
    }

    public void SortGames(List<string> sortedList)
    {
    }

    protected void LoadIcons()
    {
        // Reuses a BMG_LoadSprites on this object or adds one; the cache reads below run before
        // Load, so Load downloads only what is missing.
        if (spirtesLoader == null)
        {
            spirtesLoader = transform.GetComponent<BMG_LoadSprites>();

            if (spirtesLoader == null)
            {
                spirtesLoader = gameObject.AddComponent<BMG_LoadSprites>();
            }
        }

        spirtesLoader.LoadIcons(AlwaysUseCachedIcons, IconSize);
        spirtesLoader.LoadHeaders(AlwaysUseCachedIcons, IconSize);
        StartCoroutine(spirtesLoader.Load());
    }

    public void InitGames()
    {
        // Loops as many times as there are icon sprites and takes the i-th name, so the names list
        // must hold at least that many entries.
        for (int i = 0; i < gamesData.GetIconSprites().Count; i++)
        {
            string key = gamesData.GetNames()[i];
            gamesInitedList.Add(key);
            bool isHeader = gamesData.GetIsHeaders()[key];
            bool isIcon = gamesData.GetIsIcons()[key];
            string downloadLink = gamesData.GetGameStoreLink()[key];

            // Depending on its two flags, a game produces a list item, a carousel header, both, or
            // neither.
            if (isIcon)
            {
                Sprite Sprite = gamesData.GetIconSprite(key);
                CreateGame(key, Sprite, downloadLink);
            }

            if (isHeader)
            {
                Sprite header = gamesData.GetHeaderSprite(key);
                CreatePromoGame(header, downloadLink);
            }
        }
    }

    public void CreateGame(string gameName, Sprite gameSprite, string downloadLink)
    {
        GameObject go;
        // The prefab follows the screen orientation at creation time; any non-landscape
        // orientation uses the portrait prefab.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            go = Instantiate(gamePrefabLandscape, gamesContainer);
        }
        else
        {
            go = Instantiate(gamePrefabPortrait, gamesContainer);
        }
        var genre = gamesData.GetGameGenre()[gameName];
        var size = gamesData.GetSize()[gameName];
        var description = gamesData.GetDescription()[gameName];
        go.GetComponent<BMG_Game>().SetValues(gameName, genre, size, description, gameSprite, downloadLink);
    }

    public void CreatePromoGame(Sprite gameSprite, string downloadLink)
    {
        carousel.AddHeaderItem(gameSprite, downloadLink);
    }

    public void LanguageLoader(byte[] langFile)
    {
        if (langFile != null)
        {
            LoadLanguage(langFile);
        }
    }

    private void LoadLanguage(byte[] lang)
    {
        // Online text goes into its own base, separate from the offline base, so both sets of text
        // stay loaded.
        BMLanguagePack.Create(new MemoryStream(lang), moreGamesDictionaryOnlineName);
    }

    private void LoadStartLang()
    {
        TextAsset startLang = Resources.Load<TextAsset>("moreGamesTexts");
        BMLanguagePack.Create(new MemoryStream(startLang.bytes), moreGamesDictionaryOfflineName);
    }

    public void SetOrientationAndResolutionFolderNames()
    {
        // For orientations other than the four listed, the previous folder name is kept.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            orientation = "landscape/";
        }
        else if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            orientation = "portrait/";
        }

        // For example, a width of 400 gives "low/", 600 gives "mid/" and 1080 gives "high/".
        if (Screen.width < 480)
        {
            resolution = "low/";
        }
        else if (Screen.width >= 480 && Screen.width < 720)
        {
            resolution = "mid/";
        }
        else if (Screen.width >= 720)
        {
            resolution = "high/";
        }
    }
}
