using System.IO;
using Example;
using UnityEngine;
using Xunit;

public class MoreGamesTests : EngineTest, System.IDisposable
{
	readonly System.Collections.Generic.List<GameObject> windows = new System.Collections.Generic.List<GameObject>();

	const string SushiBarLink = "https://play.google.com/store/apps/details?id=com.example.sushibar";
	const string CandyShopLink = "https://play.google.com/store/apps/details?id=com.example.candyshop";

	public MoreGamesTests()
	{
		BMG_MoreGames.QuamelixAdress = Scenes.ServeMoreGames();
		BMG_MoreGames.didDataDownloaded = false;
		BMG_MoreGames.didDataLoads = false;
		// The player's language is English (the game's init sets it).
		BMLanguagePack.Create(new MemoryStream(Resources.Load<TextAsset>("moreGamesTexts").bytes), 0, BMG_MoreGames.moreGamesDictionaryOfflineName);
		Scenes.SharedManagers();
	}

	GameObject OpenWindow()
	{
		GameObject window = Scenes.MoreGamesWindow();
		window.SetActive(true);
		windows.Add(window);
		return window;
	}

	// Closes the windows, so that their components leave the static events, as a scene unload does.
	public new void Dispose()
	{
		foreach (GameObject window in windows)
		{
			if (window != null)
			{
				window.SetActive(false);
			}
		}
		base.Dispose();
	}

	static bool ListShown(GameObject window)
	{
		return window.transform.Find("Games").childCount > 0;
	}

	// A later run of the program: the engine starts again on the same saved data.
	void Restart(string moreGamesAddress)
	{
		UnityHost.Reset(DataPath);
		BMG_MoreGames.QuamelixAdress = moreGamesAddress;
		BMG_MoreGames.didDataDownloaded = false;
		BMG_MoreGames.didDataLoads = false;
		Scenes.SharedManagers();
	}

	[Fact]
	public void TheWindowListsTheOtherGamesFromTheServerAndDownloadOpensTheStoreLink()
	{
		GameObject window = OpenWindow();
		Assert.True(UnityHost.RunUntil(() => ListShown(window), 5f));

		Assert.Equal(2, window.transform.Find("Games").childCount);
		Assert.Contains("Sushi Bar", Player.Texts());
		Assert.Contains("Pizza Bar", Player.Texts());
		Assert.Contains("38 MB", Player.Texts());
		Assert.Contains("Cooking", Player.Texts());
		Assert.Contains("Download", Player.Texts());
		Assert.DoesNotContain("Restaurant Games", Player.Texts());
		Assert.Equal(3, window.GetComponentInChildren<BMG_Carousel>().headers.Count);

		window.transform.Find("Games").GetChild(0).GetComponent<BMG_Game>().GoDownloadGameFromGooglePlay();
		Assert.Equal(new[] { SushiBarLink }, UnityHost.OpenedURLs);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void WithoutTheServerTheListIsShownFromTheCache()
	{
		GameObject firstRun = OpenWindow();
		Assert.True(UnityHost.RunUntil(() => ListShown(firstRun), 5f));
		Restart("http://127.0.0.1:1/MoreGames/");

		GameObject window = OpenWindow();
		Assert.True(UnityHost.RunUntil(() => ListShown(window), 5f));
		Assert.Equal(2, window.transform.Find("Games").childCount);
		Assert.Contains("Pizza Bar", Player.Texts());
		Assert.Contains("Cooking", Player.Texts());
	}

	[Fact]
	public void AFailedLanguageFileKeepsTheCachedOne()
	{
		GameObject firstRun = OpenWindow();
		Assert.True(UnityHost.RunUntil(() => ListShown(firstRun), 5f));
		string server = Path.Combine(DataPath, "server");
		Directory.CreateDirectory(server);
		File.Copy(Path.Combine(ServerFolder(), "moreGamesData.json"), Path.Combine(server, "moreGamesData.json"));
		Restart(new System.Uri(server).AbsoluteUri + "/");

		GameObject window = OpenWindow();
		Assert.True(UnityHost.RunUntil(() => ListShown(window), 5f));
		Assert.Equal(File.ReadAllBytes(Path.Combine(ServerFolder(), "moreGamesLang.txt")), File.ReadAllBytes(Path.Combine(DataPath, "MoreGames", "moreGamesLang.txt")));
	}

	[Fact]
	public void WithNeitherServerNorCacheTheLoaderShowsDisconnected()
	{
		BMG_MoreGames.QuamelixAdress = "http://127.0.0.1:1/MoreGames/";
		GameObject window = OpenWindow();
		UnityHost.Run(9f);
		Assert.DoesNotContain("No internet connection", Player.Texts());

		UnityHost.Run(1.5f);
		Assert.Contains("No internet connection", Player.Texts());
		Assert.False(ListShown(window));
	}

	[Fact]
	public void ClosingTheWindowBeforeTheIconsArriveAndOpeningItAgainShowsTheList()
	{
		GameObject window = OpenWindow();
		Assert.True(UnityHost.RunUntil(() => BMG_MoreGames.didDataDownloaded, 5f));
		window.SetActive(false);
		UnityHost.Step();

		window.SetActive(true);
		Assert.True(UnityHost.RunUntil(() => ListShown(window), 5f));
	}

	[Fact]
	public void TheCarouselScrollsByItselfAndWithItsButtonsAndItsDotsFollow()
	{
		GameObject window = OpenWindow();
		Assert.True(UnityHost.RunUntil(() => ListShown(window), 5f));
		BMG_Carousel carousel = window.GetComponentInChildren<BMG_Carousel>();
		Transform dots = window.transform.Find("Carousel/HoverArea");
		Assert.Equal(3, dots.childCount);
		Assert.Equal(0, carousel.items[1].GetComponent<BMG_ItemCtrl>().index);

		UnityHost.Run(5.6f);
		Assert.Equal(1, carousel.items[1].GetComponent<BMG_ItemCtrl>().index);
		Assert.Equal("DotActive", dots.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite.name);

		BMG_NextButton.OnClick();
		UnityHost.Run(0.6f);
		Assert.Equal(2, carousel.items[1].GetComponent<BMG_ItemCtrl>().index);
		BMG_PrevButton.OnClick();
		UnityHost.Run(0.6f);
		Assert.Equal(1, carousel.items[1].GetComponent<BMG_ItemCtrl>().index);

		carousel.items[1].GetComponent<BMG_ItemCtrl>().GoDownloadGameFromGooglePlay();
		Assert.Equal(new[] { CandyShopLink }, UnityHost.OpenedURLs);
	}

	[Fact]
	public void TheInfoButtonSlidesTheDescriptionInAndOut()
	{
		GameObject window = OpenWindow();
		Assert.True(UnityHost.RunUntil(() => ListShown(window), 5f));
		BMG_Game game = window.transform.Find("Games").GetChild(0).GetComponent<BMG_Game>();

		game.InfoButtonClick();
		UnityHost.Run(0.3f);
		Assert.True(game.descriptionArea.gameObject.activeSelf);
		Assert.Equal(0f, game.descriptionArea.localPosition.x);
		Assert.Contains("Serve sushi to hungry guests.", Player.Texts());

		game.InfoButtonClick();
		UnityHost.Run(0.3f);
		Assert.False(game.descriptionArea.gameObject.activeSelf);
		Assert.Equal(600f, game.descriptionArea.localPosition.x);
	}

	static string ServerFolder()
	{
		string folder = System.AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(folder, "stubs", "MoreGamesServer")))
		{
			folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
		}
		return Path.Combine(folder, "stubs", "MoreGamesServer");
	}
}
