/*
 * Keeps one scene-surviving audio object with separate AudioSources for background music, effects,
 * speech, UI buttons and player speech. Awake loads the saved volume from PlayerPrefs and applies
 * it to all of them. Effects and UI sounds play as overlapping one-shots; speech replaces whatever
 * is playing; player speech is ignored while a line is already playing. TemporaryBgAc swaps the
 * music for a while and restores the earlier clip and play state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager self;
    /// <summary>
    /// 專用來播放背景音樂
    /// 因為背景音樂和一般音效有差別
    /// 所以目前使用兩個喇叭來播放
    /// </summary>
    public AudioSource bgAS;

    /// <summary>
    /// 音效專用的喇叭
    /// </summary>
    public AudioSource effectAS;
    /// <summary>
    /// 講話專用的喇叭
    /// </summary>
    public AudioSource speakAS;
    /// <summary>
    /// UI專用的喇叭
    /// </summary>
    public AudioSource uiBtnAS;

    public AudioSource playerSpeakAs;
    #region EF
    public void SetPlayUIBtnSound(AudioClip audioClip)
    {
        uiBtnAS.PlayOneShot(audioClip);
    }
    #endregion
    // UI背景音樂
    public AudioClip ef_UI;
    public AudioClip[] normalEnemyDead;//普通敌人死亡
    public AudioClip[] nurseEnemyDead;//护士敌人死亡
    public AudioClip[] butchEnemyDead;//屠夫敌人死亡
    // 爆头
    public AudioClip[] headShootAudioClip;
    // 玉兔受傷
    public AudioClip playerHurtAudioClip;
    // 遠程敵人出現
    public AudioClip[] enemyBornAudioClip;
    // UI動作
    public AudioClip[] uiBtnAudioClip;
    public AudioClip[] headShootPlayerAc;
    // ”敌人来袭“
    public AudioClip[] enemyWaveUnlockAc;
    public AudioClip[] gameStartAc;
    public AudioClip[] playerSkillAc;
    public AudioClip playerHurtAc;
    public AudioClip oilBoxDeadPlayerAc;

    public AudioClip oilBoxDeadAudioClip;  // 油桶音效
    public AudioClip iceSkillAudioClip;  // 冰冻技能
    public AudioClip pigHeadHitAudioClip; // 猪头
    public AudioClip goodDogComeAudioClip; // 好队友音效
    public AudioClip planeflyAudioClip; // 飞机音效
    public AudioClip boomSkillButtonAudiClip; // 点击技能按钮
    public AudioClip boomSkillbgAudioClip; // 技能背景音
    public AudioClip xiaochouHeadHit; // 小跳人爆头板砖
    public AudioClip xiaochouHide; // 小跳人躲藏
    public AudioClip xiaochouBoxHit; // 刺破他的头盖骨
    public AudioClip xiaochouCome;
    public AudioClip xiaochouUpBall; // 弹起的音效

    public AudioClip bg_boss;

    /// <summary>
    /// 是否已經播放過
    /// </summary>
    public bool beAllSoundPlay;
    /// <summary>
    /// 當前語音播放
    /// </summary>
    private AudioClip curPlayerSpeakAudioClip;

    /// <summary>
    /// 音量，0-1，0是最低 1是最大
    /// </summary>
    public float soundvoice;

    void Awake()
    {
        self = this;
        // The volume defaults to 1 when the key has never been saved.
        soundvoice = PlayerPrefs.GetFloat("voiceCurSlider", 1f);
        DontDestroyOnLoad(this.gameObject);
        // Runs after loading so every source starts at the saved volume; the UI button source is
        // set directly.
        SetAllSoundVoice();
    }
    public void SetAllSoundVoice()
    {
        SetBgAudioVolume(soundvoice);
        SetEffectAudioVolume(soundvoice);
        SetSpeakAudioVolume(soundvoice);
        SetPlayerSpeakAudioVolume(soundvoice);
        uiBtnAS.volume = soundvoice;
    }


    private Dictionary<string, float> EffectAudioDic = new Dictionary<string, float>(); // 防止多个相同音效播放，造成重叠播放，这里统一过滤下，放到字典的克隆一下


    /// <summary>
    /// 播放音效
    /// 傳入一個聲音檔，然後播放
    /// </summary>
    public void SetEffectAC(AudioClip audioClip)
    {
        // PlayOneShot plays on top of any sound already playing, without replacing the source's
        // clip.
        effectAS.PlayOneShot(audioClip);

    }

    /// <summary>
    /// 播放講話音效
    /// 傳入一個聲音檔，然後播放
    /// </summary>
    public void SetPlaySpeakAC(AudioClip audioClip)
    {
        // A null clip returns early and leaves the current speech playing.
        if (audioClip == null) return;
        // Stopping first makes the new line replace the old one at once.
        speakAS.Stop();
        speakAS.clip = audioClip; // 要播放的語音
        speakAS.Play();
    }
    /// <summary>
    /// 停止講話音效
    /// </summary>
    public void SetStopSpeakAC()
    {
        speakAS.Stop();
    }

    /// <summary>
    /// 播放背景音樂
    /// 傳入一個聲音檔，然後播放
    /// </summary>
    public void SetPlayBgAC(AudioClip audioClip)
    {
        // This overload swaps the clip and starts it from the beginning; the bool overload only
        // plays or stops the current clip.
        bgAS.clip = audioClip; // 要播放的BgMusic
        bgAS.Play(); // 開始BgMusic
    }


    /// <summary>
    /// 開關背景音樂
    /// </summary>
    public void SetPlayBgAC(bool isPlay)
    {
        if (isPlay)
        {
            bgAS.Play();
        }
        else
        {
            bgAS.Stop();
        }
    }
    /// <summary>
    /// 設定背景音樂音量
    /// </summary>
    public void SetBgAudioVolume(float volume)
    {
        bgAS.volume = volume;
    }

    /// <summary>
    /// 設定「音效」喇叭的音量
    /// </summary>
    public void SetEffectAudioVolume(float volume)
    {
        effectAS.volume = volume;
    }
    /// <summary>
    /// 設定「講話」喇叭的音量
    /// </summary>
    public void SetSpeakAudioVolume(float volume)
    {
        speakAS.volume = volume;
    }

    // 设置主角说话语音
    public void SetPlayerSpeakAudioVolume(float volume)
    {
        playerSpeakAs.volume = volume;
    }
    /// <summary>
    /// 去掉相同的输入播放
    /// </summary>
    /// <param name="CurAudioClip"></param>
    /// <returns></returns>
    private bool isCanPlayEffect(AudioClip CurAudioClip)
    {
        // Keyed by clip name, so clips with the same name share an entry. The first request stores
        // the clip's length and plays; later ones play only if the stored value is 0 or less.
        if (EffectAudioDic.ContainsKey(CurAudioClip.name))
        {
            if (EffectAudioDic[CurAudioClip.name] <= 0)
            {
                return true;// 当音效播放时间等于0的时候可以播放
            }
            else
            {
                return false;
            }
        }
        else
        {
            EffectAudioDic.Add(CurAudioClip.name, CurAudioClip.length);
            return true;
        }
    }
    bool isBeforeBgPlaying;
    AudioClip acBefore;
    /// <summary>
    /// true开始Bg，false结束回收Bg
    /// </summary>
    public void TemporaryBgAc(bool isStart,AudioClip curBg)
    {
        if (isStart==true)
        {
            // The start call saves the clip and play state, and the end call restores them. If the
            // music was stopped before, the end call sets the old clip, which starts it, then
            // stops it again. A second start before an end overwrites the saved values.
            isBeforeBgPlaying = bgAS.isPlaying;
            acBefore = bgAS.clip;
            SetPlayBgAC(curBg);
        }
        else
        {
            SetPlayBgAC(acBefore);
            SetPlayBgAC(isBeforeBgPlaying);
        }

    }

    public void PlayBgAudioClip()
    {
        // The fight music is taken from the level entry for the selected chapter.
        SetPlayBgAC(LevelManager.instance.levelInfors[DataManager.Instance.curSelectChapterI].level_bgfight);
    }


    public void SetPlayPlayerSpeak(AudioClip ac)
    {
        // Player speech never cuts itself off: a new line is dropped while one is playing or when
        // the clip is null.
        if (playerSpeakAs.isPlaying == false && ac != null)
        {
            playerSpeakAs.clip = ac;
            playerSpeakAs.Play();
        }
    }
}
