/*
 * Looks up translated strings by id. On the first lookup, either getter reads the "localization"
 * text asset from Resources and stores one s_loc per "loc" element, keyed by its id attribute.
 * get(id) picks the column for default_language, which is captured once from
 * Application.systemLanguage. get(id, language) does the same for a language the caller passes in.
 * Languages without a column fall back to English.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;

//скрипт локализации
//в core/resources добавить в локализацию хмл документ с локализацией и задать ИД для элемента которых необходимо локализовать
//стркои локализации должны быть уникальными
//таблица локализации приватная потому что не должна быть доступна для изменения в runtime

public static class loc
{

    /// <summary>
    /// Holds one entry: its id plus one string per supported language; a missing attribute leaves
    /// that language null.
    /// </summary>
    public struct s_loc
    {
        public string id, rus_st, eng_st, che_st, germ_st, ispan_st, port_st, slovak_st, ukr_st;
    }
    /// <summary>
    /// Scratch entry reused for every element; because s_loc is a struct, Add stores a copy, so
    /// later writes don't alter earlier entries.
    /// </summary>
    static s_loc l;
    static Dictionary<string,s_loc> localization;
    static bool isLoad=false;
  //язык по дефолту
   public static SystemLanguage default_language = Application.systemLanguage;
 
    /// <summary>
    /// Each call builds a fresh dictionary. A duplicate id makes Add throw, and a missing id gives
    /// a null key that also throws, so the load stops at that element.
    /// </summary>
    public static void load_localization()
    {
        localization = new Dictionary<string, s_loc>();
		string txt = Resources.Load<TextAsset>("localization").ToString();
		XmlDocument ReadFile = new XmlDocument ();
		ReadFile.XmlResolver = null;
		// LoadXml throws on malformed XML before any entry is read by the streaming reader below.
		ReadFile.LoadXml (txt);
		XmlTextReader reader = new XmlTextReader (new StringReader (txt));
		// With a null resolver, external DTDs and entities are not fetched while reading.
		reader.XmlResolver = null;
		while (reader.Read()) {
			
			// Name is also "loc" on a closing tag, where every attribute is null, so entries must
			// be written as self-closing elements.
			if (reader.Name == "loc") {
				string idd = reader.GetAttribute ("id");
				string ru = reader.GetAttribute ("rus");
				string en = reader.GetAttribute ("en");
				string che = reader.GetAttribute ("che");
				string ger = reader.GetAttribute ("germ");
				string isp = reader.GetAttribute ("ispan");
				string por = reader.GetAttribute ("port");
				string slov = reader.GetAttribute ("slovak");
				string ukr = reader.GetAttribute ("ukr");
                    //изменяем загруженную локализацию на получнную из локализации
				l.id = idd;
				l.rus_st = ru;
				l.eng_st = en;
				l.che_st = che;
				l.germ_st = ger;
				l.ispan_st = isp;
				l.port_st = por;
				l.slovak_st = slov;
				l.ukr_st = ukr;
                //Добавляем в таблицу локализации изменённую локализацию
                localization.Add(l.id, l);
			}
			// This is set on every node inside the loop, so it becomes true as soon as the first
			// node is read, not after the whole file.
			isLoad = true;
		}
    }
 
   //возвращает строку в зависимости от языка, который определяется при старте сцены
    public static string get(string id)
    {
        if (!isLoad)
        {
            load_localization();
        }
        string st = string.Empty;
        // Only this overload guards the key; it returns the marker "-noKeyLoc-" instead of
        // throwing.
        if(!localization.ContainsKey(id))
        {
            return "-noKeyLoc-";
        }
        // The language is fixed at static initialization; for example, French matches no case and
        // returns eng_st.
        switch (default_language)
        {
            case SystemLanguage.Russian:
                s_loc temp_loc = localization[id];
                st = temp_loc.rus_st;
                break;
            case SystemLanguage.English:
                s_loc temp_loc1 = localization[id];
                st = temp_loc1.eng_st;
                break;
            case SystemLanguage.Czech:
                s_loc temp_loc2 = localization[id];
                st = temp_loc2.che_st;
                break;
            case SystemLanguage.German:
                s_loc temp_loc3 = localization[id];
                st = temp_loc3.germ_st;
                break;
            case SystemLanguage.Spanish:
                s_loc temp_loc4 = localization[id];
                st = temp_loc4.ispan_st;
                break;
            case SystemLanguage.Portuguese:
                s_loc temp_loc5 = localization[id];
                st = temp_loc5.port_st;
                break; 
            case SystemLanguage.Slovak:
                s_loc temp_loc6 = localization[id];
                st = temp_loc6.slovak_st;
                break;
             case SystemLanguage.Ukrainian:
                s_loc temp_loc7 = localization[id];
                st = temp_loc7.ukr_st;
                break;

            default  :
                st = localization[id].eng_st;
                 break;
        }
        return st;
    }
   //так же но получает локализацию для указанного языка
    //проксирует язык
    public static string get(string id, SystemLanguage language)
    {
        if (!isLoad)
        {
            load_localization();
        }
        string st = string.Empty; 
        // No key check here: an unknown id throws KeyNotFoundException from the dictionary
        // indexer.
        switch (language)
        {
            case SystemLanguage.Russian:
                s_loc temp_loc = localization[id];
                st = temp_loc.rus_st;
                break;
            case SystemLanguage.English:
                s_loc temp_loc1 = localization[id];
                st = temp_loc1.eng_st;
                break;
            case SystemLanguage.Czech:
                s_loc temp_loc2 = localization[id];
                st = temp_loc2.che_st;
                break;
            case SystemLanguage.German:
                s_loc temp_loc3 = localization[id];
                st = temp_loc3.germ_st;
                break;
            case SystemLanguage.Spanish:
                s_loc temp_loc4 = localization[id];
                st = temp_loc4.ispan_st;
                break;
            case SystemLanguage.Portuguese:
                s_loc temp_loc5 = localization[id];
                st = temp_loc5.port_st;
                break; 
            case SystemLanguage.Slovak:
                s_loc temp_loc6 = localization[id];
                st = temp_loc6.slovak_st;
                break;
             case SystemLanguage.Ukrainian:
                s_loc temp_loc7 = localization[id];
                st = temp_loc7.ukr_st;
                break;
            default:

				st = localization[id].eng_st;
                break;
        }
		return st;
    }
   
}
