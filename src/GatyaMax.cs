/*
 * Popup shown when gacha turns are at their maximum. It names itself so GameManager's back-key
 * handling can find it, attaches under the object named "PopupPlace", and pops its background in
 * with a 0.3 s scale tween.
 */
using UnityEngine;
using System.Collections;

public class GatyaMax : MonoBehaviour
{
    public GameObject popupBg;
    // Use this for initialization
    void Start()
    {
        // 名前を設定
        this.name = "GatyaMax";

		//親の設定
        this.transform.SetParent(GameObject.Find("PopupPlace").transform, false);

        // ビュー更新処理
        RefreshView();
        ShowPopup();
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
        iTween.ScaleFrom(popupBg, hash);
    }

    /// <summary>
    /// 外クリック
    /// </summary>
    public void CloseWindow()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // Closing sends the player to the gacha window and removes the food window;
        // CreateGatyaWindow does nothing while GameManager.wtap_flg is set.
        GameObject.Find("Canvas").GetComponent<GameManager>().CreateGatyaWindow();
        Destroy(GameObject.Find("GohanWindow"));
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
