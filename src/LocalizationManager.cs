/*
 * Loads a CSV text asset into a table mapping key to language name to text, and serves lookups for
 * the current language. Awake sets Instance, Init must run before GetString, and Init sets
 * is_ready when it finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour {

    private const string KEY = "Keys";
    public static LocalizationManager Instance = null;
    public static bool is_ready = false;
    public TextAsset strings;
    public Dictionary <string, Dictionary<string, string>> languages;
       
    public void Init() 
    {
        var data = CSVReader.Read(strings);
        languages = new Dictionary<string, Dictionary<string, string>>();

        for (int i = 0; i < data.Count; i++) 
        {
            string key = data[i][KEY].ToString().Trim();

            // Rows whose key is empty or wrapped in square brackets, such as "[Menu]", are
            // skipped.
            if (key.Length == 0 || (key[0] == '[' && key[key.Length - 1] == ']')) 
            {  
                continue;
            }

            Dictionary<string, string> item = new Dictionary<string, string>();

            // Every column except Keys becomes a language entry, with both the column name and the
            // text trimmed.
            foreach (var pair in data[i]) 
            {
                if (pair.Key.Equals(KEY)) 
                {
                    continue;
                }

                item.Add(pair.Key.Trim(), pair.Value.ToString().Trim());

            }

            // The entry is stored under the trimmed key. A duplicate key makes Add throw.
            languages.Add(key, item);
        }

        is_ready = true;
    }

    public string GetString(string key) 
    {
        if (languages.ContainsKey(key))
        {
                if (Languages.Instance == null)
                {
                    print("Instance =null");
                }
            // Falls back to the English column when the current language has no entry; an unknown
            // key returns "####".
            if (languages[key].ContainsKey(Languages.Instance.GetLanguageName())) 
            {
                return languages[key][Languages.Instance.GetLanguageName()];
            }
            else
            {
                print("WARNING: Does not exist '" + Languages.Instance.GetLanguageName() + "' string for key '" + key + "'." );
                return languages[key]["English"];
            }
            
        }
        else 
        {
            print("WARNING: Does not exist key '" + key + "'");
            return "####";
        }
    }

    void Awake()
    {
        Instance = this;
    }

}
