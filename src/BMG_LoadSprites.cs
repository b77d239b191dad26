/*
 * Fills a sibling BMG_GamesData with icon and header sprites for each game in its path dictionary.
 * LoadIcons and LoadHeaders can first seed that data from the disk cache. Load then walks every
 * game id, downloads only the icons and headers that are still missing, writes each download to
 * the disk cache and hands the sprite to the data component. The private download coroutines
 * return their result through the shared tmpIcon field, so Load reads it right after each yield.
 * When every flagged icon is present, Load raises the completion event and sets the static
 * didDataLoads flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BMG_LoadSprites : MonoBehaviour 
{
    /// <summary>
    /// Resolved lazily from the same transform in LoadIcons or LoadHeaders; Load and
    /// CheckAllGraphicsExist use it without that lookup, so one of those two must run first.
    /// </summary>
    private BMG_GamesData gamesData;
    private BMG_Events events;
    private Dictionary<string, string> spritesPath;
    /// <summary>
    /// Output slot of LoadIcon and LoadHeader, cleared at the start of each, so a skipped or failed
    /// download leaves null and Load adds nothing.
    /// </summary>
    private Sprite tmpIcon;

    public void LoadIcons(bool UseCache, int iconSize)
    {
        if (gamesData == null)
        {
            gamesData = this.transform.GetComponent<BMG_GamesData>();
        }

        if (UseCache)
        {
            BMG_LocalCache localCache = new BMG_LocalCache();
            gamesData.AddIconsFromCache(localCache.ReadSpriteFromCache(gamesData.GetIconsPath(),"icon", iconSize));
        }
    }

    public void LoadHeaders(bool UseCache, int iconSize)
    {
        if (gamesData == null)
        {
            gamesData = this.transform.GetComponent<BMG_GamesData>();
        }

        if (UseCache)
        {
            BMG_LocalCache localCache = new BMG_LocalCache();
            gamesData.AddHeadersFromCache(localCache.ReadSpriteFromCache(gamesData.GetIconsPath(), "header", iconSize));
        }
    }

    public IEnumerator Load()
    {
        yield return null;
        spritesPath = gamesData.GetIconsPath();
        foreach (var id in spritesPath.Keys)
        {
            if (gamesData.GetIconSprite(id) == null)
            {
                yield return LoadIcon(id, spritesPath[id]);

                if (tmpIcon != null)
                {
                    gamesData.AddIcon(id, tmpIcon);
                }
            }
        }

        foreach (var id in spritesPath.Keys)
        {
            if (gamesData.GetHeaderSprite(id) == null)
            {
                yield return LoadHeader(id, spritesPath[id]);

                if (tmpIcon != null)
                {
                    gamesData.AddHeader(id, tmpIcon);
                }
            }
        }
        
        // An empty game list never fires the completion event, even though CheckAllGraphicsExist
        // returns true for it.
        if (spritesPath.Count > 0 && CheckAllGraphicsExist())
        {
            BMG_Events.OnLoadIconsComplete(gamesData.GetIconSprites(), gamesData.GetGameStoreLink());
            BMG_MoreGames.didDataLoads = true;
        }
    }

    private IEnumerator LoadIcon(string id, string iconPath)
    {
        tmpIcon = null;
        // Games whose icon flag is false make no request; the flags dictionary must contain every
        // id from the path dictionary.
        if (gamesData.GetIsIcons()[id])
        {
            // For folder "abc" in portrait at high resolution the URL ends in
            // games/abc/portrait/high/icon.png.
            string url = BMG_MoreGames.QuamelixAdress + "games/" + iconPath + "/" + BMG_MoreGames.orientation + BMG_MoreGames.resolution + "icon.png";
            WWW www = new WWW(url);

            yield return www;

            if (www.error != null)
            {
                yield break;
            }
            else
            {
                BMG_LocalCache localCache = new BMG_LocalCache();
                // The cache name is the id plus "icon", the same name ReadSpriteFromCache builds
                // when called with "icon".
                localCache.SaveSpriteToCache(id + "icon", www.bytes);
            }
            // Pixels per unit is 1 here, while sprites read from the cache use 100.
            tmpIcon = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 1);
        }
    }

    private IEnumerator LoadHeader(string id, string iconPath)
    {
        tmpIcon = null;
        if (gamesData.GetIsHeaders()[id])
        {
            string url = BMG_MoreGames.QuamelixAdress + "games/" + iconPath + "/" + BMG_MoreGames.orientation + BMG_MoreGames.resolution + "header.png";
            WWW www = new WWW(url);

			yield return www;

			if (www.error != null)
			{
				yield break;
			}
			else
			{
                BMG_LocalCache localCache = new BMG_LocalCache();
                localCache.SaveSpriteToCache(id + "header", www.bytes);
			}
			tmpIcon = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 1);
        }
    }

    //Check if all icons have already loaded and we can build MoreGames
    public bool CheckAllGraphicsExist()
    {
        spritesPath = gamesData.GetIconsPath();
        foreach (var id in spritesPath.Keys)
        {
            // Headers are not checked; only games flagged to have an icon must already hold an
            // icon sprite.
            if (gamesData.GetIsIcons()[id] && gamesData.GetIconSprite(id) == null)
            {
                return false;
            }
        }

        return true;
    }
}
