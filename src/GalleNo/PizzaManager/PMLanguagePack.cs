/*
 * Parses a binary language pack and keeps only the selected language's translations in a shared
 * dictionary keyed by string ID, then serves lookups from it. Create must run before
 * GetTranslatedString, which otherwise returns a placeholder. Counts and lengths are stored
 * big-endian, so they pass through ReverseInt or ReverseShort.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

namespace GalleNo.PizzaManager
{
	public static class PMLanguagePack
	{
		static int numLanguages = 0;
		static int currentLanguageID = -1;

		static Dictionary<string, string> StringTranslations;

		const int MAX_STRING_LETTERS = 512 * 3;
		static byte[] byteBuffer = new byte[MAX_STRING_LETTERS];


		/// <summary>
		/// Disposing the reader also closes langPack, so a stream can be parsed only once. A load
		/// that throws is only logged, and currentLanguageID then keeps its old value.
		/// </summary>
		static public void Create(MemoryStream langPack, int selectedLanguage){
			try
			{
				using (BinaryReader langReader = new BinaryReader(langPack))
				{
					DeserializeLanguagePack (langReader, selectedLanguage);
				}
				currentLanguageID = selectedLanguage;
			}
			catch (Exception e)
			{
				Debug.Log ("Error when loading lang pack!");
				Debug.Log (e.StackTrace);
			}

		}


		/// <summary>
		/// A missing ID makes the indexer throw KeyNotFoundException; it is caught and the raw ID
		/// is returned, so untranslated keys show as their IDs.
		/// </summary>
		public static string GetTranslatedString(string stringID){
			if (StringTranslations == null) {
				Debug.Log ("Must use Create() method first!");
				return "NO_LANG";
			} 
				
			try{
				return StringTranslations[stringID];
			}
			catch(System.Exception e){
				Debug.Log ("Exception when taking string: " + currentLanguageID + "," + stringID + ",");
				return stringID;
			}
				
		}

		/// <summary>
		/// Swaps the bytes on little-endian hosts so big-endian data reads correctly, e.g. 0x4100
		/// as read becomes 0x0041.
		/// </summary>
		static int ReverseShort (short val)
		{
			byte[] conv = BitConverter.GetBytes (val);
			if (BitConverter.IsLittleEndian) {
				byte b;
				int end = conv.Length - 1;
				for (int i = 0; i < conv.Length / 2; ++i)
				{
					b = conv [i];
					conv [i] = conv [end];
					conv [end] = b;
					end--;
				}
			}
			return BitConverter.ToInt16 (conv, 0);
		}

		static int ReverseInt (int val)
		{
			byte[] conv = BitConverter.GetBytes (val);
			if (BitConverter.IsLittleEndian) {
				byte b;
				int end = conv.Length - 1;
				for (int i = 0; i < conv.Length / 2; ++i)
				{
					b = conv [i];
					conv [i] = conv [end];
					conv [end] = b;
					end--;
				}
			}
			return BitConverter.ToInt32 (conv, 0);
		}


		
		/// <summary>
		/// String IDs are stored as a big-endian byte length followed by that many UTF-8 bytes.
		/// </summary>
		static string DeSerializeString(BinaryReader dis)
		{
			int stringLength = ReverseInt(dis.ReadInt32());
			byteBuffer = dis.ReadBytes (stringLength);
			return Encoding.UTF8.GetString(byteBuffer, 0, byteBuffer.Length);
		}

		/// <summary>
		/// Translations are stored as a big-endian count of UTF-16 code units, and each unit is
		/// also big-endian.
		/// </summary>
		static string DeSerializeString2(BinaryReader dis)
		{
			int stringLength = ReverseInt( dis.ReadInt32());
			string value = string.Empty;
			for (int i = 0; i < stringLength; ++i)
			{
				value += (char)ReverseShort(dis.ReadInt16());
			}

			return value;
		}


		
		
		/// <summary>
		/// After the ID list, each language has a name, one translation per ID in ID order, and a
		/// block of extra strings. Only the language at index selectedLanguage is decoded; the
		/// others are skipped by length. The int on each side of an ID is read without swapping and
		/// discarded. A duplicate ID makes Add throw, which ends the load.
		/// </summary>
		static void DeserializeLanguagePack(BinaryReader dis, int selectedLanguage){
			//StringList
			int numStrings = ReverseInt(dis.ReadInt32());
			Debug.Log ("Number of stringIDs = " + numStrings);
			List<string> StringList = new List<string> ();
			for (int i = 0; i < numStrings; i++) {
				int index = dis.ReadInt32();
				string str = DeSerializeString (dis);
				Debug.Log ("String: " + str);
				StringList.Add (str);
				int state = dis.ReadInt32();
			}

			//StringTranslations 
			numLanguages = ReverseInt(dis.ReadInt32());
			Debug.Log ("Number of languages = " + numLanguages);
			StringTranslations = new Dictionary<string, string> ();
			for (int i = 0; i < numLanguages; i++) {
				int langNameLength = ReverseInt(dis.ReadInt32());
				dis.ReadBytes (langNameLength * 2);

				for (int j = 0; j < numStrings; j++) {
					if (selectedLanguage == i) {
						string value = DeSerializeString2 (dis);
						Debug.Log ("Translated string: " + value);
						StringTranslations.Add (StringList [j], value);
					} else {
						int valueLength = ReverseInt(dis.ReadInt32 ());
						byte[] chars = dis.ReadBytes (valueLength * 2);
					}
				}

				int numExtra = ReverseInt(dis.ReadInt32 ());
				for (int j = 0; j < numExtra; j++) {
					int valueLength = ReverseInt(dis.ReadInt32 ());
					byte[] trans = dis.ReadBytes (valueLength);
				}
			}

		}
	

		public static string news = null;
		public static string newsHeader = null;
	
	}


}
