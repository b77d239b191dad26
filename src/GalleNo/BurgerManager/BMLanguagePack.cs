/*
 * Loads a binary language pack and keeps only the chosen language's translations in a static
 * dictionary that GetTranslatedString serves. Numbers in the pack are big-endian. IDs are stored
 * as UTF-8 and translations as UTF-16 code units. Create must be called first: before that,
 * lookups return "NO_LANG", and a missing key returns the ID itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace GalleNo.BurgerManager
{
	public static class BMLanguagePack
	{
		private static Dictionary<string, string> StringTranslations;
		
		private static int numLanguages = 0;
		private static int currentLanguageID = -1;
		
		private const int MAX_STRING_LETTERS = 1536;
		private static byte[] byteBuffer = new byte[MAX_STRING_LETTERS];
		
		public static void Create(MemoryStream langPack, int selectedLanguage)
		{
			try 
			{
				// Use BinaryReader to deserialize the language pack.
				using (BinaryReader reader = new BinaryReader(langPack))
				{
					DeserializeLanguagePack(reader, selectedLanguage);
				}
				// This is set only if reading didn't throw. The dictionary is created partway
				// through reading, so after an exception it may hold only some entries.
				currentLanguageID = selectedLanguage;
			}
			catch (Exception e)
			{
				Debug.Log("Error when loading lang pack!");
				Debug.Log(e.StackTrace);
			}
		}

		public static string GetTranslatedString(string stringID)
		{
			if(StringTranslations == null)
			{
				Debug.Log("Must use Create() method first!");
				return "NO_LANG";
			}
			try
			{
				// A missing key throws KeyNotFoundException; the catch below turns that into the
				// ID itself.
				return StringTranslations[stringID];
			}
			catch(Exception)
			{
				Debug.Log("Exception when taking string: " + currentLanguageID + "," + stringID + ",");
				return stringID;
			}
		}
		
	  public static string news = null;
	  public static string newsHeader = null;

		/// <summary>
		/// BinaryReader reads little-endian. On a little-endian host the bytes are reversed to get
		/// the big-endian value the pack stores.
		/// </summary>
		private static Int32 ReverseShort(Int16 val)
		{
			Byte[] intAsBytes = BitConverter.GetBytes(val);
	
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(intAsBytes);
			}
	
			return BitConverter.ToInt16(intAsBytes,0);
		}
	
		/// <summary>
		/// For example, bytes 00 00 00 05 read as 0x05000000 and become 5 after the reversal.
		/// </summary>
		private static Int32 ReverseInt(Int32 val)
		{
			Byte[] intAsBytes = BitConverter.GetBytes(val);
		
			if (BitConverter.IsLittleEndian)
			{
			Array.Reverse(intAsBytes);
			}
		
			return BitConverter.ToInt32(intAsBytes,0);
		}
		
		private static string DeSerializeString(BinaryReader dis)
		{
		    
		    // The length prefix counts bytes. byteBuffer is replaced by the array ReadBytes
		    // returns, so its length equals the number of bytes actually read.
		    int stringLength = ReverseInt(dis.ReadInt32());
		    byteBuffer = dis.ReadBytes(stringLength);
		    
		    return Encoding.UTF8.GetString(byteBuffer, 0, byteBuffer.Length);
		}
		
		private static string DeSerializeString2(BinaryReader dis)
		{
			// n counts UTF-16 code units. Each one is a big-endian short that is cast to a char.
			int n = ReverseInt(dis.ReadInt32());
			
			string res = string.Empty;
			
			for(int i = 0; i < n; i++)
		    {
		       res += (char) ReverseShort(dis.ReadInt16());
		    }
		    
		    return  res;
		}
		
		private static void DeserializeLanguagePack(BinaryReader dis, int selectedLanguage)
		{
			// The header is the ID count. Then each ID is an ignored int, a length-prefixed UTF-8
			// string and another ignored int.
			int numStringIDs = ReverseInt(dis.ReadInt32());
			Debug.Log("Number of stringIDs = " + numStringIDs);
			
			List<string> stringIDs = new List<string>();
			
			for( int i = 0; i < numStringIDs; i++)
		    {
				dis.ReadInt32();
				string strID = DeSerializeString(dis);
				
				Debug.Log("String: " + strID);
				
				stringIDs.Add(strID);				
				dis.ReadInt32();
		    }
			
			numLanguages = ReverseInt(dis.ReadInt32());
		    Debug.Log("Number of languages = " + numLanguages);
		    
		    StringTranslations = new Dictionary<string, string>();

		    for( int i = 0; i < numLanguages; i++)
		    {
				// The language code length is counted in 2-byte units, and the code itself is
				// skipped.
				int iso3LangCodeLength = ReverseInt(dis.ReadInt32());
				dis.ReadBytes(iso3LangCodeLength * 2);

				for( int j = 0;  j < numStringIDs; j++)
				{
					// Only the selected index is decoded. Other languages are skipped by their
					// length times 2 bytes, which keeps the reader aligned.
					if(selectedLanguage == i)
					{
						string translatedString = DeSerializeString2(dis);
						Debug.Log("Translated string: " + translatedString);
						// A duplicate ID makes Add throw, which aborts the whole load in Create's
						// catch.
						StringTranslations.Add(stringIDs[j], translatedString);						
					}
					else
					{
						int stringLength = ReverseInt(dis.ReadInt32());
		    			dis.ReadBytes(stringLength * 2);
					}					
				}
				
				// Each language ends with a count of marker blocks. Each block is a byte length
				// followed by that many bytes, and all of them are skipped.
				int nEndMarkers = ReverseInt(dis.ReadInt32());
				for( int j = 0; j < nEndMarkers; j++)
				{
					int singleEndMarker = ReverseInt(dis.ReadInt32());
					dis.ReadBytes(singleEndMarker);
				}
      		}      		
		}		
	}
}
