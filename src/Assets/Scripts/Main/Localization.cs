/*
 * Looks up display strings by key from an XML text asset loaded through Resources. It keeps one
 * dictionary for the selected language and a second for English, which is used as a fallback.
 * CreateContent parses the asset and hands the relevant node to AddContent, which fills both
 * dictionaries together. This happens lazily when a lookup finds a dictionary empty, and again
 * whenever SetLanguage changes the language code. SetLanguage accepts a code string or a Unity
 * SystemLanguage, which LanguageEnumToString maps to a supported code, with English as the
 * catch-all; all state is static, so every caller shares one selected language.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Localization
{
	/// <summary>
	/// Language codes; these strings must match the element names used for each language inside a
	/// TextKey entry of the XML asset, because AddContent compares node names against them.
	/// </summary>
	public const string LANGUAGE_ENGLISH = "EN";
	public const string LANGUAGE_SIMPLIFIED_CHINESE = "CN";
	public const string LANGUAGE_JAPANESE = "JP";
	public const string LANGUAGE_FRENCH = "FR";
	public const string LANGUAGE_GERMAN = "GE";
	public const string LANGUAGE_ITALY = "IT";
	public const string LANGUAGE_KOREA = "KR";
	public const string LANGUAGE_RUSSIA = "RU";
	public const string LANGUAGE_SPANISH = "SP";
	public const string LANGUAGE_DEFAULT = LANGUAGE_ENGLISH;

	//Nodes within our xml data file
	const string CONTENT_FILE_NAME = "LocalizationText";
	const string XML_NODE_KEY = "TextKey";
	const string XML_ATTRIBUTE_NAME = "name";
	/// <summary>
	/// Appended to a key's name and stored as its value when the key appears twice for the same
	/// language, so the duplicate shows on screen instead of either translation.
	/// </summary>
	const string ALERT_DUMPLACATION = @" has been found multiple times in the XML allowed only once!";
	/// <summary>
	/// Appended after the key when neither dictionary has it, so a missing key "Play" shows as
	/// "Play No Text defined" (the leading space separates the two).
	/// </summary>
	const string ALERT_KEY_MISSING = @" No Text defined";

	/// <summary>
	/// Translations for the selected language and for English, both keyed by the TextKey name
	/// attribute and emptied and refilled together by CreateContent.
	/// </summary>
	static IDictionary<string, string> _content = new Dictionary<string, string>();
	static IDictionary<string, string> _defaultContent = new Dictionary<string, string>();

	static string _language = LANGUAGE_DEFAULT;
    private static string Language { //the language used for localization
        get { //return the selected language
            return _language;
        }
        // Rebuilding only on an actual change avoids reparsing the XML when the same language is
        // set again; since Language is private, SetLanguage is the only way to reach this setter.
        set { //set the language used, create content base on the language
            if (_language != value) {
                _language = value;
				CreateContent();
            }
        }
    }
   
	/// <summary>
	/// Tries the selected language, then English, then falls back to the key plus a marker.
	/// TryGetValue leaves strReturn null when the key is absent, which the null checks rely on; a
	/// key that is present with empty text returns the empty string and does not fall back.
	/// </summary>
	public static string GetText(string key) {
		string strReturn = string.Empty;
		Content.TryGetValue(key,out strReturn);
		if (strReturn==null) {
			DefaultContent.TryGetValue(key,out strReturn);
			if (strReturn==null) {
				return key+ALERT_KEY_MISSING;
			}				
		}//else returns strReturn
		return strReturn;
	}

	public static string GetLanguage () {
		return Localization.Language;
	}

	/// <summary>
	/// Only Chinese or ChineseSimplified, French, German, Italian, Japanese, Korean, Russian and
	/// Spanish get their own code; every other value, including ChineseTraditional, Unknown and
	/// anything not listed, yields English.
	/// </summary>
	public static string LanguageEnumToString (SystemLanguage pEnum) {
		switch(pEnum) {
		case SystemLanguage.Afrikaans:
		case SystemLanguage.Arabic:
		case SystemLanguage.Basque:
		case SystemLanguage.Belarusian:
		case SystemLanguage.Bulgarian:
		case SystemLanguage.Catalan:
			return LANGUAGE_ENGLISH;
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
			return LANGUAGE_SIMPLIFIED_CHINESE;
		case SystemLanguage.Czech:
		case SystemLanguage.Danish:
		case SystemLanguage.Dutch:
		case SystemLanguage.English:
		case SystemLanguage.Estonian:
		case SystemLanguage.Faroese:
		case SystemLanguage.Finnish:
			return LANGUAGE_ENGLISH;
		case SystemLanguage.French:
			return LANGUAGE_FRENCH;
		case SystemLanguage.German:
			return LANGUAGE_GERMAN;
		case SystemLanguage.Greek:
		case SystemLanguage.Hebrew:
		case SystemLanguage.Icelandic:
		case SystemLanguage.Indonesian:
			return LANGUAGE_ENGLISH;
		case SystemLanguage.Italian:
			return LANGUAGE_ITALY;
		case SystemLanguage.Japanese:
			return LANGUAGE_JAPANESE;
		case SystemLanguage.Korean:
			return LANGUAGE_KOREA;
		case SystemLanguage.Latvian:
		case SystemLanguage.Lithuanian:
		case SystemLanguage.Norwegian:
		case SystemLanguage.Polish:
		case SystemLanguage.Portuguese:
		case SystemLanguage.Romanian:
			return LANGUAGE_ENGLISH;
		case SystemLanguage.Russian:
			return LANGUAGE_RUSSIA;
		case SystemLanguage.SerboCroatian:
		case SystemLanguage.Slovak:
		case SystemLanguage.Slovenian:
			return LANGUAGE_ENGLISH;
		case SystemLanguage.Spanish:
			return LANGUAGE_SPANISH;
		case SystemLanguage.Swedish:
		case SystemLanguage.Thai:
		case SystemLanguage.Turkish:
		case SystemLanguage.Ukrainian:
		case SystemLanguage.Vietnamese:
		case SystemLanguage.ChineseTraditional:
		case SystemLanguage.Unknown:
			return LANGUAGE_ENGLISH;
		default:
			break;
		}
		return LANGUAGE_ENGLISH;
	}
	/// <summary>
	/// Converts the system language and routes it through the string overload, so both overloads
	/// share the change check in the Language setter.
	/// </summary>
	public static void SetLanguage(SystemLanguage language) {
		SetLanguage(Localization.LanguageEnumToString(language));
	}
	
    public static void SetLanguage(string language) {
        Language = language;
    }

    /// <summary>
    /// An empty dictionary is treated as not yet loaded, so a language with no entries in the asset
    /// causes the XML to be reparsed on every lookup.
    /// </summary>
    static IDictionary<string, string> Content {
        get {
            if (_content == null || _content.Count == 0) {
                Localization.CreateContent();
            }
            return _content;
        }
    }

    static IDictionary<string, string> DefaultContent {
        get {
            if (_defaultContent == null || _defaultContent.Count == 0) {
                Localization.CreateContent();
            }
            return _defaultContent;
        }
    }

    /// <summary>
    /// Same lazy load as the Content property, returning the selected-language dictionary.
    /// </summary>
    static IDictionary<string,string> GetContent () {	
        if (_content == null || _content.Count == 0) {
            Localization.CreateContent();
        }
        return _content;
    }
	
	/// <summary>
	/// For each TextKey child, reads its name attribute and stores the inner text of any language
	/// child named like the current code in _content, and of any child named "EN" in
	/// _defaultContent. When the selected language is English, both checks match the same node, so
	/// both dictionaries receive the same text.
	/// </summary>
	static void AddContent(XmlNode xNode) {
		foreach (XmlNode childNode in xNode.ChildNodes) {		
			if (childNode.LocalName==XML_NODE_KEY) {
				string strTranslations = string.Empty;
				// GetNamedItem returns null when the name attribute is absent, so reading Value
				// requires every TextKey to carry it.
				string strName = childNode.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME).Value;
				foreach (XmlNode strLanguageNode in childNode.ChildNodes) {										
					if (strLanguageNode.LocalName==_language) {
                        strTranslations = string.IsNullOrEmpty(strLanguageNode.InnerText)?string.Empty:strLanguageNode.InnerText;

						//Somehow the dictionary contains the same key more than once - probably
						//due to duplicate entries in the xml, so I'm catching that here
						if (_content.ContainsKey(strName)) {							
							// Remove followed by Add replaces the stored value; Add alone would
							// throw on the existing key.
							_content.Remove(strName);
							_content.Add(strName,strName+ALERT_DUMPLACATION);
						} else {
							_content.Add(strName,strTranslations);				
						}							
					}
					if (strLanguageNode.LocalName=="EN") {
                        strTranslations = string.IsNullOrEmpty(strLanguageNode.InnerText) ? string.Empty : strLanguageNode.InnerText;

                        //Somehow the dictionary contains the same key more than once - probably
                        //due to duplicate entries in the xml, so I'm catching that here
                        if (_defaultContent.ContainsKey(strName))
                        {							
							_defaultContent.Remove(strName);
							_defaultContent.Add(strName,strName+ALERT_DUMPLACATION);
						} else {
							_defaultContent.Add(strName,strTranslations);	
						}
					}
				}
			}		
		}
	}	

    /// <summary>
    /// On a parse error it logs and returns before clearing, so the previous dictionaries stay in
    /// place. Clearing must come before filling, because AddContent treats any key already present
    /// as a duplicate.
    /// </summary>
    static void CreateContent() {
        TextAsset asset = (TextAsset)Resources.Load(Localization.CONTENT_FILE_NAME, typeof(TextAsset));
        XmlDocument xmlDoc = new XmlDocument(); 
        try {
            xmlDoc.LoadXml(asset.text);
        } catch(System.Exception err) {
			Debug.LogError(err);
			return;
        }
        if (_content != null) {
            _content.Clear();
        }
        if (_defaultContent != null) {
 			_defaultContent.Clear();
 		}

		// Takes the document's second child and then that node's first child as the container of
		// TextKey elements; with a leading XML declaration, the second child is the root element.
		XmlNode strNodeLocalization = xmlDoc.ChildNodes.Item(1).ChildNodes.Item(0);				
		AddContent(strNodeLocalization);		
	}		
}
