
/// <summary>
/// レア度
/// </summary>
public static class RANK
{
    public const int NORMAL = 0;            // ノーマル
    public const int RARE = 1;              // レア
    public const int SUPER_RARE = 2;        // スーパーレア
    public const int ULTRA_RARE = 3;        // ウルトラレア
}                       // クラス終了
