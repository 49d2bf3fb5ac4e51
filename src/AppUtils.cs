/*
 * Bridges the game to the Android host activity and to the Facebook SDK, reached through a static
 * instance set in Awake. Awake fetches the current Android activity from UnityPlayer; Start then
 * hides the native splash and initialises Facebook. Later calls for splash, video and referrer go
 * through that activity object and are skipped when it is null, as on non-Android platforms.
 * Statistics go to a static Java class instead, and back-key handling quits the app on a quick
 * double press.
 */
using UnityEngine;
using Facebook.Unity;
using System;

public class AppUtils : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and never cleared, so Instance is null until this object has woken; SdkMgr
    /// reaches the component through it.
    /// </summary>
    static AppUtils _instance;
    public static AppUtils Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// FILETIME value of the last back-key press, or 0 before the first; MobileInput measures the
    /// next press against it.
    /// </summary>
    long currentTime = 0;

    /**Like
    * 表示统计的是show（展示），点击类型
    */
    public const int SHOW = 1;
    /**
     * 表示统计的是click（点击），点击类型
     */
    public const int CLICK = 2;
    /**
     *表示统计的是open dialog（窗口打开），点击类型
	 */
    public const int OPEN = 5;
    /**
     *表示统计的是登录统计
     */
    public const int LOGIN = 9;
    /**
     *表示统计的是掉量
     */
    public const int DROPOUT = 10;
    /**
     * 表示统计的是注册
     */
    public const int REGISTERED = 11;

    /// <summary>
    /// Reference screen sizes in portrait orientation, width before height, at 1080p, 2K and 720p.
    /// </summary>
    public const int DEFAULTSCREENWIDTH = 1080;
    public const int DEFAULTSCREENHEIGHT = 1920;

    public const int DEFAULTSCREENWIDTH2K = 1440;
    public const int DEFAULTSCREENHEIGHT2K = 2560;

    public const int DEFAULTSCREENWIDTH720 = 720;
    public const int DEFAULTSCREENHEIGHT720 = 1280;


    /// <summary>
    /// Fetched in Awake only on Android; elsewhere it stays null, which turns every activity call
    /// below into a no-op.
    /// </summary>
    AndroidJavaObject m_activity = null;

    string facebook_id = "YOUR_FACEBOOK_APP_ID";
    string video_id = "YOUR_VIDEO_ID";


    /// <summary>
    /// 隐藏开屏
    /// </summary>
    public void HideAndroidSplash()
    {
        // Without a fetched activity there is no native splash to hide.
        if (Application.platform.Equals(RuntimePlatform.WindowsEditor) || m_activity == null)
        {
            return;
        }
        m_activity.Call("hideSplash");
    }

    void Awake()
    {
        _instance = this;
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            // UnityPlayer.currentActivity is the activity hosting the Unity player; it is read
            // once and kept for all later calls.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after every Awake, so m_activity is already set when the splash is hidden.
        HideAndroidSplash();
        // Renames the GameObject, so anything that locates it by name finds it as AppUtils
        // whatever it is called in the scene.
        this.name = "AppUtils";

        //初始化
        FB.Init(facebook_id);
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 手机返回键监听
    /// </summary>
    public void MobileInput()
    {
        // GetKeyDown is true only in the frame the key goes down, so this must be polled every
        // frame to see each press.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.A))
        {
            // Two presses 300 ms apart differ by 3,000,000 ticks, under the 5,000,000 limit, so
            // the app quits; at 800 ms the second press just becomes the new reference time.
            if (currentTime != 0)
            {
                // ToFileTime counts 100-nanosecond intervals, as TimeSpan ticks do: a second press
                // within 500 ms quits.
                if (DateTime.Now.ToFileTime() - currentTime < TimeSpan.FromMilliseconds(500).Ticks)
                {
                    //统计退出应用
                    AppUtils.Instance.uploadStatistic("", "退出应用", "", CLICK, "", "", "");
                    // Application.Quit is ignored in the editor.
                    Application.Quit();
                }
                else
                {
                    currentTime = DateTime.Now.ToFileTime();
                }
            }
            else
            {
                currentTime = DateTime.Now.ToFileTime();
            }
        }
    }

    /// <summary>
    /// share
    /// </summary>
    public void Share()
    {
        // The English words of the message are joined with non-breaking spaces and a Chinese
        // version is appended; the third argument is an empty string.
        FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=com.game.magicgeometry"),//链接
                "WOW!\u00A0I\u00A0am\u00A0the\u00A0KING\u00A0of\u00A0BRAIN\u00A0TEASERS\u00A0in\u00A0Magic Geometry!\u00A0Are\u00A0you\u00A0smarter\u00A0than\u00A0me?\u00A0Try\u00A0to\u00A0challenge!" + " 我玩Magic Geometry简直太帅了！还有谁？来挑战我吧！",//描述
                 string.Empty);
    }

    /// <summary>
    /// 统计
    /// </summary>
    /// <param name="channel">渠道</param>
    /// <param name="customCode">自定义码</param>
    /// <param name="senderId">senderid</param>
    /// <param name="operateType">类型</param>
    /// <param name="tabCategory"></param>
    /// <param name="remarks"></param>
    /// <param name="type"></param>
    public void uploadStatistic(string channel, string customCode, string senderId, int operateType, string tabCategory, string remarks, string type)
    {
        // On every other platform nothing is recorded.
        if (!Application.platform.Equals(RuntimePlatform.Android))
        {
            return;
        }
        using AndroidJavaClass stattisticManager = new AndroidJavaClass("com.batmobi.unity.StatisticManager");
        if (stattisticManager != null)
        {
            // Passes customCode and operateType to the static Java uploadStatistic method; the
            // using declaration releases the Java class handle when the method returns.
            stattisticManager.CallStatic("uploadStatistic", customCode, operateType);
        }
    }

    /// <summary>
    /// ref点击
    /// </summary>
    void doSendRef()
    {
        if (Application.platform.Equals(RuntimePlatform.WindowsEditor))
        {
            return;
        }
        if (m_activity != null)
        {
            // A fixed, URL-encoded referrer string handed unchanged to the activity's doSendRef.
            string refmanager = "utm_source%3Dmundomedia_int%26utm_medium%3Dcpc%26utm_term%3Drunning%252Bshoes%26utm_content%3Dlogolink%26utm_campaign%3Dspring_sale";
            m_activity.Call("doSendRef", refmanager);
        }
    }

    /// <summary>
    /// 加载视频
    /// </summary>
     public void LoadVedio()
    {
        if (m_activity != null)
        {
            // video_id goes to the activity's loadVideo; PlayVedio then asks the activity to play.
            m_activity.Call("loadVideo", video_id);
        }
    }
    public void PlayVedio()
    {
        if (m_activity != null)
        {
            m_activity.Call("playVideo");
        }
     }


    public void OnVideoEnd()
    {
        // Hands the video-finished event on to EndView.instance.
        EndView.instance.OnVideoEnded();
    }


}
