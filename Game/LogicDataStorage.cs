/*
 * Reads plist XML text assets from Resources into lookup tables. The base class loads an asset by
 * path, wraps it in a PList and passes it to the subclass's Load(PList). MinionStorage maps
 * integer keys to a character id and a price. StringBagStorage chooses a language file from the
 * system language and maps hashed keys to strings.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Data;
using PelbeLor.Library;
using System.Xml;
using System.IO;

public abstract class LogicDataStorageBase : ILogicDataStorage
{
	public abstract void Load (PList plist);
	
	public void Load (string path)
	{
		TextAsset textAsset = Resources.Load (path, typeof(TextAsset)) as TextAsset;
		MemoryStream stream = new MemoryStream (textAsset.bytes);
		XmlReaderSettings settings = new XmlReaderSettings ();
		// DTD processing is allowed because plist files normally begin with a DOCTYPE. The null
		// resolver stops the external DTD from being fetched.
		settings.ProhibitDtd = false;
		settings.XmlResolver = null;
		Load (new PList (XmlReader.Create (stream, settings)));
	}
}

public class MinionStorage : LogicDataStorageBase
{
	Dictionary<int, MinionData> m_minionDataPack;

	public MinionStorage (string path)
	{
		string filename = "Ninja";
		Load (path + filename);
	}

	public override void Load (PList plist)
	{		
		m_minionDataPack = new Dictionary<int, MinionData> ();
		
		foreach (KeyValuePair<string, object> kv in plist) {
			// Every top-level key must be an integer string. A non-numeric key throws, and so does
			// a repeated key on Add.
			int key = int.Parse (kv.Key);
			MinionData data = MinionData.LoadFromPlist ((PList)kv.Value);
			m_minionDataPack.Add (key, data);
		}
	}

	public string GetRealId (int key)
	{
		// An unknown key falls back to "01", and a one-character id is padded, so "3" becomes
		// "03".
		if (false == m_minionDataPack.ContainsKey (key)) {
			return "01";
		}
		
		MinionData minionData = m_minionDataPack [key];
		if (minionData.minionId.Length == 1) {
			return "0" + minionData.minionId;
		}
		return m_minionDataPack [key].minionId;
	}

	public int GetPrice (int key)
	{
		// A missing key gets a price of 1 instead of throwing.
		if (false == m_minionDataPack.ContainsKey (key)) {
			return 1;
		}
		return m_minionDataPack [key].price;
	}
}

public class MinionData
{
	public string minionId;
	public int price;

	public static MinionData LoadFromPlist (PList plist)
	{
		MinionData minionData = new MinionData ();
		minionData.minionId = (string)plist ["ninjaID"];
		minionData.price = (int)plist ["price"];

		return minionData;
	}
}

public class StringBagStorage : LogicDataStorageBase
{
	Dictionary<int, string> m_plistFileName;
	Dictionary<int, string> m_languagePack;
	PList m_plist;

	public StringBagStorage (string path)
	{
		m_plistFileName = new Dictionary<int, string> ();
		m_plistFileName.Add ((int)Country.Language.English, "StringBag_en");
		m_plistFileName.Add ((int)Country.Language.Korean, "StringBag_ko");
		m_plistFileName.Add ((int)Country.Language.Spanish, "StringBag_es");
		m_plistFileName.Add ((int)Country.Language.Chinese0, "StringBag_cn0");
		m_plistFileName.Add ((int)Country.Language.Chinese1, "StringBag_cn1");
		m_plistFileName.Add ((int)Country.Language.Japanese, "StringBag_jp");
		m_plistFileName.Add ((int)Country.Language.Thai, "StringBag_th");

		string filepath = path;
		// Languages with no file entry fall back to English.
		if (m_plistFileName.ContainsKey (Country.GetSystemLanguage ())) {
			filepath += m_plistFileName [Country.GetSystemLanguage ()];
		} else {
			filepath += m_plistFileName [(int)Country.Language.English];
		}

		Load (filepath);
	}

	public override void Load (PList plist)
	{
		m_languagePack = new Dictionary<int, string> ();
		foreach (KeyValuePair<string, object> kv in plist) {
			// Keys are stored by their string hash code, so GetString must hash keys the same way
			// to find them. Two keys with equal hashes throw on Add.
			m_languagePack.Add (kv.Key.GetHashCode (), (string)kv.Value);
		}
	}
	
	public void ReLoad (int language)
	{
		// The language must be one of the seven registered above, or the lookup throws. The newly
		// loaded table replaces the old one.
		string path = "LogicData/" + m_plistFileName [language];
		Load (path);
	}
	
	public string GetString (string key)
	{
		int keyHash = key.GetHashCode ();
		if (!m_languagePack.ContainsKey (keyHash)) {
			return string.Empty;
		}
		return m_languagePack [keyHash];
	}
	
	public string GetString (string key, string item)
	{
		// A missing key gives an empty format string, so the result is empty.
		return string.Format (GetString (key), item);
	}
}
