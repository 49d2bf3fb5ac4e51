/*
 * Plays background music and one-shot effects through two AudioSources, reached through the
 * instance set in Awake. SoundOn silences the effects only; PlayBgm ignores it.
 */
using UnityEngine;
using DG.Tweening;

public class SoundMgr : MonoBehaviour {

    private static SoundMgr _instance;

    public AudioSource bgmAs;
    public AudioSource soundAs;
    public AudioClip ringPut_ac;
    public AudioClip ringMake_ac;
    public AudioClip click_ac;
    public AudioClip destroy_ac;
    public AudioClip chan_ac;
    public bool SoundOn=true;//声音模式开启与否

    public static SoundMgr instance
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

    public void PlayBgm(bool isPlay)
    {
        if (isPlay)
        {
            bgmAs.Play();
        }
        else
        {
            bgmAs.Pause();
        }
    }
	/// <summary>
	/// SoundOn is checked at call time, so a chan sound requested while sound is on still plays
	/// after the delay, even if sound is turned off in between.
	/// </summary>
	public void PlaySound(Sound sound)
    {
        if (!SoundOn)
        {
            return;
        }
        switch (sound)
        {
            case Sound.ringPut:
                soundAs.PlayOneShot(ringPut_ac);
                break;
            case Sound.ringMake:
                soundAs.PlayOneShot(ringMake_ac);
                break;
            case Sound.click:
                soundAs.PlayOneShot(click_ac);
                break;
            case Sound.destroy:
                soundAs.PlayOneShot(destroy_ac);
                break;
            case Sound.chan:
                // Invoke finds DelayPlay by name, so renaming that method breaks the delayed sound
                // without a compile error.
                Invoke("DelayPlay", 0.35f );
                break;
        }
    }
    void DelayPlay()
    {
        soundAs.PlayOneShot(chan_ac);
    }
}
