/*
 * Builds the text table once, when GetInstance is first read, and GetValue only looks keys up in
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Localization.txt ("key=value" lines, '#' comments), read at first use.
/// </summary>
public class LocalizationManager
{
    private static LocalizationManager instance;
    private Dictionary<string, string> texts = new Dictionary<string, string>();

    public static LocalizationManager GetInstance
    {
        get
        {
            if (instance == null)
                instance = new LocalizationManager();
            return instance;
        }
    }

    private LocalizationManager()
    {
        // Lines are split on '\n' only; Trim then drops a trailing '\r' from files with Windows
        // line ends.
        foreach (string raw in Resources.Load<TextAsset>("Localization").text.Split('\n'))
        {
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            if (line.Length == 0 || line[0] == '#' || eq < 0)
                continue;
            // Only the first '=' splits, so "a=b=c" gives key "a" and text "b=c". A repeated key
            // keeps its last text.
            texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
    }

    // 找不到时返回键本身
    public string GetValue(string key)
    {
        string value;
        return texts.TryGetValue(key, out value) ? value : key;
    }
}
