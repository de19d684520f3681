/*
 * Owns two AudioSources: one loops the current background track, and the other plays effects with
 * PlayOneShot so that several can overlap. The on/off flags live in the GameDataPlayControl
 * singleton and are read at every play call, so nothing is cached here. Turning music off stops
 * the track at once, but turning it back on starts nothing until a Play_*_Music method is called
 * again. Turning sound off leaves effects that are already playing alone.
 */
using UnityEngine;

/// <summary>
/// Plays the background music on one AudioSource and the effects on another. Music plays only while
/// music is on and effects only while sound is on; both flags are kept in GameDataPlayControl.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    [SerializeField] private AudioSource sMusicSource;
    [SerializeField] private AudioSource sEffectSource;

    [SerializeField] private AudioClip sIntroMusic;
    [SerializeField] private AudioClip sInGameMusic;
    [SerializeField] private AudioClip sEndingMusic;

    [SerializeField] private AudioClip sButtonClickSound;
    [SerializeField] private AudioClip sBlockSlideSound;
    [SerializeField] private AudioClip sStageClearSound;
    [SerializeField] private AudioClip sStageFailureSound;
    [SerializeField] private AudioClip sRewardSound;
    [SerializeField] private AudioClip sSwapSelectSound;
    [SerializeField] private AudioClip sSwapChangeSound;
    [SerializeField] private AudioClip sSwapButtonSound;

    /// <summary>
    /// When no AudioSource was assigned in the Inspector, falls back to one added to this
    /// GameObject with default settings, so PlayMusic and PlayEffect never reach a null source.
    /// </summary>
    private void Awake()
    {
        if (sMusicSource == null)
        {
            sMusicSource = gameObject.AddComponent<AudioSource>();
        }
        if (sEffectSource == null)
        {
            sEffectSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public bool SoundOnOff
    {
        get { return Singleton<GameDataPlayControl>.Instance.SoundOnOff; }
        set { Singleton<GameDataPlayControl>.Instance.SoundOnOff = value; }
    }

    public bool MusicOnOff
    {
        get { return Singleton<GameDataPlayControl>.Instance.MusicOnOff; }
        set {
            Singleton<GameDataPlayControl>.Instance.MusicOnOff = value;
            if (value == false)
            {
                sMusicSource.Stop();
            }
        }
    }

    /// <summary>
    /// Setting the clip and calling Play restarts the track from the beginning, even when the same
    /// clip is already playing. loop is set on every call so that the clip repeats until another
    /// track replaces it or MusicOnOff is set to false.
    /// </summary>
    private void PlayMusic(AudioClip clip)
    {
        if (!MusicOnOff)
        {
            return;
        }
        sMusicSource.clip = clip;
        sMusicSource.loop = true;
        sMusicSource.Play();
    }

    private void PlayEffect(AudioClip clip)
    {
        if (SoundOnOff)
        {
            sEffectSource.PlayOneShot(clip);
        }
    }

    public void Play_IntroBackgorund_Music() { PlayMusic(sIntroMusic); }
    public void Play_InGameBackgorund_Music() { PlayMusic(sInGameMusic); }
    public void Play_EndingBackgorund_Music() { PlayMusic(sEndingMusic); }

    public void Play_ButtonClick_Effect_Sound() { PlayEffect(sButtonClickSound); }
    public void Play_BlockSlide_Effect_Sound() { PlayEffect(sBlockSlideSound); }
    public void Play_StageClear_Effect_Sound() { PlayEffect(sStageClearSound); }
    public void Play_StageFailure_Effect_Sound() { PlayEffect(sStageFailureSound); }
    public void Play_Reward_Effect_Sound() { PlayEffect(sRewardSound); }
    public void Play_SwapSelect_Effect_Sound() { PlayEffect(sSwapSelectSound); }
    public void Play_SwapChange_Effect_Sound() { PlayEffect(sSwapChangeSound); }
    public void Play_SwapButton_Effect_Sound() { PlayEffect(sSwapButtonSound); }
}
