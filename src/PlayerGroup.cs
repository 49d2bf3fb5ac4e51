/*
 * Holds the three player pieces at the bottom of the screen and refills them from
 * GameGroup.GetShape once they are used up. It also raises the number of colors used for new rings
 * as curScore grows. Pieces are RingGroups marked with id -1, and in One mode only the middle
 * piece is ever refilled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerGroup : MonoBehaviour
{
    private static PlayerGroup _instance;

    public static PlayerGroup instance
    {
        get
        {
            return _instance;
        }
    }


    public GameObject Prefab_PRing;
    public RingGroup[] ringGroups = new RingGroup[3];

    public int curScore;

    /// <summary>
    /// Upper bound passed to Util.RandomColor when rings are generated; RefreshColorMax sets it
    /// from curScore.
    /// </summary>
    public int colorMax = 4;

    public int elimChan;

    private void Awake()
    {
        _instance = this;
    }

    public void Create()
    {
        for (int i = -1; i <= 1; i++)
        {
            RingGroup rg = Instantiate(Prefab_PRing).GetComponent<RingGroup>();
            rg.id = -1;
            ringGroups[i + 1] = rg;
            Util.ReSet(rg.transform, transform);
            // Placed at one sixth of the screen height, 1.75*width/6 pixels apart horizontally,
            // the same column spacing as the 3x3 board.
            rg.transform.position = Util.Screen2WrdPos((int)(Screen.width / 2 + 1.75f * Screen.width * i / 6f), Screen.height / 6);
        }
        curScore = 0;
        RefreshColorMax();
    }
    /// <summary>
    /// 返回的包含null格子的集合
    /// </summary>
    /// <returns></returns>
    public List<RingGroup> GetAllGroups()
    {
        // Builds a new list on each call, so callers can change it without touching ringGroups.
        List <RingGroup> list = new List<RingGroup>();
        for (int i = 0; i < ringGroups.Length; i++)
        {
            list.Add(ringGroups[i]);
        }
        return list;
    }

    public void ClearAll()
    {
        for (int i = 0; i < ringGroups.Length; i++)
        {
            if (null != ringGroups[i])
            {
                ringGroups[i].ClearRings2Pool();
            }
        }
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Unlike ClearAll, this returns rings to the pool but keeps the piece objects, and it expects
    /// all three entries to be set.
    /// </summary>
    public void ClearChild()
    {
        for (int i = 0; i < ringGroups.Length; i++)
        {
            ringGroups[i].ClearRings2Pool();
        }
    }
    
    public void New()
    {
        // No refill happens while any tracked piece still has rings; One mode tracks only the
        // middle piece.
        if (GameConfig.Mode_Game.Equals(EMode.One))
        {
            if (ringGroups[1].rings.childCount != 0)
                return;
        }
        else
        {
            if (ringGroups[0].rings.childCount != 0 || ringGroups[1].rings.childCount != 0 || ringGroups[2].rings.childCount != 0)
                return;
        }

        for (int i = 0; i < 3; i++)
        {
            if(GameConfig.Mode_Game.Equals(EMode.One) && i!=1)
            {
                continue;
            }
            // The piece index becomes GetShape's idx, so with at least three open board cells each
            // piece takes its sizes from a different cell. A null shape leaves the piece empty.
            ringGroups[i].ResetRing(GameGroup.instance.GetShape(i),colorMax);
        }
        SoundMgr.instance.PlaySound(Sound.ringMake);
    }

    public void SetNew(int idx, Dictionary<int, ERingColors> r)
    {
        foreach (KeyValuePair<int, ERingColors> _r in r)
        {
            ringGroups[idx].SetRing(_r.Key, _r.Value);
        }
    }
    /// <summary>
    /// ringGroup重置位置
    /// </summary>
    /// <param name="rg"></param>
    public void Reset(RingGroup rg)
    {
        // Puts a piece back after a drag: sorting order 3, and the rings holder snapped to the
        // piece's origin.
        rg.SetSortLayer(3);
        rg.rings.localPosition = Vector2.zero;
    }

    /// <summary>
    /// &lt;50 3    50~99 4    100~129 5    130~149 6    150~199 7    >=200  8
    /// </summary>
    public void  RefreshColorMax()
    {
        // E.g. curScore 120 falls in 100~129 and gives colorMax 5.
        if (curScore < 50)
            colorMax = 3;
        else if (curScore >= 50 && curScore < 100)
            colorMax = 4;
        else if (curScore >= 100 && curScore < 130)
            colorMax = 5;
        else if (curScore >= 130 && curScore < 150)
            colorMax = 6;
        else if (curScore >= 150 && curScore < 200)
            colorMax = 7;
        else if (curScore >= 200)
            colorMax = 8;
    }

}
