/*
 * Shows a pop-up over the game: OnEnable colours its box from GameConfig.Mode_Bright, sets
 * GameView.instance.isAlert, slides the arrow images in and scales the content up, revealing
 * close_btn after the 0.4 second delay plus 0.4 second scale. Both buttons call CloseAlert(true),
 * which shrinks the content, slides the arrows out and deactivates the object once the one-second
 * arrow tween ends; OnDisable then clears isAlert. The video button first hides GameView's erase
 * button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VideoAlert : MonoBehaviour
{
    private static VideoAlert _instance; //场景单例

    public Button
        video_btn,
        close_btn; //2个选择按钮

    public Image box; // 背景


    public Button close2_btn;

    public Text tip_t; //提示文本

    [Header("箭头效果")] public Image up, down;

    public Transform context;

    public static VideoAlert instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
        video_btn.onClick.AddListener(() =>
        {
            GameView.instance.ShowEarseBtn(false);

            CloseAlert(true);
        });

        close_btn.onClick.AddListener(() =>
        {
            Debug.Log("close");
            CloseAlert(true);
        });
    }


    /// <summary>
    /// close_btn is hidden again here so the next opening reveals it only after the scale-in
    /// finishes.
    /// </summary>
    public void CloseAlert(bool check = false)
    {
        context.DOScale(0, 0.1f);
        up.rectTransform.DOMoveY(8, 1f);
        down.rectTransform.DOMoveY(-8, 1f).OnComplete(() =>
        {
            close_btn.gameObject.SetActive(false);
            gameObject.SetActive(false);
        });
        // CheckDead runs immediately, while deactivation waits for the tween, so isAlert is still
        // true during this call.
        if (check)
            GameView.instance.CheckDead(true);
    }


    private void OnEnable()
    {
        // The bright scheme picks UI colour 1 and the other picks 0, matching
        // MainView.ChangeUiColor.
        var bgId = GameConfig.Mode_Bright ? 1 : 0;
        box.color = GameConfig.UI_Colors[bgId];
        GameView.instance.isAlert = true;
        up.rectTransform.DOMoveY(-0.2f, 0.8f);
        down.rectTransform.DOMoveY(0.2f, 0.8f);
        context.DOScale(1f, 0.4f).SetDelay(0.4f).OnComplete(() => { close_btn.gameObject.SetActive(true); });
        tip_t.text = LangMgr.VideoAlert;
    }

    private void OnDisable()
    {
        GameView.instance.isAlert = false;
    }
}
