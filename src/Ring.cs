/*
 * Represents one ring sprite of a given size and color. It loads its sprite from the current skin
 * and chooses the blind or normal palette. On elimination it fades out and returns itself to the
 * pool under the size key set by SetSize.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Core;
public class Ring : MonoBehaviour
{
    public ERingColors color { get; set; }
    public int size;
    public EItem esize;
    SpriteRenderer sr;

    /// <summary>
    /// Sprite sheets are indexed by GameConfig.skinId / 4, so skins 0-3 use the first sheet and 4-7
    /// the second.
    /// </summary>
    string[] texPaths = new string[3] { GameConfig.Tex_Shape0, GameConfig.Tex_Shape1, GameConfig.Tex_Shape2 };

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }


	/// <summary>
	/// 按照颜色赋值
	/// </summary>
	/// <param name="color"></param>
    public void SetColor(ERingColors color)
    {
        this.color = color;
        sr.color = GameConfig.Mode_Blind ? GameConfig.RingColors_blind[(int)color] : GameConfig.RingColors_basic[(int)color];
    }

    /// <summary>
    /// 按照尺寸赋值
    /// </summary>
    /// <param name="size"></param>
    public void SetSize(int size)
    {
        this.size = size;
        // E.g. skinId 5 with size 2 loads sprite "5_2" from texPaths[1]. esize is set here because
        // the pool key in Elim depends on it.
        sr.sprite = QSprite.Load(texPaths[GameConfig.skinId / 4], GameConfig.skinId + "_" + size);
        switch (size)
        {
            case 0:
                esize = EItem.RingS;
                break;
            case 1:
                esize = EItem.RingM;
                break;
            case 2:
                esize = EItem.RingL;
                break;
        }
          
    }
    /// <summary>
    /// 设置排序优先级
    /// </summary>
    /// <param name="num"></param>
    public void SetLayer(int num)
    {
        sr.sortingOrder = num;
    }

    /// <summary>
    /// 换肤
    /// </summary>
    /// <param name="id"></param>
    public void ChangeSkin(int id)
    {
        // The sprite name uses id, but the sheet is still chosen from GameConfig.skinId.
        sr.sprite = QSprite.Load(texPaths[GameConfig.skinId / 4], id + "_" + size);
    }

    public void Elim()
    {
        GameObject fx = Instantiate(GameGroup.instance.block_fx);
        // Parented only to take the ring's position, then detached so the effect outlives the
        // ring's return to the pool.
        fx.transform.SetParent(transform);
        fx.transform.localPosition = new Vector3(0f,0f,5f);
        fx.GetComponent<ParticleSystem>().startColor = GameConfig.RingColors_fx[(int)this.color];
        fx.transform.SetParent(null);
        sr.DOFade(0, 0.3f).OnComplete(() =>
            {
                // In guide step 2, the blend material from SetBlend is replaced before the ring is
                // pooled for reuse.
                if(GameConfig.isGuiding && GameConfig.guideStep == 2)
                {
                    GetComponent<Renderer>().material = GameView.instance.SpriteDefault_Mat;
                }
               
                QPool.instance.To(gameObject, esize);
            });
    }

    public void SetBlend()
    {
        GetComponent<Renderer>().material = GameView.instance.blend_Mat;
    }
}
