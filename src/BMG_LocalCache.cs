/*
 * Persists More Games data between sessions. String, list and bool collections go into PlayerPrefs
 * as JSON through the private Games and Game wrappers. Sprite bytes and the language file go to
 * files in a MoreGames folder under the shared persistent data path. Each collection shape has a
 * Save and Read pair that use the same key, and each Read returns an empty collection when the key
 * is absent. Sprite files also sit under the current orientation folder name from BMG_MoreGames,
 * so images cached in one orientation are not found in the other.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

public class BMG_LocalCache : MonoBehaviour
{
    private const string CacheFolder = "/MoreGames/";

    //Caching Method for Dictionary
    public void SaveToCache(Dictionary<string, string> data, string DataKey)
    {
        // JsonUtility cannot serialize a Dictionary, so each entry is copied into a Game key/value
        // pair inside an array wrapper.
        Games games = new Games();
        games.games = new Game[data.Count];
        int i = 0;
        foreach (var key in data.Keys)
        {
            Game game = new Game();
            game.key = key;
            game.value = data[key];
            games.games[i] = game;
            i++;
        }

        string json = JsonUtility.ToJson(games);
        PlayerPrefs.SetString(DataKey, json);
    }

    public void SaveSpriteToCache(string id, byte[] bytes)
    {
        // Removes every character that is not a word character, dot or underscore; for example
        // "my-game icon" becomes "mygameicon".
        string clearName = Regex.Replace(id, "[^\\w\\._]", string.Empty);
        CreateMoreGamesDirectory(BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + CacheFolder + BMG_MoreGames.orientation);
        // Path is base + "/MoreGames/" + orientation such as "portrait/" + cleaned name + ".dat";
        // the orientation ends in a slash, so the file lands inside that folder.
        File.WriteAllBytes(BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + CacheFolder + BMG_MoreGames.orientation + clearName + ".dat", bytes);
    }

    public Dictionary<string, Sprite> ReadSpriteFromCache(Dictionary<string, string> data, string fileSegregateName, int iconSize)
    {
        Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        foreach (var key in data.Keys)
        {
            var clearName = Regex.Replace(key, "[^\\w\\._]", string.Empty);
            // Looks for the cleaned key followed by fileSegregateName: id "abc" with "header"
            // gives "abcheader.dat", the name SaveSpriteToCache writes for id + "header".
            if (File.Exists(BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + CacheFolder + BMG_MoreGames.orientation + clearName + fileSegregateName + ".dat"))
            {
                var bytes = File.ReadAllBytes(BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + CacheFolder + BMG_MoreGames.orientation + clearName + fileSegregateName + ".dat");
                // The size given here is replaced by the image's own dimensions once LoadImage
                // decodes the bytes.
                Texture2D icon = new Texture2D(iconSize, iconSize, TextureFormat.ARGB32, false);
                icon.LoadImage(bytes);
                Sprite newSprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f), 100);
                sprites.Add(key, newSprite);
            }
            else
            {
                // Every key gets an entry; a null value marks a game with no cached file, and
                // callers must handle it.
                sprites.Add(key, null);
            }
        }

        return sprites;
    }

    //Read Dictionary from Cache
    public Dictionary<string, string> ReadFromCache(string DataKey)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        if (PlayerPrefs.HasKey(DataKey))
        {
            string json = PlayerPrefs.GetString(DataKey);
            // Add throws on a repeated key; arrays written by SaveToCache come from a dictionary,
            // so their keys are unique.
            Games games = JsonUtility.FromJson<Games>(json);

            var gamesLength = games.games.Length;
            for (int i = 0; i < gamesLength; i++)
            {
                data.Add(games.games[i].key, games.games[i].value);
            }
        }

        return data;
    }

    public void CreateMoreGamesDirectory(string dataPath)
    {
        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
    }

    //Caching Method for List
    public void SaveListToCache(List<string> data, string DataKey)
    {
        Games games = new Games();
        games.games = new Game[data.Count];
        int i = 0;
        foreach (var str in data)
        {
            Game game = new Game();
            // Each string is stored as both key and value; ReadListFromCache reads back only the
            // value, in stored order.
            game.key = str;
            game.value = str;
            games.games[i] = game;
            i++;
        }

        string json = JsonUtility.ToJson(games);
        PlayerPrefs.SetString(DataKey, json);
    }

    //Read List from Cache
    public List<string> ReadListFromCache(string DataKey)
    {
        List<string> data = new List<string>();
        if (PlayerPrefs.HasKey(DataKey))
        {
            string json = PlayerPrefs.GetString(DataKey);
            Games games = JsonUtility.FromJson<Games>(json);

            var gamesLength = games.games.Length;
            for (int i = 0; i < gamesLength; i++)
            {
                data.Add(games.games[i].value);
            }
        }

        return data;
    }

    //Caching Method for bool Dictionary
    public void SaveBoolToCache(Dictionary<string, bool> data, string DataKey)
    {
        Games games = new Games();
        games.games = new Game[data.Count];
        int i = 0;
        foreach (var key in data.Keys)
        {
            Game game = new Game();
            game.key = key;
            // Stored as "1" or "0"; on reading, any value other than "1" becomes false.
            if (data[key])
            {
                game.value = "1";
            }
            else
            {
                game.value = "0";
            }

            games.games[i] = game;
            i++;
        }

        string json = JsonUtility.ToJson(games);
        PlayerPrefs.SetString(DataKey, json);
    }

    //Read bool Dictionary from Cache
    public Dictionary<string, bool> ReadBoolFromCache(string DataKey)
    {
        Dictionary<string, bool> data = new Dictionary<string, bool>();
        if (PlayerPrefs.HasKey(DataKey))
        {
            string json = PlayerPrefs.GetString(DataKey);
            Games games = JsonUtility.FromJson<Games>(json);

            var gamesLength = games.games.Length;
            for (int i = 0; i < gamesLength; i++)
            {
                if (games.games[i].value == "1")
                {
                    data.Add(games.games[i].key, true);
                }
                else
                {
                    data.Add(games.games[i].key, false);
                }                
            }
        }

        return data;
    }

    public void SaveMoreGamesLang(WWW file)
    {
        // A null download writes nothing and leaves any earlier language file in place.
        if (file != null)
        {
            CreateMoreGamesDirectory(BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + CacheFolder);
            string dataPath = BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + "/MoreGames/" + "moreGamesLang.txt";
            File.WriteAllBytes(dataPath, file.bytes);
        }
    }

    public byte[] GetMoreGamesLang()
    {
        string dataPath = BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + "/MoreGames/" + "moreGamesLang.txt";
        // Creates the folder even when only reading; returns null when no file was saved, and
        // LanguageLoader ignores null.
        CreateMoreGamesDirectory(BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + CacheFolder);
        if (File.Exists(dataPath))
        {
            var bytes = File.ReadAllBytes(dataPath);
            return bytes;
        }
        return null;
    }

    public void DeleteLongLang()
    {
        string dataPath = BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + "/MoreGames/" + "moreGamesLang.txt";
        CreateMoreGamesDirectory(BMG_ApplicationPersistentDataPath.GetSharedApplicationPersistentDataPath() + CacheFolder);
        if (File.Exists(dataPath))
        {
            File.Delete(dataPath);
        }
    }
    /// <summary>
    /// Serializable so JsonUtility can write the array; the field names key and value become JSON
    /// names, so renaming them stops existing saved data from reading back.
    /// </summary>
    [System.Serializable]
    private class Games
    {
        public Game[] games;
    }

    [System.Serializable]
    private class Game
    {
        public string key;
        public string value;
    }
}
