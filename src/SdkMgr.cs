/*
 * Static entry point for video playback that forwards to AppUtils, whose instance must already be
 * set.
 */
using UnityEngine;

public class SdkMgr : MonoBehaviour
{ 
    static SdkMgr _instance;

    public static SdkMgr instance
    {
        get
        {
            return _instance;
        }
    }


    void Awake()
    {
        _instance = this;
    }

    void Start()
    { 
    }

    /// <summary>
    /// 播放视频
    /// </summary>
    public static void PlayVideo()
    { 
        AppUtils.Instance.PlayVedio();
    }





}
