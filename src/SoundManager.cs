/*
 * Central audio player reached through the static Instance. Awake adds one looping AudioSource for
 * BGM and 16 each for effects and voices. Update copies the mute and volume settings in volume
 * onto every source each frame. The Play methods start clips only while the "neko_gatya_sound_flg"
 * preference is 1, with a missing key counting as 1. Enum values double as indexes into the clip
 * arrays, so their order must match the arrays set in the inspector.
 */
using UnityEngine;

public partial class SoundManager : MonoBehaviour
{
    // BGM の定数
    public enum ENUM_BGM
    {
        MAIN = 0,       // メイン
    }

    // SE の定数
    public enum ENUM_SE
    {
        BUTTON = 0,     // ボタン
        POPUP = 1,      // ポップアップ
        GACYA = 2,      // ガチャ
        CAT = 3,        // ネコ
    }

    /// <summary>
    /// SoundManagerのインスタンス
    /// </summary>
    protected static SoundManager instance;

    /// <summary>
    /// BGM保持用
    /// </summary>
    private AudioSource BGMsource;

    /// <summary>
    /// BGM保持用配列
    /// </summary>
    public AudioClip[] BGM;

    /// <summary>
    /// SE保持用配列
    /// </summary>
    public AudioClip[] SE;

    /// <summary>
    /// ボイス保持用配列
    /// </summary>
    public AudioClip[] Voice;

    /// <summary>
    /// Sixteen sources cap overlapping effects. PlaySE takes the first idle one, and when all
    /// sixteen are playing the new sound is dropped.
    /// </summary>
    private AudioSource[] SEsources = new AudioSource[16];
    private AudioSource[] VoiceSources = new AudioSource[16];

    private GameData gameData;

    public SoundVolume volume = new SoundVolume();

	/// <summary>
	/// Finds the first SoundManager in the scene on first use and caches it. If none exists, an
	/// error is logged and null is returned, so the caller's next member access fails.
	/// </summary>
	public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
                if (instance == null)
                {
                    Debug.LogError("SoundManager Instance Error");
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("SoundManager");
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        // When more than one object carries the "SoundManager" tag, this one is destroyed;
        // otherwise it is kept across scene loads.
        if (gameObjects.Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }

        // BGM用AudioSourceを生成し、ループを有効にする
        BGMsource = this.gameObject.AddComponent<AudioSource>();
        BGMsource.loop = true;

        // SE用のAudioSourceを生成
        for (int i = 0; i < SEsources.Length; i++)
        {
            SEsources[i] = this.gameObject.AddComponent<AudioSource>();
        }

        // ボイス用のAudioSourceを生成
        for (int j = 0; j < VoiceSources.Length; j++)
        {
            VoiceSources[j] = this.gameObject.AddComponent<AudioSource>();
        }
    }

    void Update()
    {
        // Settings are reapplied every frame, so setting volume.BGM (GameManager sets it to 0.4)
        // takes effect on the next Update without further calls.
        BGMsource.mute = volume.Mute;

        foreach (AudioSource SEsource in SEsources)
        {
            SEsource.mute = volume.Mute;
        }
        foreach (AudioSource Voicesource in VoiceSources)
        {
            Voicesource.mute = volume.Mute;
        }

        BGMsource.volume = volume.BGM;

        foreach (AudioSource SEsource in SEsources)
        {
            SEsource.volume = volume.SE;
        }
        foreach (AudioSource Voicesource in VoiceSources)
        {
            Voicesource.volume = volume.Voice;
        }

    }

    /// <summary>
    /// BGM再生処理
    /// </summary>
    /// <param name="bgmNo">ENUM_BGMのプロパティ</param>
    /// <param name="loopFlg">ループ可能フラグ</param>
    public void PlayBGM(ENUM_BGM bgmNo, bool loopFlg = true)
    {
        int index = (int)bgmNo;

        // サウンドオン
        if (PlayerPrefs.GetInt("neko_gatya_sound_flg", 1)
            == 1)
        {
            // 要求に満たないものが指定された場合
            if (0 > index || BGM.Length <= index)
            {
                // Out-of-range indexes are ignored silently; MAIN (0) needs at least one BGM clip.
                return;
            }

            // ループフラグを登録する
            this.BGMsource.loop = loopFlg;

            // BGMを切り替える
            this.BGMsource.Stop();
            // Stopping before swapping the clip restarts the track from the beginning, even when
            // the same clip was already playing.
            this.BGMsource.clip = BGM[index];
            this.BGMsource.Play();
        }
    }

    public void StopBGM()
    {
        this.BGMsource.Stop();
        this.BGMsource.clip = null;
    }


    /// <summary>
    /// SE再生処理
    /// </summary>
    /// <param name="seNo">鳴らすSEの番号</param>
    public void PlaySE(ENUM_SE seNo)
    {
        int index = (int)seNo;

        // サウンドオン
        if (PlayerPrefs.GetInt("neko_gatya_sound_flg", 1)
            == 1) {
            // 要求に満たないものが指定された場合
            if (0 > index || SE.Length <= index)
            {
                return;
            }

            foreach (AudioSource SEsource in SEsources)
            {
                if (!SEsource.isPlaying)
                {
                    SEsource.clip = SE[index];
                    SEsource.Play();
                    return;
                }
            }
            return;
        }
    }

    public void StopSE()
    {

        foreach (AudioSource SEsource in SEsources)
        {
            SEsource.Stop();
            // Halts and clears all sixteen effect sources at once.
            SEsource.clip = null;
        }

    }

    /// <summary>
    /// ボイス再生処理
    /// </summary>
    /// <param name="voiceNo">鳴らすボイスの番号</param>
    public void PlayVoice(ENUM_VOICE voiceNo)
    {
        int index = (int)voiceNo;

        // サウンドオンフラグを取得
        if (PlayerPrefs.GetInt("neko_gatya_sound_flg", 1)
            == 1)
        {
            // 要求に満たないものが指定された場合
            if (0 > index || Voice.Length <= index)
            {
                return;
            }

            // Voices use their own pool in the same way, so voices and effects never take each
            // other's sources.
            foreach (AudioSource Voicesource in VoiceSources)
            {
                if (!Voicesource.isPlaying)
                {
                    Voicesource.clip = Voice[index];
                    Voicesource.Play();
                    return;
                }
            }
            return;
        }
    }

    public void StopVoice()
    {
        foreach (AudioSource Voicesource in VoiceSources)
        {
            Voicesource.Stop();
            Voicesource.clip = null;
        }
    }
}                       // クラス終了
