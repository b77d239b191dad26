/*
 * Stores per-game data in parallel dictionaries keyed by bundle ID, plus a list of the IDs in
 * insertion order. Games are added one at a time with AddGame, while sprites arrive separately
 * through AddIcon and AddHeader. Whole collections can also be swapped in from a cache. Getters
 * return the live collections rather than copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class BMG_GamesData : MonoBehaviour
{
    /// <summary>
    /// AddGame appends here even when the ID is already present, while the dictionaries simply
    /// overwrite.
    /// </summary>
    List<string> GameNames = new List<string>();
    Dictionary<string, string> IconsPath = new Dictionary<string, string>();
    Dictionary<string, Sprite> GameIconsSprites = new Dictionary<string, Sprite>();
    Dictionary<string, Sprite> GameHeaderSprites = new Dictionary<string, Sprite>();
    Dictionary<string, string> GameStoreLink = new Dictionary<string, string>();
    Dictionary<string, string> Description = new Dictionary<string, string>();
    Dictionary<string, bool> IsInIcons = new Dictionary<string, bool>();
    Dictionary<string, bool> IsInHeaders = new Dictionary<string, bool>();
    Dictionary<string, string> Genre = new Dictionary<string, string>();
    Dictionary<string, string> Size = new Dictionary<string, string>();

    /// <summary>
    /// Sprites are not set here; AddIcon and AddHeader fill them under the same bundle ID.
    /// </summary>
    public void AddGame(string BundleID, string IconPath, string StoreLink, string Desc, bool IsInIcons, bool IsInHeaders, string GameGenre, string GameSize)
    {
        GameNames.Add(BundleID);
        IconsPath[BundleID] = IconPath;
        GameStoreLink[BundleID] = StoreLink;
        Description[BundleID] = Desc;
        this.IsInIcons[BundleID] = IsInIcons;
        this.IsInHeaders[BundleID] = IsInHeaders;
        Genre[BundleID] = GameGenre;
        Size[BundleID] = GameSize;
    }

    /// <summary>
    /// Clears the collections in place. A collection handed in through a FromCache method is the
    /// caller's own object, so it is emptied too.
    /// </summary>
    public void ClearData()
    {
        GameNames.Clear();
        IconsPath.Clear();
        GameIconsSprites.Clear();
        GameHeaderSprites.Clear();
        GameStoreLink.Clear();
        Description.Clear();
        IsInIcons.Clear();
        IsInHeaders.Clear();
        Genre.Clear();
        Size.Clear();
    }

    public void AddIcon(string BundleID, Sprite Icon)
    {
        GameIconsSprites[BundleID] = Icon;
    }

    public void AddHeader(string BundleID, Sprite Header)
    {
        GameHeaderSprites[BundleID] = Header;
    }

    /// <summary>
    /// Each FromCache method stores the passed reference rather than a copy, replacing the whole
    /// collection.
    /// </summary>
    public void AddGameNamesFromCache(List<string> Names)
    {
        GameNames = Names;
    }

    public void AddGamesFromCache(Dictionary<string, string> Icons)
    {
        IconsPath = Icons;
    }

    public void AddIconsFromCache(Dictionary<string, Sprite> Icons)
    {
        GameIconsSprites = Icons;
    }

    public void AddHeadersFromCache(Dictionary<string, Sprite> Headers)
    {
        GameHeaderSprites = Headers;
    }

    public void AddStoreLinkFromCache(Dictionary<string, string> Links)
    {
        GameStoreLink = Links;
    }

    public void AddDescriptionFromCache(Dictionary<string, string> Desc)
    {
        Description = Desc;
    }

    public void AddIsIconsFromCache(Dictionary<string, bool> Icons)
    {
        IsInIcons = Icons;
    }

    public void AddIsHeadersFromCache(Dictionary<string, bool> Headers)
    {
        IsInHeaders = Headers;
    }

    public void AddGenreFromCache(Dictionary<string, string> Genre)
    {
        this.Genre = Genre;
    }

    public void AddSizeFromCache(Dictionary<string, string> Size)
    {
        this.Size = Size;
    }

    /// <summary>
    /// Returns null when no sprite is stored for the ID.
    /// </summary>
    public Sprite GetIconSprite(string BundleID)
    {
        Sprite sprite = null;
        GameIconsSprites.TryGetValue(BundleID, out sprite);
        return sprite;
    }

    public Sprite GetHeaderSprite(string BundleID)
    {
        Sprite sprite = null;
        GameHeaderSprites.TryGetValue(BundleID, out sprite);
        return sprite;
    }

    /// <summary>
    /// The getters hand out the live collections, so any change a caller makes shows up here.
    /// </summary>
    public Dictionary<string, string> GetGameStoreLink()
    {
        return GameStoreLink;
    }

    public Dictionary<string, string> GetGameGenre()
    {
        return Genre;
    }

    public Dictionary<string, Sprite> GetIconSprites()
    {
        return GameIconsSprites;
    }
    public Dictionary<string, Sprite> GetHeaderSprites()
    {
        return GameHeaderSprites;
    }

    public Dictionary<string, string> GetSize()
    {
        return Size;
    }
    public Dictionary<string, string> GetDescription()
    {
        return Description;
    }
    public Dictionary<string, bool> GetIsIcons()
    {
        return IsInIcons;
    }
    public Dictionary<string, bool> GetIsHeaders()
    {
        return IsInHeaders;
    }
    public Dictionary<string, string> GetIconsPath()
    {
        return IconsPath;
    }

    public List<string> GetNames()
    {
        return GameNames;
    }
}
