/*
 * Exercises the more games window against a local stub server and the cache under DataPath. The
 * constructor points the static address at the stub, clears the static download flags and builds
 * the shared managers. Restart repeats that on the same saved data with a chosen address, as a
 * later run would. Tests wait until the Games list has children, show the window and check its
 * texts, carousel, description slider and opened store links. Other cases cover a failed server
 * with and without a cache.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoreGamesTests : EngineTest
{
	const string SushiBarLink = "https://play.google.com/store/apps/details?id=com.example.sushibar";
	const string CandyShopLink = "https://play.google.com/store/apps/details?id=com.example.candyshop";
	const string Unreachable = "http://127.0.0.1:1/MoreGames/";

	public MoreGamesTests()
	{
		BMG_MoreGames.QuamelixAdress = Scenes.ServeMoreGames();
		// These flags are static, so without clearing them the last test's download would carry
		// into this one.
		BMG_MoreGames.didDataDownloaded = false;
		BMG_MoreGames.didDataLoads = false;
		// The player's language is English (the game's init sets it).
		BMLanguagePack.Create(new MemoryStream(Resources.Load<TextAsset>("moreGamesTexts").bytes), 0, BMG_MoreGames.moreGamesDictionaryOfflineName);
		Scenes.SharedManagers();
	}

	static bool ListBuilt(GameObject window)
	{
		// True once the window has built at least one game entry, whether from the server or from
		// the cache.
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
		GameObject window = Scenes.MoreGamesWindow();
		Assert.True(UnityHost.RunUntil(() => ListBuilt(window), 5f));
		window.SetActive(true);
		UnityHost.Step();

		// The stub lists two games and three carousel headers; a category name outside the list
		// must not appear.
		Assert.Equal(2, window.transform.Find("Games").childCount);
		List<string> texts = Player.Texts();
		Assert.Contains("More Games", texts);
		Assert.Contains("Sushi Bar", texts);
		Assert.Contains("Pizza Bar", texts);
		Assert.Contains("38 MB", texts);
		Assert.Contains("Cooking", texts);
		Assert.Contains("Download", texts);
		Assert.DoesNotContain("Restaurant Games", texts);
		Assert.Equal(3, window.GetComponentInChildren<BMG_Carousel>().headers.Count);

		// Only the first game's download button is tapped, so only its link is opened and nothing
		// is logged as an error.
		Player.Tap("GoDownloadGameFromGooglePlay");
		Assert.Equal(new[] { SushiBarLink }, UnityHost.OpenedURLs);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void WithoutTheServerTheListIsShownFromTheCache()
	{
		GameObject firstRun = Scenes.MoreGamesWindow();
		// The first run downloads and caches; the second can't reach the server and must build the
		// same list from the cache.
		Assert.True(UnityHost.RunUntil(() => ListBuilt(firstRun), 5f));
		Restart(Unreachable);

		GameObject window = Scenes.MoreGamesWindow();
		Assert.True(UnityHost.RunUntil(() => ListBuilt(window), 5f));
		window.SetActive(true);
		UnityHost.Step();
		Assert.Equal(2, window.transform.Find("Games").childCount);
		Assert.Contains("Pizza Bar", Player.Texts());
		Assert.Contains("Cooking", Player.Texts());
	}

	[Fact]
	public void AFailedLanguageFileKeepsTheCachedOne()
	{
		GameObject firstRun = Scenes.MoreGamesWindow();
		Assert.True(UnityHost.RunUntil(() => ListBuilt(firstRun), 5f));
		// A server folder holding only the data file, so the language file request fails.
		string server = Path.Combine(DataPath, "server");
		Directory.CreateDirectory(server);
		File.Copy(Path.Combine(ServerFolder(), "moreGamesData.json"), Path.Combine(server, "moreGamesData.json"));
		// The folder's file URI with a trailing slash, so file names can be appended to it.
		Restart(new System.Uri(server).AbsoluteUri + "/");

		GameObject window = Scenes.MoreGamesWindow();
		Assert.True(UnityHost.RunUntil(() => ListBuilt(window), 5f));
		// The language file cached by the first run is kept byte for byte rather than replaced by
		// the failed download.
		Assert.Equal(File.ReadAllBytes(Path.Combine(ServerFolder(), "moreGamesLang.txt")), File.ReadAllBytes(Path.Combine(DataPath, "MoreGames", "moreGamesLang.txt")));
	}

	[Fact]
	public void WithNeitherServerNorCacheTheLoaderShowsDisconnected()
	{
		// Set before any download, so there is neither a server nor a cache.
		BMG_MoreGames.QuamelixAdress = Unreachable;
		GameObject window = Scenes.MoreGamesWindow();
		window.SetActive(true);
		// The message must not show by 9 s and must show by 10.5 s, so the loader gives up
		// somewhere between.
		UnityHost.Run(9f);
		Assert.DoesNotContain("No internet connection", Player.Texts());

		UnityHost.Run(1.5f);
		Assert.Contains("No internet connection", Player.Texts());
		Assert.False(ListBuilt(window));
	}

	[Fact]
	public void TheCarouselScrollsByItselfAndWithItsButtonsAndItsDotsFollow()
	{
		GameObject window = Scenes.MoreGamesWindow();
		Assert.True(UnityHost.RunUntil(() => ListBuilt(window), 5f));
		window.SetActive(true);
		BMG_Carousel carousel = window.GetComponentInChildren<BMG_Carousel>();
		Transform dots = window.transform.Find("Carousel/HoverArea");
		Assert.Equal(3, dots.childCount);
		// Slot 1 holds the visible item, and its index starts at game 0.
		Assert.Equal(0, carousel.items[1].GetComponent<BMG_ItemCtrl>().index);

		// Within 5.6 s the carousel advances by itself to index 1 and the second dot becomes
		// active.
		UnityHost.Run(5.6f);
		Assert.Equal(1, carousel.items[1].GetComponent<BMG_ItemCtrl>().index);
		Assert.Equal("DotActive", dots.GetChild(1).GetComponent<Image>().sprite.name);

		// Next and Previous each move one step, with 0.6 s for the slide.
		window.transform.Find("Carousel/Next").GetComponent<Button>().onClick.Invoke();
		UnityHost.Run(0.6f);
		Assert.Equal(2, carousel.items[1].GetComponent<BMG_ItemCtrl>().index);
		window.transform.Find("Carousel/Previous").GetComponent<Button>().onClick.Invoke();
		UnityHost.Run(0.6f);
		Assert.Equal(1, carousel.items[1].GetComponent<BMG_ItemCtrl>().index);

		// Tapping the item at slot 1, now at index 1, opens that item's store link.
		carousel.items[1].GetComponent<Button>().onClick.Invoke();
		Assert.Equal(new[] { CandyShopLink }, UnityHost.OpenedURLs);
	}

	[Fact]
	public void TheInfoButtonSlidesTheDescriptionInAndOut()
	{
		GameObject window = Scenes.MoreGamesWindow();
		Assert.True(UnityHost.RunUntil(() => ListBuilt(window), 5f));
		window.SetActive(true);
		BMG_Game game = window.transform.Find("Games").GetChild(0).GetComponent<BMG_Game>();
		// One step lets the entry settle before the first click.
		UnityHost.Step();

		// The first click slides the description in to x 0 and shows it; the second slides it back
		// to x 600 and hides it.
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
		// Walks up from the test binary folder until one holds stubs/MoreGamesServer.
		while (!Directory.Exists(Path.Combine(folder, "stubs", "MoreGamesServer")))
		{
			folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
		}
		return Path.Combine(folder, "stubs", "MoreGamesServer");
	}
}
