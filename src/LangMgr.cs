/*
 * Localises UI text: each string holds three '#'-separated variants, and Awake replaces it with
 * the variant indexed by the current ELang value. GetImg uses the same index to pick from the
 * sprite arrays, and other code reads the results through the static fields.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI ;

public class LangMgr : MonoBehaviour {
    static LangMgr _instance;
    public static LangMgr instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Rewritten in place, so each entry must still be in joined form when Awake splits it; a
    /// second split keeps index 0 but has no other index.
    /// </summary>
    public static string[] GuideContext = new string[]{
        "Place the rings on the field.#移动方块到上面区域#移動方塊到上面區域",
        "Nice! Keep it going.#太棒了！继续。#太棒了！繼續。",
        "Match the colors to score.#三个同色相连可以消除#三個同色相連可以消除",
        "Rings can be stacked.#大块可以套在小块上#大塊可以套在小塊上",
        "You lose when the board is full!#全部填满时游戏将结束#全部填滿時遊戲將結束",
        "Good Luck!#加油#加油"
    };
    public static string EndGameoverContext = "Game Over#游戏结束#遊戲結束";
    public static string EndAlertContext = "  No more moves\nPress to continue# 游戏结束\n点击屏幕继续# 遊戲結束\n點擊荧幕繼續";

    public static string EndVideoContet = "  Use new shape\n   in next game?#   下一局\n使用新形状#   下一局\n使用新形狀";
    public static string EndNewContext = "New high score#刷新记录#重繪記錄";

    public static string VideoAlert = "Erase one random color?#消除一种随机颜色？#消除一種隨機顏色";

    public Sprite[] game_icon;
    public Sprite[] classic_icon;
    public Sprite[] time_icon;

    private ELang curLang = ELang.English;

    void Awake()
    {
        _instance = this;
        // The language must be settled before any split, since it is the index.
        GetSysLang();

        for (int i = 0; i < GuideContext.Length; i++)
        {
            GuideContext[i] = SplitByLang(GuideContext[i]);
        }

        EndGameoverContext = SplitByLang(EndGameoverContext);
        EndAlertContext = SplitByLang(EndAlertContext);

        EndVideoContet = SplitByLang(EndVideoContet);
        EndNewContext = SplitByLang(EndNewContext);
        VideoAlert = SplitByLang(VideoAlert);
    }

    private string SplitByLang(string s)
    {
        // For "Game Over#游戏结束#遊戲結束" the split gives three parts and curLang picks part 0, 1 or 2,
        // so the variant order must follow ELang's numeric values.
        return s.Split(new char[] { '#' })[(int)curLang];
    }

    public Sprite GetImg(Sprite[] sps)
    {
      // Each sprite array needs an entry at every ELang index in use.
      return  sps[(int)curLang];
        
    }

    private void GetSysLang() {
        // Fixed to English, so every lookup uses the English index.
        curLang = ELang.English;
       

    }

}
