/*
 * Holds global settings as static fields shared by the whole game: guide progress, the selected
 * mode, colour palettes, prefab and texture paths, and screen-based layout positions. Other
 * classes read and change the values directly, and DataMgr keys its saved data by Mode_Game.
 */
using UnityEngine;

public enum EMode
{
    Basic,
    Diamond,
    Time,
    One
}

public class GameConfig
{
    public static bool isGuiding = false;
    public static int guideStep = 0;
    public static Vector2 forcePutIdx = Vector2.zero;

    public static Color32[] UI_Colors = new Color32[]{
        new Color32(255, 255, 255, 255),
        new Color32(109, 110, 141, 255)
    };

    public static bool Mode_Bright = false;
    public static bool Mode_Blind = false;
    public static EMode Mode_Game = EMode.Basic;

    /// <summary>
    /// Each ring palette has eight entries, one for each index that Util.GetERingColorByIdx maps,
    /// so the three arrays stay parallel.
    /// </summary>
    public static Color32[] RingColors_basic = new Color32[]
{
        new Color32(240, 64, 51, 255),
        new Color32(63, 210, 41, 255),
        new Color32(37, 146, 234, 255),
        new Color32(251, 91, 193, 255),
        new Color32(68, 225, 202, 255),
        new Color32(252, 148, 39, 255),
        new Color32(254, 216, 47, 255),
        new Color32(147, 56, 228, 255)
};

    public static Color32[] RingColors_fx = new Color32[]
{
        new Color32(255, 64, 51, 255),
        new Color32(63, 210, 41, 255),
        new Color32(37, 106, 255, 255),
        new Color32(251, 91, 193, 255),
        new Color32(68, 225, 202, 255),
        new Color32(252, 90, 39, 255),
        new Color32(254, 216, 47, 255),
        new Color32(147, 56, 228, 255)
};

    public static Color32[] RingColors_blind = new Color32[]
{
        new Color32(190, 53, 48, 255),
        new Color32(30, 107, 106, 255),
        new Color32(120, 188, 252, 255),
        new Color32(212, 142, 158, 255),
        new Color32(255, 255, 255, 255),
        new Color32(241, 173, 41, 255),
        new Color32(254, 252, 112, 255),
        new Color32(124, 75, 177, 255)
};

    public static Vector3 MovOffset = new Vector3(0, 30, 0);
    public static EItem[] RingSize = new EItem[] { EItem.RingS, EItem.RingM, EItem.RingL };

    /// <summary>
    /// Computed once, when the class is first initialised, from the screen size at that moment.
    /// With a 1080-wide screen the three columns sit at 540 - 7560/24 = 225, 540 and 855 pixels,
    /// using integer division.
    /// </summary>
    public static int[] RGSpacingX = new int[]
    {
        Screen.width / 2 - 7 * Screen.width / 24,
        Screen.width / 2,
        Screen.width / 2 + 7 * Screen.width / 24
    };
    /// <summary>
    /// Rows sit a sixth of the screen height above and below centre: at 1920 high they are 640, 960
    /// and 1280.
    /// </summary>
    public static int[] RGSpacingY = new int[]
    {
         Screen.height / 2 - Screen.height / 6,
        Screen.height / 2,
        Screen.height / 2 + Screen.height / 6
    };

    #region 新广告
    public static bool playedVideoComplete = false;

    public static int skinId = 0;
    public static int nextSkinId = 0;
    public static int videoId = 0;
    #endregion

    public static string Prefab_GRing = "game/GRing";
    public static string Prefab_PRing = "game/PRing";
    public static string Prefab_Ring = "game/ring";

    public static string Tex_Shape0 = "shape/0123";
    public static string Tex_Shape1 = "shape/4567";
    public static string Tex_Shape2 = "shape/8910";
}
