/*
 * Counts a game timer down each frame from the value given to TimeStart and calls gameoverAc once
 * it reaches zero. After that it stays paused until started again.
 */
using UnityEngine;

public class TimeMgr : MonoBehaviour
{
    private static TimeMgr _instance;
    private float _time;
    private float _timeMax;
    private bool _pause = true;
    public System.Action gameoverAc;

    public static TimeMgr instance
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

    void Update()
    {
        if (_pause)
        {
            return;
        }
        // The check comes before the subtraction, so game over fires the frame after time crosses
        // zero and _time may be slightly negative.
        if (_time <= 0)
        {
            _pause = true;
            Debug.Log("GameOver");
            gameoverAc();
            return;
        }
        _time -= Time.deltaTime;
    }
    public void TimeStart(float t)
    {
        _time = t;
        _timeMax = t;
        _pause = false;
    }
    public void TimePause()
    {
        _pause = true;
    }
    public void TimeAdd(float t)
    {
        // The time is capped at the start value: started at 60 with 50 left, adding 20 gives 60.
        _time = Mathf.Min(_time + t, _timeMax);
    }
    public float GetTime()
    {
        return _time;
    }

}
