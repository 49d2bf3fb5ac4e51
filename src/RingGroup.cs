/*
 * Holds up to three rings, one per size, and serves both as a board cell and as a player piece.
 * m_rings is indexed by ring size (0 small, 1 medium, 2 large), while the Ring objects are
 * children of the "rings" transform. Put moves a piece's rings into a cell, and the check and
 * elimination methods scan m_rings. In Diamond mode the large slot is left out of GetEmpty and
 * CheckFullEmpty.
 */
using UnityEngine;
using System.Collections.Generic;

public class RingGroup : MonoBehaviour
{
    public int id;

    [SerializeField]
    private Ring[] m_rings = new Ring[3];
    /// <summary>
    /// Parent of the ring objects, found in Awake; Put counts its children to learn which rings a
    /// piece holds.
    /// </summary>
    public Transform rings { get; set; }

    /// <summary>
    /// Grid coordinate (column, row) of a board cell, set by GameGroup.Create.
    /// </summary>
    public Vector2 idx;

    private void Awake()
    {
        rings = transform.Find("rings");

    }
    /// <summary>
    /// 填充格子;
    /// </summary>
    public void ResetRing(List<int> rs, int colorMax)
    {
        // A null shape, given when no board cell is open, leaves the group unchanged.
        if (rs == null)
            return;
        for (int i = 0; i < rs.Count; i++)
        {
            Add(rs[i], Util.RandomColor(colorMax));
        }

    }

    /// <summary>
    /// 设置传入的格子;
    /// </summary>
    public void SetRing(int idx, ERingColors color)
    {
        Add(idx, color);
    }

    public int GetRingColor(int idx)
    {
        // -1 marks an empty slot; otherwise returns the ERingColors value as an int.
        if (null == m_rings[idx])
            return -1;
        return (int)m_rings[idx].color;
    }
    
    /// <summary>
    /// 清空载体下面的盘子
    /// </summary>
    public void ClearRings2Pool()
    {
        for (int i = 0; i < m_rings.Length; i++)
        {
            if (null != m_rings[i])
            {
                QPool.instance.To(m_rings[i].gameObject, m_rings[i].esize);
            }
        }
        // Clear only drops the references; the objects were handed to the pool just above.
        Clear();
    }

    /// <summary>
    /// 设置优先级
    /// </summary>
    /// <param name="num"></param>
    public void  SetSortLayer(int num)
    {
          for (int i = 0; i < m_rings.Length; i++)
          {
              if (null != m_rings[i])
              {
                  m_rings[i].SetLayer(num);
              }
          }
    }
    /// <summary>
    /// 参数中的盘子放置；
    /// </summary>
    /// <param name="rg"></param>
    /// <returns></returns>
    public List<Ring> Put(RingGroup rg)
    {
        int n = rg.rings.childCount;
        List<Ring> rings = new List<Ring>();
        for (int i = 0; i < n; i++)
        {
            rings.Add(rg.rings.GetChild(i).GetComponent<Ring>());
        }

        // If any of the piece's sizes is already occupied in this cell, the whole piece is
        // rejected: null is returned and nothing moves.
        for (int i = 0; i < n; i++)
        {
            if (null != m_rings[rings[i].size])
                return null;
        }

        for (int i = 0; i < n; i++)
        {
            Exchange(rings[i]);
        }
        SetSortLayer(3);
        // rg's m_rings still references the moved rings until rg.Clear, so the returned list holds
        // the rings just placed; these two calls must stay in this order.
        rings = rg.GetRings();
        rg.Clear();
        return rings;
    }
    
