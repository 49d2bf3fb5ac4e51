using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprite sheets are cached by path, and the first Load of a path loads every sprite of
/// Resources/&lt;path&gt;.
/// </summary>
public class QSprite
{
    static Dictionary<string, Sprite[]> sheetDic = new Dictionary<string, Sprite[]>();

    /// <summary>
    /// The sprite called name on the sheet at path, or null when the sheet has none.
    /// </summary>
    public static Sprite Load(string path, string name)
    {
        if (!sheetDic.ContainsKey(path))
        {
            sheetDic.Add(path, Resources.LoadAll<Sprite>(path));
        }

        Sprite[] sheet = sheetDic[path];
        for (int i = 0; i < sheet.Length; i++)
        {
            if (sheet[i].name == name)
            {
                return sheet[i];
            }
        }
        Debug.Log(path + "/" + name + " not exist");
        return null;
    }
}
