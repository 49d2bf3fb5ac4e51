/*
 * Keeps its object across scene loads and reports pause, resume and quit to Umeng Analytics from
 * Unity's application callbacks.
 */
using UnityEngine;
using Umeng ;
public class UmengManager : MonoBehaviour {
    private void Awake()
    {
       
        DontDestroyOnLoad(this.transform.gameObject);
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Analytics.onPause();
        }
        else
        {
            Analytics.onResume();
        }
    }

    //关闭应用
    void OnApplicationQuit()
    {
        Analytics.onKillProcess();
    }


}
