using System;


/// <summary>
/// セーブデータ
/// </summary>
[Serializable]
public class SaveData
{
    // ガチャ
    public int[] gatyaArray;                // ガチャ回す
    public int gatyaCount;                  // ガチャ回せる回数
    public int taskCount;                   // ごはん残量
    public int gatyaDuplication;            // ガチャ重複回数
    public DateTime startUpDay;             // ガチャを回した日
    public int rakutenCount;                // 楽天利用回数

    /// <summary>
    /// 初期化処理
    /// </summary>
    public SaveData()
    {
        // There are 200 slots indexed by card No, each holding that card's owned count. A No of
        // 200 or more would be out of range.
        gatyaArray = new int[200];
        // The starting number of draws and the starting food amount.
        gatyaCount = 3;
        taskCount = 500;
        gatyaDuplication = 0;
        // DateTime.Today carries no time part. GameManager compares it by day to reset the daily
        // counter.
        startUpDay = DateTime.Today;
        rakutenCount = 0;
    }
}                 // クラス終了
