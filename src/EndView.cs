/*
 * Runs the end-of-round screen. Show fills in the current score and the best score for the active
 * mode, tints the UI for bright or dark mode, and spawns a randomly chosen next-skin shape under
 * shape1. The listeners added in Awake go back to the main view, restart the same mode, switch
 * between the score panel and the game view, or call the video and share hooks. OnVideoEnded makes
 * the chosen skin the current one and moves the spawned shape to nextShapeParent. OnDisable
 * destroys that shape each time this screen is hidden, so each Show creates a new one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class EndView : MonoBehaviour {

    public GameObject mainView;
    public GameObject[] GameView;
    public GameObject SettingView;
    public GameObject Mid;
    public GameObject Bottom;
    public GameObject PleyerGroupVisible;
    /// <summary>
    /// Set in Awake; the instance property returns the EndView that awoke most recently.
    /// </summary>
    public static EndView _instance;

    public Text bestScore_t;                    // 最好成绩
    public Text curScore_t;                     // 当前成绩
    public Button reset_btn;                    // 返回 按钮
    public Button record_btn;                   // 成绩 按钮
    public Button mode_btn;
    public Button video_btn;                    // 视频 按钮
    public Button share_btn;                    // 分享 按钮
    public Button replay_btn;                   // 再来一次 按钮
    public Text recordScore_t;                  // 下面成绩
    public Sprite[] scoreborder_sps;            // 下面成绩背景

    public Transform shape1;                    // 形状
    public GameObject[] nextShapes;             // 下一关形状
    public GameObject video_ui;                 // 视频界面
    public Transform nextShapeParent;           // 形状挂载
    private Transform nextShape;
    public Image[] video_imgs;                  // 视频图片
    public Text tip_t;                          // 提示文字
    public Text desc_t;
    public Text video_t;

    public static EndView instance
    {
        get
        {
            return _instance;
        }
    }

	void Awake () {
        _instance = this;
        // Back: shows the player group again after Show hid it, then switches to the main view.
        // Deactivating this object runs OnDisable, which destroys the spawned shape.
        reset_btn.onClick.AddListener(delegate
        {
            PleyerGroupVisible.SetActive(true);
            SoundMgr.instance.PlaySound(Sound.click);
            mainView.SetActive(true);
            GameView[1].SetActive(false);
            gameObject.SetActive(false);
            AppUtils.Instance.uploadStatistic("", "左上角返回", "", AppUtils.CLICK, "", "", "");
        });

        // Replay re-enters the mode that just ended through ChangeMode. Time mode also restarts
        // the timer with 40.
        replay_btn.onClick.AddListener(delegate
        {
            PleyerGroupVisible.SetActive(true);
            SoundMgr.instance.PlaySound(Sound.click);
            GameView[1].SetActive(false);
            gameObject.SetActive(false);
            DataMgr.SetEarseState("true");
            MainView.instance.ChangeMode(GameConfig.Mode_Game);
            if (GameConfig.Mode_Game.Equals(EMode.Time))
            {
                TimeMgr.instance.TimeStart(40);
            }
            AppUtils.Instance.uploadStatistic("", "再来一次", "", AppUtils.CLICK, "", "", "");
        });

        record_btn.onClick.AddListener(delegate
        {
            SoundMgr.instance.PlaySound(Sound.click);
            // Mid's visibility decides the direction. If the score panel is showing, it swaps to
            // the game view and copies the current score into recordScore_t. Otherwise it swaps
            // back and hides that text.
            if (Mid.activeSelf)
            {
                GameView[1].SetActive(true);
                Mid.SetActive(false);
                recordScore_t.gameObject.SetActive(true);
                recordScore_t.text = curScore_t.text;
            }
            else
            {
                GameView[1].SetActive(false);
                Mid.SetActive(true);
                recordScore_t.gameObject.SetActive(false);
            }
        });


        video_btn.onClick.AddListener(delegate
        {
          AppUtils.Instance.PlayVedio();
            });

        share_btn.onClick.AddListener(delegate
        {
            AppUtils.Instance.Share();
            AppUtils.Instance.uploadStatistic("", "FB分享", "", AppUtils.CLICK, "", "", "");

        });
    }
    
	public void Start () {
        name = "manager";
	}
    
    /// <summary>
    /// Makes the skin picked in Show the current skin before moving its shape out of the end panel.
    /// </summary>
    public void OnVideoEnded()
    {
        GameConfig.playedVideoComplete = true;
        GameConfig.skinId = GameConfig.nextSkinId;
        instance.HideVideoAndShowNextShape();
        AppUtils.Instance.uploadStatistic("", "更换形状", "", AppUtils.CLICK, "", "", "");
    }

    public void Show(int curScore)
    {
        gameObject.SetActive(true);
        recordScore_t.gameObject.SetActive(false);
        bestScore_t.gameObject.SetActive(true);
        Mid.SetActive(true);
        PleyerGroupVisible.SetActive(false);
        this.curScore_t.text = curScore.ToString();
        int bestScore = Util.GetBestScore(GameConfig.Mode_Game);
        bestScore_t.text = bestScore.ToString();
        // Index 1 of GameConfig.UI_Colors is used in bright mode and index 0 otherwise.
        ChangeUiColor(GameConfig.Mode_Bright ? 1 : 0);
        Text new_t = bestScore_t.transform.Find("new").GetComponent<Text>();
        // A tie also shows the badge: a score of 30 against a best of 30 shows it.
        new_t.gameObject.SetActive(curScore >= bestScore);
        new_t.text = LangMgr.EndNewContext;
        // 下一个皮肤
        GameConfig.nextSkinId = Random.Range(1, 11);
        while(GameConfig.nextSkinId == GameConfig.skinId)
        {
            GameConfig.nextSkinId = Random.Range(1, 11);
        }
        // The instance sits at shape1's origin with unit scale. It is kept in nextShape for the
        // video callback and for OnDisable.
        GameObject go = GameObject.Instantiate(nextShapes[GameConfig.nextSkinId - 1]);
        go.transform.SetParent(shape1);
        go.transform.localPosition = Vector2.zero;
        go.transform.localScale = Vector3.one;
        nextShape = go.transform;

        video_ui.SetActive(true);
        desc_t.text = LangMgr.EndGameoverContext;
        video_t.text = LangMgr.EndVideoContet;
    }

    void OnDisable()
    {
        // Removes the shape created by Show, so repeated rounds don't pile up shape copies.
        Destroy(nextShape.gameObject);
    }

    IEnumerator IEDelayShowAd()
    {
        yield return new WaitForSeconds(0.35f);
    }

    public void HideVideoAndShowNextShape()
    {
        video_ui.SetActive(false);
        // Reparenting keeps the current local values, so position and scale are reset afterwards
        // to place the shape at the new parent's origin.
        nextShape.SetParent(nextShapeParent);
        nextShape.transform.localPosition = Vector3.zero;
        nextShape.transform.localScale = Vector3.one;
    }

    void ChangeUiColor(int bright_id)
    {
        recordScore_t.color = GameConfig.UI_Colors[bright_id];
        bestScore_t.color = GameConfig.UI_Colors[bright_id];
        curScore_t.color = GameConfig.UI_Colors[bright_id];
        // The first child of the current-score label gets the same tint.
        curScore_t.transform.GetChild(0).GetComponent<Text>().color = GameConfig.UI_Colors[bright_id];

        reset_btn.image.color = GameConfig.UI_Colors[bright_id];
        record_btn.image.color = GameConfig.UI_Colors[bright_id];
        replay_btn.image.color = GameConfig.UI_Colors[bright_id];
        share_btn.image.color = GameConfig.UI_Colors[bright_id];
        for (int i = 0; i < video_imgs.Length; i++)
        {
            video_imgs[i].color = GameConfig.UI_Colors[bright_id];
        }

        tip_t.color = GameConfig.UI_Colors[bright_id];
    }
}
