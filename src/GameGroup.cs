/*
 * Builds and manages the board of ring groups that pieces are dropped onto, and resolves
 * eliminations after a drop. Create lays out the cells as a 3x3 square or, in Diamond mode, a
 * 13-cell diamond, and stores each cell's grid coordinate in idx. TryPut maps a drop position to a
 * cell. GetShape picks the ring sizes for a new player piece from the cells' empty slots.
 * Eliminate scans the four line axes through the dropped cell. The static instance is set in
 * Awake, so other components must not use it before this object has awoken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class GameGroup : MonoBehaviour
{
    private static GameGroup _instance;
    public GameObject lineElim_fx;
    public GameObject bmob_fx;
    public GameObject block_fx;
    /// <summary>
    /// Holds the points of the current color elimination only; IEDelayElim resets it before each
    /// use.
    /// </summary>
    private int score;

    public static GameGroup instance
    {
        get
        {
            return _instance;
        }
    }

    public List<RingGroup> ringGroups = new List<RingGroup>();
    public GameObject Prefab_GRing;

    /// <summary>
    /// Neighbor steps come in pairs of opposite directions, and entries 2k and 2k+1 form axis k.
    /// Axis 0 is horizontal, 1 vertical, 2 the (1,1) diagonal and 3 the (1,-1) diagonal, which is
    /// how Eliminate walks both ways along each axis.
    /// </summary>
    Vector2[] offset = new Vector2[8]{
        new Vector2(1,0),
        new Vector2(-1,0),
        new Vector2(0,1),
        new Vector2(0,-1),
        new Vector2(1,1),
        new Vector2(-1,-1),
        new Vector2(1,-1),
        new Vector2(-1,1),
    };

    /// <summary>
    /// Z rotation of the line-clear effect for each axis, using the same axis numbers as offset;
    /// e.g. a horizontal clear (axis 0) rotates the effect by 90 degrees.
    /// </summary>
    Vector3[] fxAngle = new Vector3[]
    {
        new Vector3(0,0,90),
        new Vector3(0,0,0),
        new Vector3(0,0,135),
        new Vector3(0,0,45),
    };

    private void Awake()
    {
        _instance = this;
    }

    
    public void Create()
    {
        // Spacing divisor: cells sit 1/n of the screen height apart vertically and 1.75/n of the
        // width apart horizontally, so the larger n lets the diamond fit five rows instead of
        // three.
        int n = GameConfig.Mode_Game.Equals(EMode.Diamond)?10:6;
        for (int i = -2; i <= 2;i ++ )
        {
            for (int j = -2; j <= 2; j++)
            {
                // Diamond mode keeps cells with |i|+|j| <= 2 (13 cells) and the other modes keep
                // the 3x3 square. Cells are added row by row, which fixes the list order that
                // GetShape and SetNew's idx rely on.
                if (GameConfig.Mode_Game.Equals(EMode.Diamond))
                {
                    if (Mathf.Abs(i) + Mathf.Abs(j) > 2)
                        continue;
                }
                else
                {
                    if (Mathf.Abs(i) > 1 || Mathf.Abs(j) > 1)
                        continue;
                }
               
                RingGroup rg = Instantiate(Prefab_GRing).GetComponent<RingGroup>();
                rg.id = 3 * (i + 1) + j + 1;
                ringGroups.Add(rg);
                // idx is (column, row); e.g. i = -1, j = 1 gives (1, -1). Eliminate and GetRgByIdx
                // find neighbors by adding offset vectors to it.
                rg.idx = new Vector2(j, i);
                Util.ReSet(rg.transform, transform);
                // Screen-pixel placement around the center: on a 1080-wide screen with n = 6 and j
                // = 1, the cell sits 1.75*1080/6 = 315 pixels right of center. The vertical term
                // uses integer division.
                rg.transform.position = Util.Screen2WrdPos((int)(Screen.width / 2 + 1.75f * Screen.width * j / n), Screen.height / 2 + Screen.height * i / n + 60);
            }
        }
    }

    /// <summary>
    /// 设置带入的格子;
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="r"></param>
    public void SetNew(int idx, Dictionary<int, ERingColors> r)
    {
        // Each entry maps a slot (ring size) to a color and places a new pooled ring there; idx
        // indexes ringGroups in creation order.
        foreach (KeyValuePair<int, ERingColors> _r in r)
        {
            ringGroups[idx].SetRing(_r.Key, _r.Value);
        }
    }

    public List<RingGroup> GetAllGroups()
    {
        return ringGroups;
    }

    /// <summary>
    /// Rings are handed to the pool first, then every child cell object is destroyed and the list
    /// emptied, so Create must run again before the board is used.
    /// </summary>
    public void ClearAll()
    {
        for (int i = 0; i < ringGroups.Count;i ++ )
        {
            if (null != ringGroups[i])
            {
                ringGroups[i].ClearRings2Pool();
            }
        }

        for (int i = transform.childCount - 1; i >= 0;i -- )
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        ringGroups.Clear();
    }

    /// <summary>
    /// Returns only the cells that still have at least one empty slot as GetEmpty reports it, which
    /// ignores the large slot in Diamond mode.
    /// </summary>
    public List<RingGroup> GetGroups()
    {
        List<RingGroup> list = new List<RingGroup>();
        for (int i = 0; i < ringGroups.Count; i++)
        {
            if (ringGroups[i].GetEmpty().Count == 0)
                continue;
            list.Add(ringGroups[i]);
        }
        
        return list;
    }

    /// <summary>
    /// 检测游戏中的格子是否空了
    /// </summary>
    /// <returns></returns>
    public bool CheckAllEmpty()
    {
        // Also returns true when there are no cells at all.
        bool _empty = true;
        for (int i = 0; i < ringGroups.Count;i ++ )
        {
            RingGroup rg = ringGroups[i];
            if (!rg.CheckFullEmpty())
            {
                _empty = false;
                break;
            }
        }

        if (_empty)
            return true;

        return false;
    }
    /// <summary>
    /// 随机选择游戏中存在的颜色,延迟消除该颜色的盘子
    /// </summary>
    /// <param name="color"></param>
    /// <returns>0</returns>
    public int RandomElimRingBySingleColor(ERingColors color, GameObject fx_trail)
    {
        // Nothing can be eliminated when every cell is empty, so no color is drawn and no effect
        // starts.
        bool _empty = true;
        for (int i = 0; i < ringGroups.Count; i++)
        {
            RingGroup rg = ringGroups[i];
            if (!rg.CheckFullEmpty())
            {
                _empty = false;
                break;
            }
        }
        if (_empty)
            return 0;

        //随机颜色
        bool _exist = false;
        // The color argument is replaced here: random colors are drawn until one is found on at
        // least one cell.
        while (!_exist)
        {
            color = Util.RandomColor(8);
            for (int i = 0; i < ringGroups.Count; i++)
            {
                RingGroup rg = ringGroups[i];
                if (rg.CheckColor(color))
                {
                    _exist = true;
                    break;
                }
            }
        }

        List<RingGroup> list = new List<RingGroup>();

        List<GameObject> trails = new List<GameObject>();
        // Each cell holding the color gets one trail effect, tinted with that color, which flies
        // from a fixed start point to the cell over 0.58 s.
        for (int i = 0; i < ringGroups.Count;i ++)
        {
            if (!ringGroups[i].CheckColor(color))
                continue;
            GameObject _obj = Instantiate(fx_trail);
            _obj.transform.localPosition = new Vector3(-2.6f, -4.7f, 0);
            _obj.transform.DOMove(ringGroups[i].transform.position, 0.58f);
            _obj.GetComponent<Renderer>().material.SetColor("_TintColor", GameConfig.RingColors_basic[(int)color]);
            trails.Add(_obj);
            

            list.Add(ringGroups[i]);
        }

        // Elimination is deferred to the coroutine so it happens after the trails arrive; this
        // method returns 0 and the points are added later.
        StartCoroutine( IEDelayElim(trails,list,color));
        return 0;
    }

    IEnumerator IEDelayElim(List<GameObject> trails, List<RingGroup> list, ERingColors c)
    {
        // 0.6 s is just longer than the 0.58 s trail tween, so the trails have reached their cells
        // before they are destroyed.
        yield return new WaitForSeconds(0.6f);
        score = 0;
        for (int i = 0; i < trails.Count; i++)
        {
            Destroy(trails[i].gameObject);
        }
        for (int i = 0; i < list.Count; i++)
        {
            // ElimRing returns how many rings of the color it removed, so the score equals the
            // number of rings cleared.
            score += list[i].ElimRing(c);
        }
        GameView.instance.AddScore(score);
        GameView.instance.SaveAndNewAfterRandomElimByColor();
    }

    /// <summary>
    /// 获取可以放置的位置;
    /// </summary>
    /// <param name="idx"></param>
    /// <returns>一个列表,列表中的放置对象</returns>
    public List<int> GetShape(int idx)
    {
        // Indices into ringGroups of the cells that still have an empty slot.
        List<int> hasEmpty = new List<int>();
        for (int i = 0; i < ringGroups.Count; i++)
        {
            if (ringGroups[i].GetEmpty().Count == 0)
                continue;
            hasEmpty.Add(i);
        }

        if (hasEmpty.Count == 0)
        {
            Debug.Log("没有可放置的区域");
            return null;
        }

        List<int> list = new List<int>();
        // When idx exceeds the number of open cells, the sizes are not taken from a cell: small
        // always, and medium with a 50% chance. E.g. idx 2 with one open cell gives [0] or [0, 1].
        if (idx > hasEmpty.Count)
        {
            list.Add(0);
            if (UnityEngine.Random.value > 0.5f)
            {
                list.Add(1);
            }
        }
        else
        {
            // Otherwise the sizes are the empty slots of one open cell, chosen by idx modulo the
            // count, so the piece fits that cell. E.g. idx 1 with open cells [0, 4, 7] uses cell
            // 4.
            list = ringGroups[hasEmpty[idx % hasEmpty.Count]].GetEmpty();
        }

        // Trims the result to one or two sizes: two slots lose one at random half the time, and
        // three slots always lose one, so a fully empty cell yields two random sizes.
        if (list.Count == 2 && UnityEngine.Random.value > 0.5f)
        {
            list.RemoveAt(UnityEngine.Random.Range(0, 2));
        }
        else if (list.Count == 3)
        {
            list.RemoveAt(UnityEngine.Random.Range(0, 3));
        }
        return list;
    }
    /// <summary>
    /// 尝试看能否放下;
    /// </summary>
    /// <param name="putPos"></param>
    /// <returns></returns>
    public RingGroup TryPut(Vector2 putPos)
    {
        // Returns the first cell whose center lies within 0.8 world units of the drop position, or
        // null if there is none.
        for (int i = 0; i < ringGroups.Count;i ++ )
        {
            if (Vector2.Distance(putPos, ringGroups[i].transform.position) < 0.8f)
            {
                RingGroup rg = ringGroups[i];
                // During guide step 1 only the cell at forcePutIdx accepts a drop; if another cell
                // is nearby, the whole call returns null.
                if (GameConfig.isGuiding && !rg.idx.Equals(GameConfig.forcePutIdx))
                {
                    if (GameConfig.guideStep == 1 )
                    {
                        return null;
                    }
                }
                return ringGroups[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 消除
    /// </summary>
    /// <param name="rg"></param>
    /// <param name="color"></param>
    public int Eliminate(RingGroup rg, ERingColors color)
    {
        // Checks the four axes through rg for a run of at least three consecutive cells containing
        // color; rg itself counts without being checked. Every cell in each qualifying run loses
        // that color, and the method returns the number of rings removed. E.g. rg at (0,0), with
        // color on (1,0) and (-1,0), gives a horizontal run of 3: axis 0 is recorded and all three
        // cells lose their rings of that color.
        List<RingGroup> rgList = new List<RingGroup>();
        List<int> offsetIdx = new List<int>();
        List<RingGroup> ds = new List<RingGroup>();

        // In Diamond mode this turns false at the first cell without the color. The walk then
        // continues to the board edge and collects the remaining cells into diamondList instead of
        // the run.
        bool mustCount = true;
        RingGroup _rgroup = rg;

        for (int i = 0; i < 4;i ++ )
        {
            List<RingGroup> list = new List<RingGroup>();
            List<RingGroup> diamondList = new List<RingGroup>();
            for (int j = 0; j < 2; j++)
            {
                // Each direction restarts from rg. Both directions share list, so it ends up
                // holding the whole run, and Contains stops rg from being counted twice.
                _rgroup = rg;
                mustCount = true;
                while (true)
                {
                    #region 除钻石模式
                    if (!GameConfig.Mode_Game.Equals(EMode.Diamond))
                    {
                        if (!list.Contains(_rgroup) && mustCount)
                        {
                            list.Add(_rgroup);
                        }
                    }
                    #endregion
                    #region 钻石模式
                    else
                    {
                        if (!mustCount)
                        {
                            diamondList.Add(_rgroup);
                        }
                    }
                  
                    if(mustCount)
                    {
                      
                        if (!list.Contains(_rgroup))
                        {
                            list.Add(_rgroup);
                        }
                    }else
                    {
                        if(!list.Contains(_rgroup))
                        {
                            diamondList.Add(_rgroup);
                        }
                    }
                    #endregion

                    // Steps to the neighbor; null means the board edge, which ends this direction.
                    _rgroup = GetRgByIdx(_rgroup.idx + offset[i * 2 + j]);
                    if (null == _rgroup)
                        break;
                    #region 非钻石模式
                    // Outside Diamond mode, a neighbor without the color ends the run in this
                    // direction.
                    if (!GameConfig.Mode_Game.Equals(EMode.Diamond))
                    {
                        if (!_rgroup.CheckColor(color))
                            break;
                    }
                    #endregion
                    #region 钻石模式
                    else
                    {
                        if (!_rgroup.CheckColor(color))
                        {
                            mustCount = false;
                        }
                    }
                    #endregion
                }
               
                
            }
            // Runs shorter than three, meaning rg plus fewer than two matching neighbors, do not
            // count.
            if (list.Count < 3)
                list.Clear();

          
            for (int j = 0; j < list.Count;j ++ )
            {
                if (!rgList.Contains(list[j]))
                    rgList.Add(list[j]);
            }

            if (list.Count >= 3)
                offsetIdx.Add(i);

            #region 钻石模式
            // In Diamond mode a qualifying run also clears the color from the cells beyond it, out
            // to the board edge.
            if (GameConfig.Mode_Game.Equals(EMode.Diamond))
            {
                if (list.Count >= 3)
                {
                   
                    for (int j = 0; j < diamondList.Count;j ++ )
                    {
                        ds.Add(diamondList[j]);
                    }
                }

            }
            #endregion
        }

        #region 消除效果
      
            // One line effect per qualifying axis, parented to rg and rotated by that axis's
            // fxAngle.
            for (int i = 0; i < offsetIdx.Count; i++)
            {
                GameObject fx = Instantiate(lineElim_fx);
                fx.transform.SetParent(rg.transform);
                fx.transform.localPosition = Vector3.zero;
                fx.transform.localEulerAngles = fxAngle[offsetIdx[i]];
                fx.GetComponent<ParticleSystem>().startColor = GameConfig.RingColors_fx[(int)color];
                fx.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = GameConfig.RingColors_fx[(int)color];
            }
       
        #endregion

        // With no qualifying run, Diamond mode scores 0, while the other modes can still clear rg
        // if all three of its rings share a color.
        if (rgList.Count == 0)
        {

            int score = 0;
            if (!GameConfig.Mode_Game.Equals(EMode.Diamond))
            {
                score = rg.TryElimSelf();
            }
           

            return score;
        }
        // rgList holds each cell once even when runs cross at rg, so each cell's matching rings
        // are counted once.
        int sum = 0;
        for (int i = 0; i < rgList.Count; i++)
        {
            sum += rgList[i].ElimRing(color);
        }
        #region 钻石模式
        if (GameConfig.Mode_Game.Equals(EMode.Diamond))
        {
            
            
            if (ds.Count > 0)
            {
                for (int i = 0; i < ds.Count; i++)
                {
                    sum += ds[i].ElimRing(color);
                }
            }
        }
 
        #endregion

        return sum;
    }

    /// <summary>
    /// Linear search by grid coordinate. It returns null off the board, which is how the walks in
    /// Eliminate detect the edge.
    /// </summary>
    private RingGroup GetRgByIdx(Vector2 idx)
    {
        for (int i = 0; i < ringGroups.Count; i++)
        {
            var item = ringGroups[i];
            if (item.idx.Equals(idx))
                return item;
        }
        return null;
    }
}
