/*
 * Quit-confirmation popup. On start it renames itself so GameManager can find it by name and
 * attaches under the "Popup"-tagged object. Its buttons either quit the application or destroy the
 * popup, each after a button sound.
 */
using UnityEngine;

public class ExitWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // 名前を設定
        this.name = "ExitWindow";

        // Passing false keeps the prefab's local position and scale instead of preserving its
        // world transform.
        this.transform.SetParent(GameObject.FindGameObjectWithTag("Popup").transform, false);

        // ビュー更新処理
        RefreshView();
	}
	
	/// <summary>
	/// 終わる処理
	/// </summary>
    public void EndApp()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);

       Application.Quit();
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close(){
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// ビュー更新
    /// </summary>
    public void RefreshView()
    {
        // Turning the object off and on again re-runs OnDisable and OnEnable on it and its
        // children.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }
}
