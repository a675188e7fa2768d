using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 動画リワード
/// </summary>
public class MovieRewardManager : MonoBehaviour
{
    /// <summary>
    /// 動画を再生
    /// </summary>
    public void PlayVideo()
    {
        GetComponent<AdmobManager>().ShowRewardVideo(OnRewarded);
    }

    /// <summary>
    /// 最後まで見たらガチャ1回分
    /// </summary>
    private void OnRewarded()
    {
        GameData gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        gameData.gatyaCount = gameData.gatyaCount + 1;
        gameData.Save();
        GameObject.Find("Canvas").GetComponent<GameManager>().RefreshGatyaCount();

        // OnClickReward disabled the gacha button while the video played.
        GameObject body = GameObject.FindGameObjectWithTag("Body");
        if (body)
        {
            body.GetComponent<Button>().enabled = true;
        }
    }
}                       // クラス終了
