///<summary>
/// ガチャのポップアップを表示
///</summary>

using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// ガチャポップアップ詳細情報取得
/// </summary> 
public class GatyaDataPopup : MonoBehaviour
{
    // ポップアップ画像取得
    public GameObject popupBg;
    public Image gatyaImg;
    public Text gatyaText;
    public Text noText;
    public Image rankImg;

    public GameObject filter;
    public Image imgfilter;

    public Text haveTxt;

    private string imageName;

    // 所持エクセルから取得情報
    private GatyaData.Param gatyaData;
    private GameData gameData;

    public Color[] bgColors;
    public Image imgBgColor;

    public GameObject zoomupImagePref;


    /// <summary>
    /// The panel starts at scale 0 and the filter fully transparent, so nothing shows until
    /// SetGatyaData starts ShowPopup. The clone is renamed so GameManager.Update can find and close
    /// it.
    /// </summary>
    private void Awake()
    {
        this.name = "GatyaDataPopup";
        popupBg.transform.localScale = new Vector3(0, 0, 0);
        imgfilter.color = new Color(1, 1, 1, 0f);

        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
    }

    /// <summary>
    /// ガチャ情報を取得
    /// </summary>
    /// <param name="param">情報</param>
    public void SetGatyaData(GatyaData.Param param)
    {
        // Call this after instantiating. It fills every field from param, loads the image from
        // Resources by its Image path, then starts the opening animation.
        gatyaData = param;
        imageName = param.Image;

        // 画像から名前付きのスプライトを取得してる
        // カテゴリ別なので.resources（読み込み時の処理負荷大きい）
        gatyaImg.sprite = Resources.Load<Sprite>(imageName);

        gatyaText.text = param.Message;

        // "000" pads to three digits, so 7 becomes "007".
        noText.text = param.No.ToString("000");

        rankImg.sprite = Rank(param.Rarity);

        // bgColors is indexed by the rarity value directly, so it needs an entry for every rarity
        // value used.
        imgBgColor.color = bgColors[param.Rarity];

        // Shows the stored count for this entry minus one; a stored 3 shows 2. param.No indexes
        // gatyaArray, which SaveData sizes at 200.
        haveTxt.text = (gameData.gatyaArray[param.No]-1).ToString();

        StartCoroutine(ShowPopup());
    }


    private Sprite Rank(int rankNo)
    {
        switch (rankNo)
        {
            case RANK.NORMAL:
                return Resources.Load<Sprite>("RANK/rank_N");
            case RANK.RARE:
                return Resources.Load<Sprite>("RANK/rank_R");
            case RANK.SUPER_RARE:
                return Resources.Load<Sprite>("RANK/rank_SR");
            case RANK.ULTRA_RARE:
                return Resources.Load<Sprite>("RANK/rank_UR");
            // Any unknown rank falls back to the normal rank sprite.
            default:
                return Resources.Load<Sprite>("RANK/rank_N");
        }
    }

    /// <summary>
    /// ポップアップ表示
    /// </summary>
    IEnumerator ShowPopup()
    {
        Hashtable hash = new Hashtable();
        hash.Add("x", 1f);
        hash.Add("y", 1f);
        hash.Add("time", 0.3f);
        hash.Add("easetype", iTween.EaseType.easeOutBack);
        iTween.ScaleTo(popupBg, hash);

        Hashtable filterHash = new Hashtable();
        filterHash.Add("from", 0f);
        filterHash.Add("to", 0.39f);
        filterHash.Add("time", 0.3f);
        filterHash.Add("onupdate", "TransparentFilter");
        // ValueTo calls TransparentFilter by name with each value from 0 to 0.39 over 0.3 s,
        // fading the filter in alongside the scale-up.
        iTween.ValueTo(this.gameObject, filterHash);

        yield return new WaitForSeconds(0.3f);

        // The filter's Button is enabled only after the 0.3 s animation, so the filter cannot be
        // tapped until the popup is fully open.
        filter.GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.POPUP);
        StartCoroutine(ClosePopup());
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

        Hashtable filterHash = new Hashtable();
        filterHash.Add("from", 0.39f);
        filterHash.Add("to", 0f);
        filterHash.Add("time", 0.3f);
        filterHash.Add("onupdate", "TransparentFilter");
        iTween.ValueTo(this.gameObject, filterHash);

        yield return new WaitForSeconds(0.3f);
        // Once the close animation ends, BGM volume is set to 0.4 if a gacha window is still open.
        if (GameObject.Find("GatyaWindow"))
        {
            SoundManager.Instance.volume.BGM = 0.4f; 
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// LINE/Twitter シェア
    /// </summary>
    public void share()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // Started by name, so renaming ShareProcess stops this from working without a compile
        // error.
        StartCoroutine("ShareProcess");
    }

    private IEnumerator ShareProcess()
    {
        string path = Application.persistentDataPath + "/image.png";
        Texture2D tex = gatyaImg.sprite.texture;
        // EncodeToPNG needs a readable texture. The whole texture behind the sprite is written,
        // replacing image.png in persistentDataPath each time.
        byte[] img = tex.EncodeToPNG();
        System.IO.File.WriteAllBytes(path, img);

        yield return new WaitForSeconds(0.5f);
        string msg = "[無料！ねこあるあるガチャ]\r\nねこと暮らしているとこんなことが・・・\r\n\r\n" + gatyaData.Message + " #ねこ #ねこあるある #猫 #ガチャ";
		string url = "http://share.example/app";

        // Share receives the message built from the entry text, a fixed URL and the path of the
        // PNG saved above.
        SocialConnector.Share(msg, url, path);
    }

    // 参照用画像を作成
    private void CreateShareImage(string path)
    {
        Texture2D tex = Resources.Load<Texture2D>("sample");
        byte[] img = tex.EncodeToPNG();
        string imagePath = Application.persistentDataPath + "/image.png";
        System.IO.File.WriteAllBytes(imagePath, img);
    }

    /// <summary>
    /// クリックして拡大
    /// </summary>
    public void OnClickZoomUp()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.POPUP);
        GameObject zoomUp = Instantiate(zoomupImagePref);
        // The zoom view gets the same Resources path that gatyaImg was loaded from.
        zoomUp.GetComponent<ZoomUpImage>().SetZoomupImage(imageName);

    }
    /// <summary>
    /// 透明フィルタ用
    /// </summary>
    /// <param name="alpha"></param>
    void TransparentFilter(float alpha)
    {
        imgfilter.color = new Color(1, 1, 1, alpha);
    }
}