    /// <summary>
    /// 获取当前格子内为空的位置;
    /// </summary>
    /// <returns>为空的位置索引的集合</returns>
    public List<int> GetEmpty()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < m_rings.Length; i++)
        {
            // Diamond mode never reports the large slot as empty, so GetShape never offers the
            // large size there.
            if (GameConfig.Mode_Game.Equals(EMode.Diamond) && i == 2)
            {
                continue;
            }
            if (null == m_rings[i])
            {
                list.Add(i);
            }

        }
        return list;
    }
   
    public List<Ring> GetRings()
    {
        List<Ring> list = new List<Ring>();
        for (int i = 0; i < 3; i++)
        {
            if (null != m_rings[i])
                list.Add(m_rings[i]);
        }
        return list;
    }

    public bool CheckColor(ERingColors color)
    {
        for (int i = 0; i < m_rings.Length; i++)
        {
            if (null != m_rings[i])
            {
                if (m_rings[i].color.Equals(color))
                    return true;
            }
                
        }
        return false;
    }

    public int ElimRing(ERingColors color)
    {
        // Counts each removed ring of the color; each one plays its effect and goes back to the
        // pool.
        int n = 0;
        for (int i = 0; i < m_rings.Length; i++)
        {
            if (null != m_rings[i])
            {
                if (m_rings[i].color.Equals(color))
                {
                    n++;
                    m_rings[i].Elim();
                    m_rings[i] = null;
                }
            }
        }

        return n;
    }

    public int TryElimSelf()
    {
        for (int i = 0; i < m_rings.Length;i ++)
        {
            if(null == m_rings[i])
                return 0;
        }

        // Only a full group of a single color clears itself, which is worth 3.
        if (m_rings[0].color == m_rings[1].color && m_rings[1].color == m_rings[2].color)
        {
            m_rings[0].Elim();
            m_rings[1].Elim();
            m_rings[2].Elim();
            GameObject fx = Instantiate(GameGroup.instance.bmob_fx);
            fx.transform.SetParent(transform);
            fx.transform.localPosition = Vector3.zero;
            // m_rings[0] is still set here because Elim does not null the slots; Clear runs only
            // after the effects are colored.
            fx.GetComponent<ParticleSystem>().startColor = GameConfig.RingColors_fx[(int)m_rings[0].color];
            fx.transform.GetChild(0).GetComponent<ParticleSystem>().startColor = GameConfig.RingColors_fx[(int)m_rings[0].color];
            fx.transform.SetParent(null);
            Clear();
            return 3;
        }
        return 0;
    }
     /// <summary>
    /// 两个容器之间的比较,一个是放置区域,一个是玩家因素.尝试能不能放入;Ring.size;
    /// </summary>
    /// <param name="rg"></param>
    /// <returns></returns>
    public bool TryPut(RingGroup rg)
    {
        // Same size-conflict test as Put, without moving anything.
        List<Ring> rings = rg.GetRings();
        for (int i = 0; i < rings.Count; i++)
        {
            if (null != m_rings[rings[i].size])
                return false;
        }
        return true;
    }

    public bool CheckFullEmpty()
    {
        for (int i = 0; i < m_rings.Length; i++)
        {
            if (GameConfig.Mode_Game.Equals(EMode.Diamond) && i == 2)
                continue;
            if (null != m_rings[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 在格子中添加新的物体
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="color"></param>
    private void Add(int idx, ERingColors color)
    {
        // Takes a pooled ring using the slot's key from GameConfig.RingSize.
        GameObject rObj = QPool.instance.Get(GameConfig.RingSize[idx]);
        if(null == rObj)
        {
            Debug.Log("请检查对象池->null");
        }
        rObj.GetComponent<Ring>().ChangeSkin(GameConfig.skinId);
        m_rings[idx] = rObj.GetComponent<Ring>();
        Util.ReSet(rObj.transform, rings);
        rObj.transform.localPosition = Vector2.zero;
        m_rings[idx].SetColor(color);

        // In guide step 0, new rings are drawn with the blend material, which Ring.Elim restores
        // to default in step 2.
        if(GameConfig.isGuiding && GameConfig.guideStep == 0)
        {
            m_rings[idx].SetBlend();
        }
    }
    private void Exchange(Ring r)
    {
        // The ring's size picks its slot, which Put has already checked is free.
        m_rings[r.size] = r;
        Util.ReSet(r.transform, rings);
        r.transform.localPosition = Vector2.zero;
    }
    private void Remove(int idx)
    { 
        m_rings[idx] = null; 
    }
    private void Clear()
    {
        for (int i = 0, n = m_rings.Length; i < n; i++)
        {
            m_rings[i] = null;
        }
    }
}
