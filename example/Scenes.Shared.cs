/*
 * Extends the scene build table with objects that several games share. AddShared wraps the
 * builders already registered under some scene names, so each wrapped scene builds its own objects
 * first and the shared ones after; names missing from the table are skipped. Each shared object is
 * assembled from new GameObjects and components, linked through public fields, or through SetField
 * by reflection for non-public ones. ServeMoreGames starts one local HTTP listener per process, on
 * a free loopback port, serving files from a folder found by walking up from the app's base
 * directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	// The shared objects (global namespace) live in Breakfast's scenes: AddShared adds them to the
	// scenes that hold them, after the game's own objects. The more games server is the folder
	// stubs/MoreGamesServer, served here on 127.0.0.1; BMG_MoreGames.QuamelixAdress points at it.
	public static partial class Scenes
	{
		/// <summary>
		/// Cached server address; null until ServeMoreGames first runs. Once set, later calls
		/// return it and no second listener is started.
		/// </summary>
		static string moreGamesServer;

		static partial void AddShared(Dictionary<string, Action> table)
		{
			// The server is started here, while the table is being filled, so its address is
			// already set by the time any wrapped builder runs.
			BMG_MoreGames.QuamelixAdress = ServeMoreGames();
			// Each AddTo only wraps an entry that already exists, so the games' own builders must
			// be in the table before AddShared runs, or these scenes get no shared objects.
			AddTo(table, "br_init", SharedManagers);
			AddTo(table, "br_menu_bar", () =>
			{
				MoreGames();
				AdsButton();
			});
			AddTo(table, "br_main_menu", () =>
			{
				NoAdsButton();
				AchievementsButton();
			});
		}

		// Adds the shared objects to a game's scene, after the game's own.
		static void AddTo(Dictionary<string, Action> table, string sceneName, Action addShared)
		{
			Action build;
			// The lambda captures the previous builder in build, so calling AddTo twice for one
			// name chains them: original builder, first shared set, then second shared set.
			if (table.TryGetValue(sceneName, out build))
			{
				table[sceneName] = () =>
				{
					build();
					addShared();
				};
			}
		}

		// The more games button of the menu bar, with its window.
		static BMG_OpenMoreGames MoreGames()
		{
			GameObject window = MoreGamesWindow();
			window.AddComponent<DisableMenuBar>();
			GameObject button = new GameObject("MoreGamesButton");
			// The button stays inactive while components are added and fields set; Unity wakes
			// components on an inactive object only when it is activated, so they start with the
			// window and loader already assigned.
			button.SetActive(false);
			button.AddComponent<Button>();
			BMG_OpenMoreGames open = button.AddComponent<BMG_OpenMoreGames>();
			open.MoreGamesWindow = window;
			// Find only searches direct children, and MoreGamesWindow creates a child named
			// exactly "Loader"; the manager comes from that loader's moreGames field, which
			// MoreGamesWindow also sets.
			open.Loader = window.transform.Find("Loader").gameObject;
			open.MoreGamesManager = open.Loader.GetComponent<BMG_Loader>().moreGames;
			button.SetActive(true);
			return open;
		}

		// The more games window, inactive until its button opens it, and beside it the manager that
		// reads the games list as the scene loads and builds the window's list and carousel.
		public static GameObject MoreGamesWindow()
		{
			GameObject window = new GameObject("MoreGamesWindow");
			// Every child built below inherits this inactivity, so none of the window's components
			// wake before the window is shown.
			window.SetActive(false);
			window.AddComponent<GalleNo.BreakfastManager.BMG_MoreGamesWindow>();

			BMG_Sounds sounds = Child("Sounds", window.transform).AddComponent<BMG_Sounds>();
			Fill(sounds);
			sounds.soundSources = new[] { sounds.gameObject.AddComponent<AudioSource>() };

			Label("Title", window.transform, "TID_MOREGAMES_TITLE");

			BMG_Carousel carousel = Child("Carousel", window.transform).AddComponent<BMG_Carousel>();
			carousel.headers = new List<Sprite>();
			carousel.gameLinks = new List<string>();
			carousel.items = new List<RectTransform>();
			// Three items are placed at x = -1, 0 and 1 (i - 1 for i = 0, 1, 2), in the same order
			// as they are added to items.
			for (int i = 0; i < 3; i++)
			{
				GameObject item = Child("Item" + i, carousel.transform);
				item.AddComponent<Image>();
				item.AddComponent<Button>();
				item.AddComponent<BMG_ItemCtrl>();
				item.transform.position = new Vector3(i - 1, 0f, 0f);
				carousel.items.Add(item.GetComponent<RectTransform>());
			}
			GameObject next = Child("Next", carousel.transform);
			next.AddComponent<Button>();
			next.AddComponent<BMG_NextButton>();
			GameObject previous = Child("Previous", carousel.transform);
			previous.AddComponent<Button>();
			previous.AddComponent<BMG_PrevButton>();
			// The array order is next first, then previous.
			SetField(carousel, "btns", new[] { next.GetComponent<Button>(), previous.GetComponent<Button>() });

			BMG_Dots dots = Child("HoverArea", carousel.transform).AddComponent<BMG_Dots>();
			SetField(carousel, "hoverArea", dots.gameObject);
			GameObject dot = UnityHost.CreatePrefab("Dot");
			dot.AddComponent<Image>();
			SetField(dots, "dotPrefab", dot);
			SetField(dots, "dotsParent", dots.gameObject.AddComponent<RectTransform>());
			SetField(dots, "carousel", carousel);
			SetField(dots, "activeSprite", new Sprite { name = "DotActive" });
			SetField(dots, "defaultSprite", new Sprite { name = "Dot" });

			GameObject moreGamesObject = new GameObject("MoreGamesManager");
			// The manager object is not under the window, so it can run while the window is
			// hidden. It stays inactive until the end of this method, so its components start with
			// carousel, prefabs, container and loader all set.
			moreGamesObject.SetActive(false);
			moreGamesObject.AddComponent<BMG_WebManager>();
			BMG_MoreGames moreGames = moreGamesObject.AddComponent<BMG_MoreGames>();
			moreGames.AlwaysUseCachedIcons = true;
			moreGames.carousel = carousel;
			moreGames.gamePrefabLandscape = GamePrefab("GameLandscape");
			moreGames.gamePrefabPortrait = GamePrefab("GamePortrait");
			moreGames.gamesContainer = Child("Games", window.transform).transform;

			BMG_CreateGames createGames = moreGamesObject.AddComponent<BMG_CreateGames>();
			createGames.MoreGamesManager = moreGames;
			SetField(createGames, "carousel", carousel);
			SetField(createGames, "hoverArea", dots);

			BMG_Loader loader = Child("Loader", window.transform).AddComponent<BMG_Loader>();
			// The disconnect container is dereferenced just after Fill, so it must be non-null by
			// that point.
			Fill(loader);
			loader.moreGames = moreGames;
			loader.disconnectContainer.SetActive(false);
			Label("Disconnected", loader.disconnectContainer.transform, "TID_MOREGAMES_DISCONNECTED");
			moreGamesObject.SetActive(true);
			return window;
		}

		// A game of the list, as its prefab holds it: name, genre and size texts, the download
		// button's label, the description area (moved away and hidden) and the info button.
		static GameObject GamePrefab(string name)
		{
			GameObject prefab = UnityHost.CreatePrefab(name);
			Transform texts = Child("Texts", prefab.transform).transform;
			foreach (string text in new[] { "Name", "Genre", "Size" })
			{
				Label(text, texts, null);
			}
			Transform download = Child("Download", prefab.transform).transform;
			Label("Label", download, null);
			Transform description = Child("Description", prefab.transform).transform;
			// The description is shifted 600 units along local x before being hidden.
			description.localPosition = new Vector3(600f, 0f, 0f);
			Label("Text", Child("Mask", description).transform, null);
			description.gameObject.SetActive(false);
			GameObject info = Child("Info", prefab.transform);
			Child("Icon", info.transform).AddComponent<Image>();

			BMG_Game game = prefab.AddComponent<BMG_Game>();
			game.texts = texts;
			game.downloadButton = download;
			game.descriptionArea = description;
			game.infoButton = info.AddComponent<Button>();
			// Fill runs after the explicit assignments above.
			Fill(game);
			return prefab;
		}

		/// <summary>
		/// SetParent keeps world position by default, so a child made here keeps its origin
		/// position in world space.
		/// </summary>
		static GameObject Child(string name, Transform parent)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent);
			return child;
		}

		/// <summary>
		/// With a null stringID the result is a plain Text. Otherwise a label-text component is
		/// added, and its private string id and dictionary version (offline) are set by reflection.
		/// </summary>
		static Text Label(string name, Transform parent, string stringID)
		{
			GameObject label = Child(name, parent);
			Text text = label.AddComponent<Text>();
			if (stringID != null)
			{
				BMG_SetLabelText setLabel = label.AddComponent<BMG_SetLabelText>();
				SetField(setLabel, "stringID", stringID);
				SetField(setLabel, "dictionaryVersion", DictionaryID.offline);
			}
			return text;
		}

		// The watch-an-ad-for-coins button with its two rolling labels.
		static AdsButton AdsButton()
		{
			GameObject button = new GameObject("AdsButton");
			button.SetActive(false);
			button.AddComponent<Image>();
			Button press = button.AddComponent<Button>();
			AdsButton adsButton = button.AddComponent<AdsButton>();
			// Wire links the button to adsButton through the member name "MoneyForAdvert".
			Wire(press, adsButton, "MoneyForAdvert");
			adsButton.watchAdAndTimerLabel = Label("WatchAdAndTimer", button.transform, null);
			adsButton.amountLabel = Label("Amount", button.transform, null);
			Fill(adsButton);
			button.SetActive(true);
			return adsButton;
		}

		// The no-ads purchase button and the in-app store it finds.
		static DisableAds NoAdsButton()
		{
			// This object is active, so its components wake as soon as they are added; the store
			// manager is therefore created before the button and its DisableAds component.
			new GameObject("IApiManager").AddComponent<IApiManager>();
			GameObject button = new GameObject("NoAdsButton");
			Button press = button.AddComponent<Button>();
			DisableAds disableAds = button.AddComponent<DisableAds>();
			Wire(press, disableAds, "DisabelAds");
			return disableAds;
		}

		// The achievements button, shown by ShowAchievements while the player is signed in.
		static AchiButton AchievementsButton()
		{
			GameObject button = new GameObject("AchievementsButton");
			button.SetActive(false);
			Button press = button.AddComponent<Button>();
			AchiButton achievements = button.AddComponent<AchiButton>();
			Wire(press, achievements, "ShowAchi");
			// The ShowAchievements object is kept inactive until its private achiButton field is
			// set. It is activated after the button, so it wakes with an active button to show or
			// hide.
			GameObject show = new GameObject("ShowAchievements");
			show.SetActive(false);
			SetField(show.AddComponent<ShowAchievements>(), "achiButton", button);
			button.SetActive(true);
			show.SetActive(true);
			return achievements;
		}

		// The init scene's shared singletons: analytics and Play Games (both DontDestroyOnLoad).
		public static void SharedManagers()
		{
			new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
			new GameObject("GPGManager").AddComponent<GPGManager>();
		}

		/// <summary>
		/// GetField on the runtime type finds public and non-public instance fields, but not
		/// private fields declared in a base class. An unknown name gives null, so SetValue then
		/// throws a NullReferenceException.
		/// </summary>
		static void SetField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}

		// Serves the more games server's folder on 127.0.0.1 (once a process); answers its address.
		public static string ServeMoreGames()
		{
			if (moreGamesServer != null)
			{
				return moreGamesServer;
			}
			// Walks up from the base directory until a parent holds stubs/MoreGamesServer. The
			// trailing separator is trimmed first so GetDirectoryName moves up one level, e.g.
			// /app/bin/ becomes /app.
			string folder = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(folder, "stubs", "MoreGamesServer")))
			{
				folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
			}
			folder = Path.Combine(folder, "stubs", "MoreGamesServer");
			// Binding to port 0 makes the system pick a free loopback port. The probe is stopped
			// so that HttpListener can bind that same port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener listener = new HttpListener();
			// HttpListener prefixes must end in '/'; this string is also the address returned to
			// callers.
			moreGamesServer = "http://127.0.0.1:" + port + "/MoreGames/";
			listener.Prefixes.Add(moreGamesServer);
			listener.Start();
			Thread thread = new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context = listener.GetContext();
					// Strips the prefix path to map the request onto the folder, e.g.
					// /MoreGames/list.json becomes folder/list.json.
					string file = Path.Combine(folder, context.Request.Url.AbsolutePath.Substring("/MoreGames/".Length));
					if (File.Exists(file))
					{
						byte[] bytes = File.ReadAllBytes(file);
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					}
					else
					{
						// A missing file gets a 404 status with an empty body.
						context.Response.StatusCode = 404;
					}
					// Closing the response sends it; the loop then blocks in GetContext for the
					// next request.
					context.Response.Close();
				}
			});
			// A background thread does not keep the process alive when the main threads end.
			thread.IsBackground = true;
			thread.Start();
			return moreGamesServer;
		}
	}
}
