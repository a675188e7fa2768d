
/// <summary>
/// 定数
/// </summary>
public static class Constant
{
    // 背景画像（Resources/BG/）
    public static readonly string[] BG_COLOR_IMGS = { "bg_pink", "bg_blue", "bg_green" };

    // ガチャを回せる最大回数
    public const int GATYA_MAX = 3;

    // ごはん1回分
    public const int GOHAN_COST = 100;
}                       // クラス終了
