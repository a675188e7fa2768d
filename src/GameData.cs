/*
 * Holds the player's progress in public fields that other components read and change. It copies
 * them to and from a SaveData object, which is persisted through the FileController on the same
 * GameObject. Load or New must run before Save, because Save writes into saveData. The object
 * survives scene loads.
 */
using System;
using UnityEngine;


/// <summary>
/// ゲームの永続的に持つデータ
/// </summary>
[Serializable]
public class GameData : MonoBehaviour
{
    // ファイルコントローラー
    private FileController file;
    // ゲームデータ
    public SaveData saveData;
    // ローカライズ
    public int localizeLang;                // 言語

    // ガチャ
    public int[] gatyaArray;                // ガチャ回す
    public int gatyaCount;                  // ガチャ回せる回数
    public int taskCount;                   // ごはん残量
    public int gatyaDuplication;            // ガチャ重複回数
    public DateTime startUpDay;             // ガチャを回した日
    public int rakutenCount;                // 楽天利用回数
    /// <summary>
    /// 生成時処理
    /// </summary>
    void Awake()
    {
        // オブジェクトにゲームオブジェクトの名前を付ける
        this.name = "GameData";
        // ファイルコントロールを取得
        file = GetComponent<FileController>();

        // 永続的化フラグ
        DontDestroyOnLoad(this.gameObject);

        // 日本語なら
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            localizeLang = 0;
        }
        else
        {
            localizeLang = 0;
        }
    }

    /// <summary>
    /// セーブ処理
    /// </summary>
    public void Save()
    {
        // After Load or New, gatyaArray and saveData already share one array, since arrays are
        // reference types. The remaining fields are value copies and only reach storage through
        // these assignments.
        saveData.gatyaArray = gatyaArray;
        saveData.gatyaCount = gatyaCount;
        saveData.taskCount = taskCount;
        saveData.gatyaDuplication = gatyaDuplication;
        saveData.startUpDay = startUpDay;
        saveData.rakutenCount = rakutenCount;
        file.save(saveData);
    }

    public void New()
    {
        saveData = new SaveData();
        gatyaArray = saveData.gatyaArray;
        gatyaCount = saveData.gatyaCount;
        taskCount = saveData.taskCount;
        gatyaDuplication = saveData.gatyaDuplication;
        startUpDay = saveData.startUpDay;
        rakutenCount = saveData.rakutenCount;
    }
    /// <summary>
    /// ロード処理
    /// </summary>
    public void Load()
    {
        // file.load returns null when nothing has been saved yet. In that case the SaveData
        // defaults apply: 3 gacha turns, 500 food and 200 zeroed slots.
        saveData = file.load();

        if (saveData == null)
        {
            // データがないので新規データを作成
            saveData = new SaveData();
        }

        gatyaArray = saveData.gatyaArray;
        gatyaCount = saveData.gatyaCount;
        taskCount = saveData.taskCount;
        gatyaDuplication = saveData.gatyaDuplication;
        startUpDay = saveData.startUpDay;
        rakutenCount = saveData.rakutenCount;

    }


}                       // クラス終了
