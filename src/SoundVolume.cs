using System;


/// <summary>
/// 音量
/// </summary>
[Serializable]
public class SoundVolume
{
    public float BGM = 1.0f;                // BGM
    public float SE = 1.0f;                 // SE
    public float Voice = 1.0f;              // ボイス
    public bool Mute = false;               // ミュート
}                       // クラス終了
