/*
 * Popup shown when no gacha turn is left. It names itself so GameManager can find it, attaches
 * under the "Popup"-tagged object and pops its background in. It offers a rewarded video, a jump
 * to the food window, or closing, and each choice is logged to Google Analytics when that is
 * present.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


/// <summary>
/// ガチャが回せない時のポップアップ
/// </summary> 
public class GatyaCountError : MonoBehaviour
{
    public GameObject popupBg;
    // Use this for initialization
    void Start()
    {
        // 名前を設定
        this.name = "GatyaCountError";

        this.transform.SetParent(GameObject.FindGameObjectWithTag("Popup").transform, false);


        // ビュー更新処理
        RefreshView();
        ShowPopup();

        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
    }

    /// <summary>
    /// ポップアップ表示
    /// </summary>
    void ShowPopup()
    {
        Hashtable hash = new Hashtable();
        hash.Add("x", 0f);
        hash.Add("y", 0f);
        hash.Add("time", 0.3f);
        hash.Add("easetype", iTween.EaseType.easeOutBack);
        // ScaleFrom starts popupBg at scale 0 and eases back to its current scale over 0.3 s, so
        // the prefab's own scale is the final size.
        iTween.ScaleFrom(popupBg, hash);
    }

    /// <summary>
    /// 動画リワードクリック
    /// </summary>
    public void OnClickReward()
    {
		// イベントを記録
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogEvent("回せない時", "動画");
		}

        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // リワードの取得
        GameObject.FindGameObjectWithTag("Body").GetComponent<Button>().enabled = false;
        // The "Body"-tagged Button is disabled just before the video starts, so taps on it are
        // ignored. This popup itself stays open.
        GameObject.Find("AdManager").GetComponent<MovieRewardManager>().PlayVideo();
    }

    /// <summary>
    /// ごはんクリック
    /// </summary>
    public void OnClickGohan()
    {
		// イベントを記録
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogEvent("回せない時", "ごはん");
		}

        GameObject.Find("Canvas").GetComponent<GameManager>().CreateGohanWindow();
        // The gacha window behind is removed as well, leaving only the food window opened above;
        // CreateGohanWindow does nothing while GameManager.wtap_flg is set.
        Destroy(GameObject.Find("GatyaWindow"));
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 外クリック
    /// </summary>
    public void CloseWindow()
    {
		// イベントを記録
		if (GoogleAnalytics.instance) {
			GoogleAnalytics.instance.LogEvent("回せない時", "閉じる");
		}

        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// ポップアップを閉じる
    /// </summary>
    IEnumerator ClosePopup()
    {
        Hashtable hash = new Hashtable();
        hash.Add("x", 0f);
        hash.Add("y", 0f);
        hash.Add("time", 0.3f);
        hash.Add("easetype", iTween.EaseType.easeInBack);
        iTween.ScaleTo(popupBg, hash);

        // Waits 0.4 s, a little longer than the 0.3 s shrink, so the animation finishes before the
        // object is destroyed.
        yield return new WaitForSeconds(0.4f);

        Destroy(this.gameObject);
    }

    /// <summary>
    /// ビュー更新
    /// </summary>
    public void RefreshView()
    {
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }
}
