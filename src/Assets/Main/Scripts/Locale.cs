/*
 * Looks up translated UI text and regenerates the locale XML files it is read from. LoadLocaleData
 * parses the Text/LocaleData resource into a static dictionary. Each entry is keyed by GetKeyHash
 * of its Korean text and holds one string per language. GetText hashes the source string the same
 * way and picks the column for the device language. MakeXML and UpdateLocaleData rebuild XML files
 * under Assets/Main/Resources/Text, adding new source strings or merging one language's
 * translations. Init must run before Text or GetText, or every lookup returns an empty string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Security;
using Sysanex;

/// <summary>
/// Pairs a text with an int; LoadLocaleData stores each entry's Korean column as key and its hash
/// as value.
/// </summary>
public class KeyValue
{
	public string key;
	public int value;
}

public class Locale : Singleton<Locale> 
{
	/// <summary>
	/// Static, so every instance shares it. Each key maps to a 14-slot array in the column order
	/// MakeXML writes (English first, Korean second). GetText indexes it by (int)eSupportLanguage,
	/// so the enum order must match that column order.
	/// </summary>
	static Dictionary<int, string[]> dictLocale = new Dictionary<int, string[]>();
    /// <summary>
    /// Grows on every LoadLocaleData call, including the one MakeXML makes on its private
    /// dictionary, and is never cleared.
    /// </summary>
    static List<KeyValue> hashList = new List<KeyValue>();
    /// <summary>
    /// Korean makes UpdateLocaleData return at once; any other value picks both the file to merge
    /// and the column it overwrites.
    /// </summary>
    static eSupportLanguage updateLanguage = eSupportLanguage.Korean;

    /// <summary>
    /// Fills the shared dictionary. A second call logs every key as OverlapKey and leaves the
    /// dictionary as it was, but hashList gains a second copy of each entry.
    /// </summary>
    public void Init()
	{
		LoadLocaleData(dictLocale);
	}

	void MakeXML()
	{
		// A separate dictionary, so the arrays escaped below are not the ones GetText reads.
		var localeDictionary = new Dictionary<int, string[]>();
        LoadLocaleData(localeDictionary);

        string path = "Text/RawText";
        // Text/RawText is searched as plain text for Locale.Text("...") calls, so new strings can
        // be gathered from source pasted into it.
        TextAsset asset = (TextAsset)Resources.Load(path);
        string text = asset.ToString();
        
        List<string> textList = new List<string>();
        int offset = 0;
        string key = "Locale.Text(\"";
        while (true)
        {
            int start = text.IndexOf(key, offset);
            // IndexOf returns -1 once no further call pattern remains, which ends the scan.
            if (start == -1)
                break;

            // The string ends at the next quote-and-parenthesis. If none follows, end is -1 and
            // Substring throws.
            int end = text.IndexOf("\")", start);
            // The next search starts at the closing quote, so each call site is read once.
            offset = end;
            string str = text.Substring(start + key.Length, end - start - key.Length);
            // The verbatim literal matches the four characters backslash, r, backslash, n as typed
            // in source and turns them into a real line break.
            str = str.Replace(@"\r\n", System.Environment.NewLine);

            // Despite its name, this flag stays true only when the string has not been collected
            // yet, and only then is the string added.
            bool isDuplicate = true;
            for (int i = 0; i < textList.Count; i++)
            {
                if (textList[i] == str)
                {
                    isDuplicate = false;
                    break;
                }
            }

            if (isDuplicate)
                textList.Add(str);
        }

        List<int> keyList = new List<int>();
        string fileName = "Assets/Main/Resources/Text/Result.xml";
        // Opened with append set to false, so Result.xml is overwritten on each run. The relative
        // path resolves against the project folder.
        StreamWriter sw = new StreamWriter(fileName, false);
        sw.WriteLine("<resources>");

        // Every entry already in LocaleData is written back first, with all 14 columns escaped for
        // XML.
        foreach (KeyValuePair<int, string[]> pair in localeDictionary)
        {
            for (int k = 0; k < pair.Value.Length; k++)
                pair.Value[k] = SecurityElement.Escape(pair.Value[k]);
            string localeData = string.Format("\t<string name=\"{0}\">", pair.Key);
            localeData += string.Format("\r\n\t\t<string name=\"English\">{0}</string>", pair.Value[0]);
            localeData += string.Format("\r\n\t\t<string name=\"Korean\">{0}</string>", pair.Value[1]);
            localeData += string.Format("\r\n\t\t<string name=\"Japanese\">{0}</string>", pair.Value[2]);
            localeData += string.Format("\r\n\t\t<string name=\"ChineseSimplified\">{0}</string>", pair.Value[3]);
            localeData += string.Format("\r\n\t\t<string name=\"German\">{0}</string>", pair.Value[4]);
            localeData += string.Format("\r\n\t\t<string name=\"Russian\">{0}</string>", pair.Value[5]);
            localeData += string.Format("\r\n\t\t<string name=\"Portuguese\">{0}</string>", pair.Value[6]);
            localeData += string.Format("\r\n\t\t<string name=\"Polish\">{0}</string>", pair.Value[7]);
            localeData += string.Format("\r\n\t\t<string name=\"Spanish\">{0}</string>", pair.Value[8]);
            localeData += string.Format("\r\n\t\t<string name=\"French\">{0}</string>", pair.Value[9]);
            localeData += string.Format("\r\n\t\t<string name=\"Italian\">{0}</string>", pair.Value[10]);
            localeData += string.Format("\r\n\t\t<string name=\"Indonesian\">{0}</string>", pair.Value[11]);
            localeData += string.Format("\r\n\t\t<string name=\"Thai\">{0}</string>", pair.Value[12]);
            localeData += string.Format("\r\n\t\t<string name=\"Danish\">{0}</string>", pair.Value[13]);
            localeData += "\r\n\t</string>";
            sw.WriteLine(localeData);
        }

        for (int i = 0; i < textList.Count; i++)
        {
            bool isDuplicate = true;

            // Line breaks go back to the "/r/n" marker, the form LoadLocaleData stores and GetText
            // hashes, so the hash matches an existing key.
            string value = textList[i].Replace(System.Environment.NewLine, "/r/n");
            int hash = GetKeyHash(value);
            string[] dictValue;
            // A string already translated gets no new element. In that case the flag is false and
            // stays false through the check below.
            if (localeDictionary.TryGetValue(hash, out dictValue))
            {
                isDuplicate = false;
            }
            else
            {
                // A new element is named by the hash and has only the Korean column filled; the
                // other 13 columns are left empty for translators.
                string localeData = string.Format("\t<string name=\"{0}\">", hash);
                localeData += "\r\n\t\t<string name=\"English\"></string>";
                localeData += string.Format("\r\n\t\t<string name=\"Korean\">{0}</string>", SecurityElement.Escape(value));
                localeData += "\r\n\t\t<string name=\"Japanese\"></string>";
                localeData += "\r\n\t\t<string name=\"ChineseSimplified\"></string>";
                localeData += "\r\n\t\t<string name=\"German\"></string>";
                localeData += "\r\n\t\t<string name=\"Russian\"></string>";
                localeData += "\r\n\t\t<string name=\"Portuguese\"></string>";
                localeData += "\r\n\t\t<string name=\"Polish\"></string>";
                localeData += "\r\n\t\t<string name=\"Spanish\"></string>";
                localeData += "\r\n\t\t<string name=\"French\"></string>";
                localeData += "\r\n\t\t<string name=\"Italian\"></string>";
                localeData += "\r\n\t\t<string name=\"Indonesian\"></string>";
                localeData += "\r\n\t\t<string name=\"Thai\"></string>";
                localeData += "\r\n\t\t<string name=\"Danish\"></string>";
                localeData += "\r\n\t</string>";
                sw.WriteLine(localeData);
            }

            if (!isDuplicate)
            {
                for (int j = 0; j < keyList.Count; j++)
                {
                    if (keyList[j] == hash)
                    {
                        isDuplicate = false;
                        break;
                    }
                }
            }

            // Only strings that got a new element arrive here with the flag still true; they are
            // logged with their key and recorded in keyList.
            if (isDuplicate)
            {
                Debug.Log("key:" + hash + ",textList[i]:" + textList[i]);
                keyList.Add(hash);
            }
        }
        
        sw.WriteLine("</resources>");
        sw.Close();
    }
	/// <summary>
	/// Parses the Text/LocaleData resource into the given dictionary. Each outer string element is
	/// named by its hash and holds one child per language, in column order.
	/// </summary>
	void LoadLocaleData(Dictionary<int, string[]> dictLocale)
	{
		string path = "Text/LocaleData";
		TextAsset asset = (TextAsset)Resources.Load (path);
		XmlDocument doc = new XmlDocument ();
		doc.LoadXml (asset.text);
		// GetElementsByTagName returns nested elements too, so the per-language children named
		// English, Korean and so on come back alongside the outer ones.
		var strList = doc.GetElementsByTagName ("string");
		int index = 0;
		foreach (XmlNode node in strList) 
		{			
			int hash;
			int.TryParse (node.Attributes ["name"].Value, out hash);
			// Those child names do not parse as integers, so TryParse leaves 0 and they are
			// skipped here. A real key whose hash is 0 is skipped as well.
			if (hash == 0)
				continue;
			
			XmlNodeList childNodeList = node.ChildNodes;
			// Fixed at 14 columns; an element with more children throws IndexOutOfRangeException
			// below, and one with fewer leaves the rest null.
			string[] localeArray = new string[14];

			int i = 0;
			foreach (XmlNode childNode in childNodeList) 
            {
                // Line breaks are stored as the literal "/r/n" marker; GetText turns it back into
                // a line break before returning.
                localeArray[i] = childNode.InnerText.Replace(System.Environment.NewLine, "/r/n");
				// Column 1 is the Korean source text.
				if (i == 1)
					hashList.Add (new KeyValue() {key = localeArray[i], value = hash});
				i++;				
			}

			// For a repeated key the first element wins and each later one is only logged.
			if (dictLocale.ContainsKey (hash)) 
			{
				Debug.Log ("OverlapKey:" + hash);
			}
			else 
			{
				dictLocale.Add (hash, localeArray);
			}

			index++;
		}
	}
    /// <summary>
    /// Resources.Load returns null for a missing asset, so a missing path throws
    /// NullReferenceException here rather than returning null.
    /// </summary>
    XmlDocument GetXMLDoc(string path)
    {
        TextAsset asset = (TextAsset)Resources.Load(path);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(asset.text);
        return doc;
    }
    /// <summary>
    /// Merges one language's translations into the base data and writes the result to
    /// LocaleDataUpdate.xml. Per-language entries are matched to base entries by the hash of their
    /// Korean text.
    /// </summary>
    void UpdateLocaleData()
    {
        if (updateLanguage == eSupportLanguage.Korean)
            return;

        var localeUpdateDictionary = new Dictionary<int, string[]>();

        XmlDocument doc = null;
        XmlNodeList strList = null;

        // Japanese and ChineseSimplified have no file case here, so doc stays null and the method
        // returns below without writing anything.
        switch (updateLanguage)
        {
            case eSupportLanguage.English:
                doc = GetXMLDoc("Text/LocaleDataEn");
                break;
            case eSupportLanguage.German:
                doc = GetXMLDoc("Text/LocaleDataDe");
                break;
            case eSupportLanguage.Russian:
                doc = GetXMLDoc("Text/LocaleDataRu");
                break;
            case eSupportLanguage.Portuguese:
                doc = GetXMLDoc("Text/LocaleDataBr");
                break;
            case eSupportLanguage.Polish:
                doc = GetXMLDoc("Text/LocaleDataPl");
                break;
            case eSupportLanguage.French:
                doc = GetXMLDoc("Text/LocaleDataFr");
                break;
            case eSupportLanguage.Italian:
                doc = GetXMLDoc("Text/LocaleDataIt");
                break;
            case eSupportLanguage.Indonesian:
                doc = GetXMLDoc("Text/LocaleDataIn");
                break;
            case eSupportLanguage.Thai:
                doc = GetXMLDoc("Text/LocaleDataTh");
                break;
            case eSupportLanguage.Spanish:
                doc = GetXMLDoc("Text/LocaleDataSp");
                break;
            case eSupportLanguage.Danish:
                doc = GetXMLDoc("Text/LocaleDataDk");
                break;
        }

        if (doc == null)
            return;

        strList = doc.GetElementsByTagName ( "string" );

        foreach (XmlNode node in strList) 
        {           
            int hash;
            // The per-language file is keyed by its name attributes. Nested per-language children
            // again parse to 0 and are skipped.
            int.TryParse (node.Attributes ["name"].Value, out hash);
            if (hash == 0)
                continue;

            XmlNodeList childNodeList = node.ChildNodes;
            string[] localeArray = new string[14];

            int i = 0;
            foreach (XmlNode childNode in childNodeList) 
            {
                // Children beyond the 14th are logged and dropped. Since i no longer grows, every
                // later child is logged too.
                if (localeArray.Length <= i)
                {
                    Debug.Log("Over Array Text:" + childNode.InnerText);
                    continue;
                }
                localeArray[i] = childNode.InnerText;
                i++;
            }

            // Dictionary.Add throws ArgumentException if two elements share a name, which stops
            // the merge before any file is written.
            localeUpdateDictionary.Add(hash, localeArray);
        }
        
        // The base data is re-read from the resource rather than from dictLocale, so this works
        // without Init having run.
        doc = GetXMLDoc("Text/LocaleData");
        strList = doc.GetElementsByTagName("string");

        string fileName = "Assets/Main/Resources/Text/LocaleDataUpdate.xml";
        StreamWriter sw = new StreamWriter(fileName, false);
        sw.WriteLine("<resources>");

        foreach (XmlNode node in strList)
        {
            int index;
            int.TryParse(node.Attributes["name"].Value, out index);
            // The name attribute is used only to skip nested children; the key written out is
            // recomputed from the Korean text below.
            if (index == 0)
                continue;

            XmlNodeList childNodeList = node.ChildNodes;
            string[] localeArray = new string[14];

            int i = 0;
            int hash = 0;
            foreach (XmlNode childNode in childNodeList)
            {
                // Escaped backslash sequences in the text become the "/r/n" marker before hashing,
                // matching how keys are formed at lookup.
                localeArray[i] = childNode.InnerText.Replace("\\r\\n", "/r/n");
                if (i == 1)
                    hash = GetKeyHash(localeArray[i]);
                i++;
            }

            string[] updateValue;
            if (localeUpdateDictionary.TryGetValue(hash, out updateValue))
            {
                int updateIndex = (int)updateLanguage;
                // An empty cell in the per-language file keeps the base translation rather than
                // blanking it.
                if (updateValue[updateIndex] != string.Empty)
                {
                    localeArray[(int)updateLanguage] = updateValue[updateIndex];                    
                }
            }

            for (int k = 0; k < localeArray.Length; k++)
                localeArray[k] = SecurityElement.Escape(localeArray[k]);
            // Entries are written under the recomputed hash, so a base element whose name differs
            // from GetKeyHash of its Korean text is re-keyed in the output.
            string localeData = string.Format("\t<string name=\"{0}\">", hash);
            localeData += string.Format("\r\n\t\t<string name=\"English\">{0}</string>", localeArray[0]);
            localeData += string.Format("\r\n\t\t<string name=\"Korean\">{0}</string>", localeArray[1]);
            localeData += string.Format("\r\n\t\t<string name=\"Japanese\">{0}</string>", localeArray[2]);
            localeData += string.Format("\r\n\t\t<string name=\"ChineseSimplified\">{0}</string>", localeArray[3]);
            localeData += string.Format("\r\n\t\t<string name=\"German\">{0}</string>", localeArray[4]);
            localeData += string.Format("\r\n\t\t<string name=\"Russian\">{0}</string>", localeArray[5]);
            localeData += string.Format("\r\n\t\t<string name=\"Portuguese\">{0}</string>", localeArray[6]);
            localeData += string.Format("\r\n\t\t<string name=\"Polish\">{0}</string>", localeArray[7]);
            localeData += string.Format("\r\n\t\t<string name=\"Spanish\">{0}</string>", localeArray[8]);
            localeData += string.Format("\r\n\t\t<string name=\"French\">{0}</string>", localeArray[9]);
            localeData += string.Format("\r\n\t\t<string name=\"Italian\">{0}</string>", localeArray[10]);
            localeData += string.Format("\r\n\t\t<string name=\"Indonesian\">{0}</string>", localeArray[11]);
            localeData += string.Format("\r\n\t\t<string name=\"Thai\">{0}</string>", localeArray[12]);
            localeData += string.Format("\r\n\t\t<string name=\"Danish\">{0}</string>", localeArray[13]);
            localeData += "\r\n\t</string>";
            sw.WriteLine(localeData);
        }

        sw.WriteLine("</resources>");
        sw.Close();
    }

    // string.GetHashCode is the same in every run on Unity's Mono but not on .NET, so the LocaleData keys are this hash.
    static int GetKeyHash(string str)
    {
        // Multiplies by 31 and adds each char code; int arithmetic wraps on overflow. For "ab":
        // 0*31+97 = 97, then 97*31+98 = 3105. The empty string hashes to 0, which callers treat as
        // no key.
        int hash = 0;
        for (int i = 0; i < str.Length; i++)
            hash = hash * 31 + str[i];
        return hash;
    }

    /// <summary>
    /// Static shortcut through the singleton instance to GetText, used as Locale.Text("...") across
    /// the code.
    /// </summary>
    public static string Text(string key)
	{
		return Instance.GetText(key);
	}

	/// <summary>
	/// Returns the translation of a Korean source string for the device language. It falls back to
	/// the English column when that cell is empty, and returns an empty string when the text has no
	/// entry.
	/// </summary>
	public string GetText(string text)
	{
        // Real CRLF pairs become the "/r/n" marker so the hash matches the keys LoadLocaleData
        // stored.
        var str = text.Replace("\r\n", "/r/n");
        int hash = GetKeyHash(str);
        // A zero hash, as from an empty string, never looks anything up.
        if (hash != 0)
        {
            string[] result;
            if (dictLocale.TryGetValue(hash, out result))
            {
                var currentResult = result[(int)GetCurrentSupportLanguage()];
                // An empty cell means that language has no translation yet, so column 0 (English)
                // is returned instead.
                if (currentResult == string.Empty)
                    return result[0].Replace("/r/n", System.Environment.NewLine);

                return currentResult.Replace("/r/n", System.Environment.NewLine);
            }
            // Text missing from the data comes back as an empty string, not as the source text.
            return string.Empty;
        }
        
		return string.Empty;
	}

	/// <summary>
	/// Maps the device language reported by DataManager onto a supported column.
	/// </summary>
	public eSupportLanguage GetCurrentSupportLanguage()
	{
		switch (DataManager.GetSystemLanguage ()) 
		{
        case SystemLanguage.Korean:
            return eSupportLanguage.Korean;
        case SystemLanguage.Japanese:
            return eSupportLanguage.Japanese;
        case SystemLanguage.ChineseSimplified:
        // All three Chinese variants share the ChineseSimplified column.
        case SystemLanguage.ChineseTraditional:
        case SystemLanguage.Chinese:
            return eSupportLanguage.ChineseSimplified;
        case SystemLanguage.German:
            return eSupportLanguage.German;
        case SystemLanguage.Russian:
            return eSupportLanguage.Russian;
        case SystemLanguage.Portuguese:
            return eSupportLanguage.Portuguese;
        case SystemLanguage.Polish:
            return eSupportLanguage.Polish;
        case SystemLanguage.Spanish:
            return eSupportLanguage.Spanish;
        case SystemLanguage.French:
            return eSupportLanguage.French;
        case SystemLanguage.Italian:
            return eSupportLanguage.Italian;
        case SystemLanguage.Indonesian:
            return eSupportLanguage.Indonesian;
        case SystemLanguage.Thai:
            return eSupportLanguage.Thai;
        case SystemLanguage.Danish:
            return eSupportLanguage.Danish;
        // Unlisted system languages, and Korean only through its own case, fall back to English.
        default:
            return eSupportLanguage.English;
		}
	}

	/// <summary>
	/// Returns a two-letter code for the current language. Any language without a case here,
	/// Italian included, gets EN.
	/// </summary>
	public string GetCurrentSupportLanguageFlag()
	{
		switch (GetCurrentSupportLanguage ()) 
		{
		case eSupportLanguage.Korean:
			return "KR";
		case eSupportLanguage.Japanese:
			return "JP";
		case eSupportLanguage.ChineseSimplified:
			return "CN";
		case eSupportLanguage.German:
			return "DE";
		case eSupportLanguage.Russian:
			return "RU";
		case eSupportLanguage.Portuguese:
			return "BR";
		case eSupportLanguage.Polish:
			return "PL";
		case eSupportLanguage.Spanish:
			return "ES";
		case eSupportLanguage.French:
			return "FR";
        case eSupportLanguage.Indonesian:
            return "IN";
        case eSupportLanguage.Thai:
            return "TH";
        case eSupportLanguage.Danish:
            return "DK";
        default:
            return "EN";
        }
	}
}
