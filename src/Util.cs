/*
 * Static helpers for parenting, screen-to-world conversion through Camera.main, random colours and
 * shuffles, best-score lookup, and mapping palette indices to ERingColors.
 */
using System.Collections.Generic;
using UnityEngine;

public class Util
{
    public static void ReSet(Transform child, Transform parent)
    {
        child.SetParent(parent);
        // SetParent keeps the world transform by default, which changes localScale under a scaled
        // parent; resetting it to one makes the child take the parent's scale.
        child.localScale = Vector3.one;
    }

    public static Vector2 Screen2WrdPos(int x, int y)
    {
        return Camera.main.ScreenToWorldPoint(new Vector2(x, y));
    }
    public static Vector2 Screen2WrdPos(Vector2 pos)
    {
        return Camera.main.ScreenToWorldPoint(pos);
    }

    /// <summary>
    /// Picks from the first colorMax values of ERingColors in declaration order. Random.Range with
    /// ints excludes the upper bound, so colorMax 3 gives one of the first three.
    /// </summary>
    public static ERingColors RandomColor(int colorMax)
    {
        var v = System.Enum.GetValues(typeof(ERingColors)) as ERingColors[];
        return v[Random.Range(0, colorMax)];
    }

    //随机排序
    public static List<int> RandomSort(List<int> l)
    {
        // Fisher-Yates: each element swaps with one at or before it, so every order is equally likely.
        for (int i = l.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int t = l[i];
            l[i] = l[j];
            l[j] = t;
        }
        return l;
    }
    //取得历史最高分
    public static int GetBestScore(EMode mode)
    {
        // Reads the keys that DataMgr.SaveBestScore writes, giving 0 when nothing is stored.
        switch (mode)
        {
            case EMode.Basic:
                return PlayerPrefs.GetInt("Best_Basic", 0);
            case EMode.Diamond:
                return PlayerPrefs.GetInt("Best_Diamond", 0);
            case EMode.Time:
                return PlayerPrefs.GetInt("Best_Time", 0);
            case EMode.One:
                return PlayerPrefs.GetInt("Best_One", 0);
            default: return 0;
        }
    }
    public static ERingColors GetERingColorByIdx(int idx)
    {
        // Any index outside 0 to 7 falls back to Red.
        switch (idx)
        {
            case 0:
                return ERingColors.Red;
            case 1:
                return ERingColors.Green;
            case 2:
                return ERingColors.Blue;
            case 3:
                return ERingColors.Pink;
            case 4:
                return ERingColors.Cyan;
            case 5:
                return ERingColors.Orange;
            case 6:
                return ERingColors.Yellow;
            case 7:
                return ERingColors.violet;
        }
        return ERingColors.Red;
    }
}
