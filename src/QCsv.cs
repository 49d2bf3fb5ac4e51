/*
 * Loads CSV text assets from the csv folder of Resources, splits them into rows and cells, and
 * caches each parsed table by file name so later lookups skip parsing. Read is the usual entry
 * point: it fills the cache on a miss and then finds a cell by row id and header name. LoadFile
 * preloads a table, and Clear or ClearAll evict entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class QCsv
{
    /// <summary>
    /// Cache of parsed tables; row 0 of each is the header line.
    /// </summary>
    static Dictionary<string, string[][]> fileDic = new Dictionary<string, string[][]>();
    static System.Text.StringBuilder fileNameSB;

    public static string Read(string fileName, int rowCnt, string colName)
    {
        string[][] file = null;
        if (fileDic.ContainsKey(fileName))
        {
            file = fileDic[fileName];
        }
        else
        {
            file = ReadFile(fileName);
            // A missing file is not cached, so every later Read of that name tries Resources
            // again.
            if (file == null)
            {
                Debug.Log(fileName + "not exist");
                return string.Empty;
            }
            else
            {
                fileDic.Add(fileName, file);
            }

        }
        return GetDataByRowCntAndColName(file, rowCnt, colName);
    }

    public static string[][] ReadFile(string fileName)
    {
        fileNameSB = new System.Text.StringBuilder("csv/").Append(fileName);
        TextAsset res = Resources.Load(fileNameSB.ToString(), typeof(TextAsset)) as TextAsset;// 读取;
        if (null == res)
        {
            Debug.Log(fileName + "not exist");
            return null;
        }

        // 解析;
        string[] text = res.text.Split("\r"[0]);
        // Rows are split at '\r' and cells at ','. A file ending in a line break therefore gives a
        // last row holding just "\n".
        string[][] file = new string[text.Length][];
        for (int i = 0; i < text.Length; i++)
        {
            file[i] = text[i].Split(',');

        }
        return file;
    }

    public static string GetDataByRowCntAndColName(string[][] file, int rowCnt, string colName)
    {
        if (file.Length <= 0)
        {
            return string.Empty;
        }

        int rowNum = file.Length;
        int colNum = file[0].Length;
        // Row 0 is the header. The first column is matched against "\n" + rowCnt because ReadFile
        // splits at '\r' and leaves each row's '\n'. An empty string comes back if no row or column
        // matches.
        for (int i = 1; i < rowNum; i++)
        {
            // For rowCnt 5 this is "\n5", so a first cell of "\n05" or "\n5 " does not match.
            string rowId = string.Format("\n{0}", rowCnt);
            if (file[i][0] == rowId)
            {
                for (int j = 0; j < colNum; j++)
                {
                    if (file[0][j] == colName)
                    {
                        return file[i][j];
                    }
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Dictionary.Add throws if fileName is already cached. A missing file is not cached.
    /// </summary>
    public static void LoadFile(string fileName)
    {
        string[][] file = ReadFile(fileName);
        if (file != null)
        {
            fileDic.Add(fileName, file);
        }
    }

    /// <summary>
    /// Evicts one table so the next Read reloads it from Resources.
    /// </summary>
    public static void Clear(string fileName)
    {
        if (fileDic.ContainsKey(fileName))
        {
            fileDic.Remove(fileName);
        }
    }

    public static void ClearAll()
    {
        fileDic.Clear();
    }
}
