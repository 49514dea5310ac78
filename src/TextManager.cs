using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The English strings, read once from Resources/strings_en.txt: one "key&lt;TAB&gt;text" a line,
/// "\n" in a text is a line break. Every key the game reads must be in the file.
/// </summary>
public static class TextManager
{
    private static Dictionary<string, string> _translate;

    public static Dictionary<string, string> translate
    {
        get
        {
            if (_translate == null)
            {
                _translate = new Dictionary<string, string>();
                foreach (string line in Resources.Load<TextAsset>("strings_en").text.Split('\n'))
                {
                    string[] kv = line.TrimEnd('\r').Split('\t');
                    if (kv.Length == 2)
                        _translate[kv[0]] = kv[1].Replace("\\n", "\n");
                }
            }
            return _translate;
        }
    }
}
