///<summary>
/// ガシャの情報等を管理する
///</summary>

using System.Collections;
using UnityEngine;

/// <summary>
/// Sorts the gacha entries of the current language's sheet into one list per rarity and draws
/// random entries from those lists.
/// </summary>
public class GatyaDataController : MonoBehaviour
{

    [Tooltip("ガチャエクセルScriptableObject")]
    public GatyaData gatyaData;                 // ガチャエクセルScriptableObject参照用

    // ガチャの情報
    private GameData gameData;

    // 参照用リスト
    public ArrayList normalGatyaList = new ArrayList();
    public ArrayList rareGatyaList = new ArrayList();
    public ArrayList superRareGatyaList = new ArrayList();
    public ArrayList ultraRareGatyaList = new ArrayList();

    // Use this for initialization
    void Start()
    {
        // GameData is on the same GameObject, and its Awake sets localizeLang before this Start
        // runs, so the intended sheet is read.
        gameData = GetComponent<GameData>();
        CreateGatyaList();
    }

    /// <summary>
    /// ガシャリスト作成
    /// </summary>
    private void CreateGatyaList()
    {
        // エクセルから所持カードのリストを作成
        for (int j = 0; j < gatyaData.sheets[gameData.localizeLang].list.Count; j++)
        {
            // Entries whose Rarity matches none of the four RANK cases are left out of every list.
            // The lists are filled only here, once.
            switch (gatyaData.sheets[gameData.localizeLang].list[j].Rarity)
            {
                case RANK.NORMAL:
                    normalGatyaList.Add(gatyaData.sheets[gameData.localizeLang].list[j]);
                    break;
                case RANK.RARE:
                    rareGatyaList.Add(gatyaData.sheets[gameData.localizeLang].list[j]);
                    break;
                case RANK.SUPER_RARE:
                    superRareGatyaList.Add(gatyaData.sheets[gameData.localizeLang].list[j]);
                    break;
                case RANK.ULTRA_RARE:
                    ultraRareGatyaList.Add(gatyaData.sheets[gameData.localizeLang].list[j]);
                    break;
            }
        }
    }
    /// <summary>
    /// ガシャ結果表示
    /// </summary>
    public GatyaData.Param GetGatyaResult(int Rarity)
    {
        int randomParamNo;

        // Random.Range(0, Count) with ints yields 0 to Count-1, so every entry in a bucket is
        // equally likely; for example, 10 rare entries give indexes 0 to 9. An unknown rarity
        // falls back to the normal list. Each rarity that is drawn needs at least one entry, or
        // the index lookup fails.
        switch (Rarity)
        {
            case RANK.NORMAL:
                // 乱数を生成
                randomParamNo = Random.Range(0, normalGatyaList.Count);
                return (GatyaData.Param)normalGatyaList[randomParamNo];
            case RANK.RARE:
                // 乱数を生成
                randomParamNo = Random.Range(0, rareGatyaList.Count);
                return (GatyaData.Param)rareGatyaList[randomParamNo];
            case RANK.SUPER_RARE:
                // 乱数を生成
                randomParamNo = Random.Range(0, superRareGatyaList.Count);
                return (GatyaData.Param)superRareGatyaList[randomParamNo];
            case RANK.ULTRA_RARE:
                // 乱数を生成
                randomParamNo = Random.Range(0, ultraRareGatyaList.Count);
                return (GatyaData.Param)ultraRareGatyaList[randomParamNo];
            default:
                // 乱数を生成
                randomParamNo = Random.Range(0, normalGatyaList.Count);
                return (GatyaData.Param)normalGatyaList[randomParamNo];
        }
    }


    public GatyaData.Param GetGatyaData(int dataNo)
    {
        // dataNo is a position in the current language's sheet list.
        return gatyaData.sheets[gameData.localizeLang].list[dataNo];
    }
}
