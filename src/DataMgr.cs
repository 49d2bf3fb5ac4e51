/*
 * Persists game state in PlayerPrefs, keyed mostly by the current GameConfig.Mode_Game, so each
 * mode keeps its own saved board, previous board, new-game flag, current score and revert count.
 * SaveMap flattens the boards to text, and Read or ReadPrevMap parse them back. When the mode is
 * not marked new, SaveMap first copies the existing board to the PrevMap key, which keeps one step
 * of history. The mode flag is the string "true" or "false": Clear and the guide and reset methods
 * set it to "true", and Inited sets it to "false". The file also holds best scores, sound, video
 * and erase settings, and a small component that destroys its GameObject after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DataMgr
{
    public static void SaveMap(PlayerGroup pGroup, GameGroup gGroup)
    {
        // The '_new' flag stays "true" until Inited runs, so no stale board is copied into PrevMap
        // for a mode that Clear has just reset.
        string str = PlayerPrefs.GetString(GameConfig.Mode_Game + "_new", "true");
        if (!str.Equals("true"))
        {
            // Copies the board written by the previous SaveMap before it is overwritten below, so
            // ReadPrevMap returns the state one save back.
            SavePrevMap(PlayerPrefs.GetString(GameConfig.Mode_Game.ToString()));
        }

        // The format is three player groups of three colours joined by '_' and separated by '#',
        // then '@', then the board groups written the same way. With two board groups the string
        // has the shape a_b_c#d_e_f#g_h_i@j_k_l#m_n_o, and Read splits it back at '@', '#' and
        // '_'.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // The player side is fixed at three groups of three, so pGroup.ringGroups needs at least
        // three entries.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                sb.Append(pGroup.ringGroups[i].GetRingColor(j));
                if (j != 2)
                {
                    sb.Append('_');
                }
            }
            if (i != 2)
            {
                sb.Append('#');
            }
        }

        sb.Append('@');

        // The board side has as many groups as gGroup.ringGroups holds; with none, nothing follows
        // the '@'.
        for (int i = 0; i < gGroup.ringGroups.Count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                sb.Append(gGroup.ringGroups[i].GetRingColor(j));
                if (j != 2)
                {
                    sb.Append('_');
                }
            }
            if (i != gGroup.ringGroups.Count - 1)
            {
                sb.Append('#');
            }
        }
        PlayerPrefs.SetString(GameConfig.Mode_Game.ToString(), sb.ToString());
    }
    /// <summary>
    /// partId picks the side: 0 for the player rings before '@', 1 for the board rings after it.
    /// Each list entry is one group's colour strings. With nothing saved for the mode, the default
    /// "-1" makes part 0 a single group holding "-1".
    /// </summary>
    public static List<string[]> Read(EMode mode, int partId)
    {
        List<string[]> l = new List<string[]>();

        string gameStr = PlayerPrefs.GetString(mode.ToString(), "-1");
        gameStr = gameStr.Split('@')[partId];
        string[] groups = gameStr.Split('#');

        for (int i = 0; i < groups.Length; i++)
        {
            l.Add(groups[i].Split('_'));
        }

        return l;
    }

    public static void SavePrevMap(string str)
    {
        PlayerPrefs.SetString("PrevMap" + GameConfig.Mode_Game, str);
    }

    /// <summary>
    /// Parses the string written by SavePrevMap in the same way as Read, but always for the current
    /// GameConfig.Mode_Game.
    /// </summary>
    public static List<string[]> ReadPrevMap(int partId)
    {
        List<string[]> l = new List<string[]>();

        string gameStr = PlayerPrefs.GetString("PrevMap" + GameConfig.Mode_Game, "-1");
        gameStr = gameStr.Split('@')[partId];
        string[] groups = gameStr.Split('#');

        for (int i = 0; i < groups.Length; i++)
        {
            l.Add(groups[i].Split('_'));
        }
        return l;
    }

    /// <summary>
    /// Marks the current mode as new and restores its revert count to 3; in Basic mode the video
    /// state also goes back to "false".
    /// </summary>
    public static void Clear()
    {
        PlayerPrefs.SetString(GameConfig.Mode_Game + "_new", "true");
        SetRevertCnt(3);
        if (GameConfig.Mode_Game.Equals(EMode.Basic))
        {
            SetVideoState("false");
        }
    }
    public static string GetModeState()
    {
        return PlayerPrefs.GetString(GameConfig.Mode_Game + "_new", "true");
    }
    public static void Inited()
    {
        PlayerPrefs.SetString(GameConfig.Mode_Game + "_new", "false");
    }
    public static string GetGuideState()
    {
        return PlayerPrefs.GetString("guide_new", "true");
    }
    public static string GetFirstGuideState()
    {
        return PlayerPrefs.GetString("guide_first_new", "true");
    }
    /// <summary>
    /// Restarts the guide: Basic is marked new, guide_new is set to "true" and the current mode's
    /// revert count is reset to 3. guide_first_new is left as it is.
    /// </summary>
    public static void SetGuideState(bool state)
    {
        PlayerPrefs.SetString(EMode.Basic + "_new", "true");
        PlayerPrefs.SetString("guide_new", "true");
        PlayerPrefs.SetInt("RevertCnt" + GameConfig.Mode_Game, 3);
    }
    /// <summary>
    /// Clears both guide flags, so GetGuideState and GetFirstGuideState return "false" from now on.
    /// </summary>
    public static void FinishGuide()
    {
        PlayerPrefs.SetString("guide_new", "false");
        PlayerPrefs.SetString("guide_first_new", "false");
    }
    /// <summary>
    /// Resets the new flag of all four modes, both guide flags and the four best scores. The revert
    /// count is reset for the current mode alone. Saved boards, current scores and sound settings
    /// are untouched.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.SetString(EMode.Basic + "_new", "true");
        PlayerPrefs.SetString(EMode.Diamond + "_new", "true");
        PlayerPrefs.SetString(EMode.One + "_new", "true");
        PlayerPrefs.SetString(EMode.Time + "_new", "true");
        PlayerPrefs.SetString("guide_new", "true");
        PlayerPrefs.SetString("guide_first_new", "true");
        PlayerPrefs.SetInt("Best_Basic", 0);
        PlayerPrefs.SetInt("Best_Diamond", 0);
        PlayerPrefs.SetInt("Best_Time", 0);
        PlayerPrefs.SetInt("Best_One", 0);
        PlayerPrefs.SetInt("RevertCnt" + GameConfig.Mode_Game, 3);
    }

    public static void SetModeCurScore(int score)
    {
        PlayerPrefs.SetInt(GameConfig.Mode_Game + "curScore", score);
    }

    public static int GetModeCurScore()
    {
        return PlayerPrefs.GetInt(GameConfig.Mode_Game + "curScore", 0);
    }

    /// <summary>
    /// Writes the current mode's best score only when curScore is strictly higher: with 120 stored,
    /// 150 replaces it, while 120 or 90 leave it. These are the keys Util.GetBestScore reads.
    /// </summary>
    public static void SaveBestScore(int curScore)
    {
        switch (GameConfig.Mode_Game)
        {
            case EMode.Basic:
                int prevScore = PlayerPrefs.GetInt("Best_Basic", 0);
                if (curScore > prevScore)
                {
                    PlayerPrefs.SetInt("Best_Basic", curScore);
                }
                break;
            case EMode.Diamond:
                prevScore = PlayerPrefs.GetInt("Best_Diamond", 0);
                if (curScore > prevScore)
                {
                    PlayerPrefs.SetInt("Best_Diamond", curScore);
                }
                break;
            case EMode.Time:
                prevScore = PlayerPrefs.GetInt("Best_Time", 0);
                if (curScore > prevScore)
                {
                    PlayerPrefs.SetInt("Best_Time", curScore);
                }
                break;
            case EMode.One:
                prevScore = PlayerPrefs.GetInt("Best_One", 0);
                if (curScore > prevScore)
                {
                    PlayerPrefs.SetInt("Best_One", curScore);
                }
                break;
        }
    }

    public static void SetSoundSwitch(string state)
    {
        PlayerPrefs.SetString("Sound", state);
    }

    public static string GetSoundSwitch()
    {
        return PlayerPrefs.GetString("Sound", "on");
    }

    /// <summary>
    /// Defaults to 3 when the mode has no stored count, the same value that Clear and DeleteAll
    /// write.
    /// </summary>
    public static int GetRevertCnt()
    {
        return PlayerPrefs.GetInt("RevertCnt" + GameConfig.Mode_Game, 3);
    }

    public static void SetRevertCnt(int cnt)
    {
        PlayerPrefs.SetInt("RevertCnt" + GameConfig.Mode_Game, cnt);
    }

    public static void SetVideoState(string s)
    {
        PlayerPrefs.SetString("Video", s);
    }

    public static string GetVideoState()
    {
        return PlayerPrefs.GetString("Video", "false");
    }

    public static void SetEarseState(string s)
    {
        PlayerPrefs.SetString("Earse", s);
    }
    public static string GetEarseState()
    {
        return PlayerPrefs.GetString("Earse", "false");
    }
}

/// <summary>
/// Destroys its GameObject t seconds after Start, so t must be set before Start runs.
/// </summary>
public class DelayDestroy : MonoBehaviour
{
    public float t;
    void Start()
    {
        StartCoroutine(IEDelayDestroy());
    }

    IEnumerator IEDelayDestroy()
    {
        yield return new WaitForSeconds(t);
        Destroy(this.gameObject);
    }
}
