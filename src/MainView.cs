/*
 * Drives the start menu: Awake registers the scene singleton and finds three background objects by
 * name, OnEnable shows the menu panels and main background, and Start wires the buttons and
 * restores the saved mode and sound state from DataMgr. Every mode button ends in ChangeMode,
 * which sets GameConfig.Mode_Game, activates the game panels, has the first panel's GameView
 * Create a game, and hides the menu. Sound state moves between SoundMgr.SoundOn and the "on"/"off"
 * string DataMgr stores. ChangeBg tweens a blend value that Update copies into a material while
 * changingBg is set, and ChangeMode refuses to run during that tween.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainView : MonoBehaviour
{
    private static MainView _instance; // 场景单例
    private AndroidJavaObject m_activity;
    public Transform[] mainView;
    public Transform[] gameView;
    public Button modeBasic_btn;
    public Button modeTime_btn;
    public Button guide_btn;
    public Button sound_btn;
    private Image sound_image;
    public Sprite[] images;


    /// <summary>
    /// Looked up by name in Awake, so these objects must be active then, because GameObject.Find
    /// skips inactive objects.
    /// </summary>
    private GameObject main_bg, game_bg, guide_bg;

    /// <summary>
    /// True only while a ChangeBg tween runs; it gates both the per-frame material update and
    /// ChangeMode.
    /// </summary>
    private bool changingBg;
    private float _bgBlend = 0;
    private Material bgBlend_Mat;

    public static MainView instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
        main_bg = GameObject.Find("bg_main");
        game_bg = GameObject.Find("bg_game");
        guide_bg = GameObject.Find("bg_guide");
    }

    public void Start()
    {
        BindView();
        // A saved mode state of "true" jumps straight into Basic mode; any other string leaves the
        // menu showing.
        if (DataMgr.GetModeState().Equals("true")) ChangeMode(EMode.Basic);

        // Any string but "on" counts as off, and SwitchSound then saves the value back as "off".
        if (DataMgr.GetSoundSwitch().Equals("on"))
        {
            SwitchSound(true);
            SoundMgr.instance.SoundOn = true;
        }
        else
        {
            SwitchSound(false);
            SoundMgr.instance.SoundOn = false;
        }

        // Starting in the non-bright scheme means the first ChangeBg tweens _bgBlend from 1 to 0
        // and switches to UI colour 1.
        GameConfig.Mode_Bright = false;
    }

    private void OnEnable()
    {
        for (var i = 0; i < mainView.Length; i++)
            mainView[i].gameObject.SetActive(true);
        main_bg.SetActive(true);
        game_bg.SetActive(false);
        guide_bg.SetActive(false);
        // Cached here rather than in Start because OnEnable runs first, and Start's SwitchSound
        // already needs this image.
        sound_image = sound_btn.gameObject.GetComponent<Image>();
    }

    private void Update()
    {
        AppUtils.Instance.MobileInput();

        if (changingBg)
        {
            Debug.Log(_bgBlend);
            bgBlend_Mat.SetFloat("_Blend", _bgBlend);
        }
    }

    private void BindView()
    {
        modeBasic_btn.onClick.AddListener(() =>
        {
            ChangeMode(EMode.Basic);
            AppUtils.Instance.uploadStatistic("", "经典模式", "", AppUtils.CLICK, "", "", "");
        });

        modeTime_btn.onClick.AddListener(() =>
        {
            ChangeMode(EMode.Time);
            TimeMgr.instance.TimeStart(40);
            AppUtils.Instance.uploadStatistic("", "计时模式", "", AppUtils.CLICK, "", "", "");
        });

        guide_btn.onClick.AddListener(() =>
        {
            SoundMgr.instance.PlaySound(Sound.click);
            // Stored before ChangeMode, so the flag is already set when ChangeMode calls
            // GameView.Create.
            DataMgr.SetGuideState(true);
            ChangeMode(EMode.Basic);
            AppUtils.Instance.uploadStatistic("", "新手引导", "", AppUtils.CLICK, "", "", "");
        });

        sound_btn.onClick.AddListener(() =>
        {
            // The flag flips first so SwitchSound updates the icon and the saved setting to the
            // new state.
            SoundMgr.instance.SoundOn = !SoundMgr.instance.SoundOn;
            SwitchSound(SoundMgr.instance.SoundOn);
            SoundMgr.instance.PlaySound(Sound.click);
            if (SoundMgr.instance.SoundOn)
                AppUtils.Instance.uploadStatistic("", "打开声音", "", AppUtils.CLICK, "", "", "");
            else AppUtils.Instance.uploadStatistic("", "关闭声音", "", AppUtils.CLICK, "", "", "");
        });
    }

    /// <summary>
    /// Toggles GameConfig.Mode_Bright and tweens _bgBlend over time seconds: to bright it runs 1 to
    /// 0 with UI colour 1, back it runs 0 to 1 with colour 0; button colours switch at once, only
    /// the background blends.
    /// </summary>
    private void ChangeBg(float time = 0.8f)
    {
        if (!GameConfig.Mode_Bright)
        {
            GameConfig.Mode_Bright = true;
            _bgBlend = 1;
            changingBg = true;
            ChangeUiColor(1);
            // Clearing changingBg on completion lets ChangeMode run again and stops Update writing
            // the material.
            DOTween.To(() => _bgBlend, x => _bgBlend = x, 0, time).OnComplete(() => { changingBg = false; });
        }
        else
        {
            GameConfig.Mode_Bright = false;
            _bgBlend = 0;
            changingBg = true;
            ChangeUiColor(0);
            DOTween.To(() => _bgBlend, x => _bgBlend = x, 1, time).OnComplete(() => { changingBg = false; });
        }
    }

    /// <summary>
    /// colorId indexes GameConfig.UI_Colors, so that array needs entries 0 and 1.
    /// </summary>
    private void ChangeUiColor(int colorId)
    {
        guide_btn.image.color = GameConfig.UI_Colors[colorId];
        sound_btn.image.color = GameConfig.UI_Colors[colorId];
    }

    /// <summary>
    /// images[0] is the on icon and images[1] the off icon; each call also saves "on" or "off" for
    /// the next Start.
    /// </summary>
    private void SwitchSound(bool on)
    {
        if (on)
        {
            sound_image.sprite = images[0];
            DataMgr.SetSoundSwitch("on");
        }
        else
        {
            sound_image.sprite = images[1];
            DataMgr.SetSoundSwitch("off");
        }
    }

    /// <summary>
    /// Ignored while a background blend runs; the game panels are activated before Create is called
    /// and the menu is hidden only afterwards.
    /// </summary>
    public void ChangeMode(EMode mode)
    {
        if (changingBg)
            return;
        SoundMgr.instance.PlaySound(Sound.click);
        if (!mode.Equals(GameConfig.Mode_Game)) GameConfig.Mode_Game = mode;

        for (var i = 0; i < gameView.Length; i++)
            gameView[i].gameObject.SetActive(true);
        // gameView[0] must carry a GameView component, or this line throws before the menu is
        // hidden.
        gameView[0].GetComponent<GameView>().Create();
        for (var i = 0; i < mainView.Length; i++)
            mainView[i].gameObject.SetActive(false);
        main_bg.SetActive(false);
    }
}
