
public partial class SoundManager
{
    // ボイス の定数
    public enum ENUM_VOICE
    {
        MEOW = 0,       // 鳴き声
    }
}                       // クラス終了
