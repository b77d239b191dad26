/*
 * Holds translation tables read from binary language packs, keyed by base ID, then language index,
 * then string ID. Create parses a big-endian stream and replaces any earlier base with the same
 * ID. GetTranslatedString looks up the current language and falls back to the ID itself. One
 * current-language index is shared by all bases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class BMLanguagePack
{
	private const int MAX_STRING_LETTERS = 1536;
	private static int numLanguages = 0;
	private static int currentLanguageID = -1;
	/// <summary>
	/// Base ID to a list indexed by language number, each a map from string ID to translation.
	/// </summary>
	private static Dictionary<string, List<Dictionary<string, string>>> StringTranslations = new Dictionary<string, List<Dictionary<string, string>>>();
	/// <summary>
	/// Scratch space for DeSerializeString, which replaces it with an array of exactly the length
	/// read.
	/// </summary>
	private static byte[] byteBuffer = new byte[MAX_STRING_LETTERS];

	public static int current
	{
		get { return currentLanguageID;}
	}

    //It checks if Base file is already created
    public static void Create(MemoryStream langPack, int selectedLanguage, string baseID = "default")
	{
	    currentLanguageID = selectedLanguage;
        // Removing first lets a new pack replace an earlier one with the same base ID.
        StringTranslations.Remove(baseID);
        if (!StringTranslations.ContainsKey(baseID))
        {
            try
            {
                BinaryReader reader = new BinaryReader(langPack);
                DeserializeLanguagePack(reader, baseID);
                reader.Close();
            }
            catch (Exception e)
            {
                Debug.Log("Error when loading lang pack!");
                Debug.Log(e.StackTrace);
            }
        }
        else
        {
            Debug.Log("Base already created: " + baseID);
        }
	}

    public static bool IsLanguageLoaded()
    {
        return StringTranslations != null;
    }

	public static void Create(MemoryStream langPack, string baseID = "default")
	{
		Create(langPack, currentLanguageID, baseID);
	}

	public static string GetTranslatedString(string stringID, string baseID = "default")
	{
        if (!StringTranslations.ContainsKey(baseID))
            return stringID;

        try
        {
            // A missing language index or string ID throws and falls back to stringID; while
            // currentLanguageID is still -1, every lookup returns the ID.
            return StringTranslations[baseID][currentLanguageID][stringID];
        }
        catch (Exception)
        {
            return stringID;
        }
	}

	/// <summary>
	/// Turns a big-endian 16-bit value read by the little-endian BinaryReader around: bytes 00 41
	/// read as 0x4100 become 0x0041.
	/// </summary>
	private static int ReverseShort(short val)
	{
		byte[] intAsBytes = BitConverter.GetBytes(val);  
		if (BitConverter.IsLittleEndian)  
		{  
			byte swapTemp;  
			int endInd = intAsBytes.Length - 1;  
			for( int i = 0; i < intAsBytes.Length / 2; i++)  
			{  
				swapTemp = intAsBytes[i];     
				intAsBytes[i] = intAsBytes[endInd];     
				intAsBytes[endInd] = swapTemp;     
				endInd--;  
			}  
		}
		
		return BitConverter.ToInt16(intAsBytes, 0);
	}

	private static int ReverseInt(int val)
	{
		byte[] intAsBytes = BitConverter.GetBytes(val);  
		if (BitConverter.IsLittleEndian)  
		{  
			byte swapTemp;  
			int endInd = intAsBytes.Length - 1;  
			for( int i = 0; i < intAsBytes.Length / 2; i++)  
			{  
				swapTemp = intAsBytes[i];     
				intAsBytes[i] = intAsBytes[endInd];     
				intAsBytes[endInd] = swapTemp;     
				endInd--;  
			}  
		}
		
		return BitConverter.ToInt32(intAsBytes, 0);
	}

	private static string DeSerializeString(BinaryReader dis)
	{
		// The length prefix counts bytes, which are decoded as UTF-8.
		int length = ReverseInt(dis.ReadInt32());
		// Read the string from the MemoryStream
		byteBuffer = dis.ReadBytes(length);
		return Encoding.UTF8.GetString(byteBuffer, 0, byteBuffer.Length);
	}

	private static string DeSerializeString2(BinaryReader dis)
	{
		// Here the length counts 16-bit units, each read big-endian, so the text is UTF-16BE.
		int length = ReverseInt(dis.ReadInt32());
		string s = "";
		for (int i = 0; i < length; i++)
			s = s + (char)ReverseShort(dis.ReadInt16());
		return s;
	}

	private static void DeserializeLanguagePack(BinaryReader dis, string baseID = "default")
    {
		int polatiyalsLength = ReverseInt(dis.ReadInt32());
		List<string> polatiyals = new List<string>();

		// Read all of the strings in the String table and store them so
		// they can be referenced by index in each of the languages
		for (int i = 0; i < polatiyalsLength; i++)
		{
			// The 32-bit values before and after each ID string are read and discarded.
			dis.ReadInt32();
		    string str = DeSerializeString(dis);
		    polatiyals.Add(str);
			dis.ReadInt32();
		}

		// Read all of the languages
		numLanguages = ReverseInt(dis.ReadInt32());
        StringTranslations.Add(baseID, new List<Dictionary<string, string>>());
		for (int i = 0; i < numLanguages; i++)
		{
            StringTranslations[baseID].Add(new Dictionary<string, string>());

			int languageLength = ReverseInt(dis.ReadInt32());
			// Skips the language name, stored as languageLength two-byte units.
			dis.ReadBytes(languageLength * 2);

			// Read all of the translations
			for (int j = 0; j < polatiyalsLength; j++)
			{
				string str2 = DeSerializeString2(dis);
				// Translations follow the string table order, so the j-th entry of each language
				// pairs with the j-th ID.
				StringTranslations[baseID][i].Add(polatiyals[j], str2);
			}

			int numLocalePhrases = ReverseInt(dis.ReadInt32());
			for (int j = 0; j < numLocalePhrases; j++)
			{
				// Each locale phrase is a length-prefixed block that is skipped.
				int k = ReverseInt(dis.ReadInt32());
				dis.ReadBytes(k);
			}
		}
	}

	public static void nextLanguage()
	{
        // Wraps to 0 after the last language, so with 3 languages index 2 becomes 0; numLanguages
        // comes from the pack read most recently.
        currentLanguageID = (currentLanguageID + 1) % numLanguages;
    }
}
