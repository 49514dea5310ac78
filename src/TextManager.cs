using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The English strings, read once from Resources/strings_en.txt: one "key&lt;TAB&gt;text" a line,
/// "\n" in a text is a line break. A key that is missing reads as itself.
/// </summary>
public static class TextManager
{
    public class Strings
    {
        public Dictionary<string, string> texts = new Dictionary<string, string>();

        public string this[string key]
        {
            get
            {
                string s;
                return texts.TryGetValue(key, out s) ? s : key;
            }
        }
    }

    private static Strings _translate;

    public static Strings translate
    {
        get
        {
            if (_translate == null)
            {
                _translate = new Strings();
                foreach (string line in Resources.Load<TextAsset>("strings_en").text.Split('\n'))
                {
                    string[] kv = line.TrimEnd('\r').Split('\t');
                    if (kv.Length == 2)
                        _translate.texts[kv[0]] = kv[1].Replace("\\n", "\n");
                }
            }
            return _translate;
        }
    }
}
