/*
 * Drives the main screen. On start it sets up analytics, loads GameData, shades the gacha-count
 * indicators, restores the sound button, starts BGM, picks a random background and resets
 * rakutenCount on a new day. The Create*Window methods open or refresh the gacha, picture-book,
 * food and exit windows. Update maps the back and menu keys to closing the first popup found in a
 * fixed order, or to opening the exit window. Windows are found by GameObject name, and the shown
 * popups set their own names on start.
 */
using UnityEngine;

// Googleにおけるアクションレポートに、スクリーンが送信
// ※マルチプラットフォーム対応。使用には、Android/iPhoneフォルダ下にファイルを設置する必要あり。
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;


/// <summary>
/// ゲーム本体
/// </summary>
public class GameManager : MonoBehaviour
{

	// Firebase utilized
	private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    [Tooltip("ガチャ")]
    public GameObject GatyaWindow;              // ガチャ

    [Tooltip("図鑑")]
    public GameObject ZukanWindow;              // 図鑑

    [Tooltip("ごはん")]
    public GameObject GohanWindow;              // ごはん

    [Tooltip("置く場所")]
    public Transform windowPlace;               // 置く場所

    public Transform popupPlace;                // ポップアップ置く場所

    public GameObject btnSound;                 // ボタンサウンド
    public Sprite[] soundSprites;               // サウンドスプライト

    public Text duplicateTxt;                   // ガチャ重複カウント
   
    public GameObject exitWindow;               // Exitウインドウ

    public bool gatyaFlg;                       // ガチャ作動フラグ

    public Image bg;                            // ガラス

    // ゲームデータ
    private GameData gameData;

    /// <summary>
    /// CreateGatyaWindow, CreateZukanWindow and CreateGohanWindow each return at once while this is
    /// true, and set it before opening. Repeated taps therefore open at most one window.
    /// </summary>
    public bool wtap_flg = false;

    // ゲームが起動した際に呼ばれます
    void Awake()
    {
        // fpsを40に固定
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 40;
        Input.multiTouchEnabled = false;
        // GameData is found in Awake, so it is ready before Start calls gameData.Load.
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
    }

    // Use this for initialization
    void Start()
    {
		// Firebase.Analytics
		dependencyStatus = FirebaseApp.CheckDependencies();
		// When the check fails, the fix runs asynchronously. Collection is enabled only if the
		// re-check inside the continuation reports Available; otherwise an error is logged and
		// analytics stays off.
		if (dependencyStatus != Firebase.DependencyStatus.Available) {
			FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
				dependencyStatus = FirebaseApp.CheckDependencies();
				if (dependencyStatus == Firebase.DependencyStatus.Available) {
					FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
				} else {
					Debug.LogError(
						"Could not resolve all Firebase dependencies: " + dependencyStatus);
					// Firebase Unity SDK is not safe to use here.
				}
			});
		} else {
			FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
		}

		//ゲーム開始を記録
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("GameStart");
        }
		

        // ロード
        gameData.Load();

        // This must follow gameData.Load so the indicators reflect the saved gatyaCount.
        RefreshGatyaCount();

        // サウンド切り替えボタン
        if (PlayerPrefs.GetInt("neko_gatya_sound_flg", 1) == 1)
        {
            // The stored flag defaults to 1 (on) when absent. soundSprites[0] shows sound on and
            // soundSprites[1] sound off, matching TapBGMButton.
            btnSound.GetComponent<Image>().sprite = soundSprites[0];
        }
        else
        {
            btnSound.GetComponent<Image>().sprite = soundSprites[1];
        }

        // BGMの再生
        SoundManager.Instance.volume.BGM = 0.4f; 
        // PlayBGM checks the same flag itself, so nothing starts here while sound is off.
        SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.MAIN);

        // 背景色変更
        ChangeBGColor();

        // DateTime.Today has no time part, so this is true at most once per calendar day. For
        // example, if startUpDay holds yesterday, rakutenCount resets to 0 and today is saved. A
        // fresh SaveData already holds today, so nothing resets on first launch.
        if(System.DateTime.Today > gameData.startUpDay)
        {
            gameData.startUpDay = System.DateTime.Today;
            gameData.rakutenCount = 0;
            gameData.Save();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // ExitPanel
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
        {
            // Checks run from the innermost popup outward, starting with the zoomed image, so one
            // key press closes only the topmost window. While gatyaFlg is true, the gacha window
            // is not closed and no exit window is created.
            if (GameObject.Find("GatyaDataPopupZoom")){
                GameObject.Find("GatyaDataPopupZoom").GetComponent<ZoomUpImage>().CloseWindow();
            }
            else if (GameObject.Find("GatyaDataPopup"))
            {
                // ガチャ詳細が開いている時
                GameObject.Find("GatyaDataPopup").GetComponent<GatyaDataPopup>().Close();
            }
            else if (GameObject.Find("ZukanWindow"))
            {
                // 図鑑が開かれている時
                GameObject.Find("ZukanWindow").GetComponent<ZukanWindow>().CloseWindow();

            }
            else if (GameObject.Find("GatyaMax"))
            {
                // 回せる回数最大が開いている時
                GameObject.Find("GatyaMax").GetComponent<GatyaMax>().CloseWindow();
            }
            else if (GameObject.Find("GohanWindow"))
            {
                // ごはんウィンドウが開いている時
                GameObject.Find("GohanWindow").GetComponent<GohanWindow>().CloseWindow();
            }
            else if (GameObject.Find("GatyaCountError"))
            {
                // ガチャが回せない時
                GameObject.Find("GatyaCountError").GetComponent<GatyaCountError>().CloseWindow();
            }
            else if (GameObject.Find("GatyaWindow") && gatyaFlg == false)
            {
                // ガチャが開いている時
                GameObject.Find("GatyaWindow").GetComponent<GatyaWindow>().CloseWindow();
            }
            else if(!GameObject.Find("ExitWindow") && gatyaFlg == false){
                // Because of the Find guard, pressing back while the exit window is open does
                // nothing.
                CreateExitWindow();

            }
        }
    }

    /// <summary>
    /// ガチャカウント表示用
    /// </summary>
    public void RefreshGatyaCount()
    {
        duplicateTxt.text = gameData.gatyaDuplication.ToString();
        // Each child of "GatyaCount" is one indicator. The first gatyaCount children are drawn
        // white and the rest grey. For example, gatyaCount 2 with three children lights children 0
        // and 1 and dims child 2.
        for (int i = 0; i < GameObject.Find("GatyaCount").transform.childCount; i++)
        {
            if( gameData.gatyaCount > i){
                GameObject.Find("GatyaCount").transform.GetChild(i).gameObject.GetComponent<Image>().color = new Color(1, 1, 1);
            } else {
                GameObject.Find("GatyaCount").transform.GetChild(i).gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
    }


    /// <summary>
    /// ガチャを表示
    /// </summary>
    public void CreateGatyaWindow()
    {
        if (wtap_flg) return;

         wtap_flg = true;

        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);

		//ガチャ　を記録
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("GatyaOpen");
        }
        
        // An open window is refreshed rather than duplicated; the same pattern applies to the
        // other windows below.
        if (GameObject.Find("GatyaWindow"))
        {
            // ガチャウインドウが開いている時
            GameObject.Find("GatyaWindow").GetComponent<GatyaWindow>().RefreshView();
        }
        else
        {
            // ガチャウィンドウを生成
            Instantiate(GatyaWindow);
        }
    }

    /// <summary>
    /// 図鑑を表示
    /// </summary>
    public void CreateZukanWindow()
    {

        if (wtap_flg) return;

         wtap_flg = true;

        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
		
		//図鑑　を記録
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("ZukanOpen");
        }

        if (GameObject.Find("ZukanWindow"))
        {
            // 図鑑が開いている時
            GameObject.Find("ZukanWindow").GetComponent<ZukanWindow>().RefreshView();
        }
        else
        {
            Instantiate(ZukanWindow);
        }
    }

    /// <summary>
    /// ごはんを表示
    /// </summary>
    public void CreateGohanWindow()
    {

        if (wtap_flg) return;

         wtap_flg = true;

        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
		
		//ごはん　を記録
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("GohanOpen");
        }

        if (GameObject.Find("GohanWindow"))
        {
            // ごはんウインドウが開いている時
            GameObject.Find("GohanWindow").GetComponent<GohanWindow>().RefreshView();
        }
        else
        {
            // ごはんウィンドウを生成
            Instantiate(GohanWindow);
        }
    }

    /// <summary>
    /// 終わりますか？ウインドウ表示
    /// </summary>
    public void CreateExitWindow()
    {
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
		
		//終了　を記録
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("ExitOpen");
        }

        // ExitWindow.Start renames the clone to "ExitWindow", and both this lookup and the check
        // in Update depend on that name.
        if (GameObject.Find("ExitWindow"))
        {
            // Exitウインドウが開いている時
            GameObject.Find("ExitWindow").GetComponent<ExitWindow>().RefreshView();
        }
        else
        {
            // Exitウィンドウを生成
            Instantiate(exitWindow);
        }
    }

    /// <summary>
    /// BGMオンオフボタンクリック
    /// </summary>
    public void TapBGMButton()
    {
        // Turning sound off stops BGM, and turning it on restarts the main track. The button sound
        // plays after the flag is written, so it is silent when sound has just been turned off.
        if (PlayerPrefs.GetInt("neko_gatya_sound_flg", 1) == 1)
        {
            // BGMオフ
            PlayerPrefs.SetInt("neko_gatya_sound_flg", 0);
            SoundManager.Instance.StopBGM();
            btnSound.GetComponent<Image>().sprite = soundSprites[1];
        }
        else
        {
            // BGMオン
            PlayerPrefs.SetInt("neko_gatya_sound_flg", 1);
            SoundManager.Instance.PlayBGM(SoundManager.ENUM_BGM.MAIN);
            btnSound.GetComponent<Image>().sprite = soundSprites[0];
        }
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.BUTTON);
        // Flushes the flag so the choice survives a restart.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 背景色切り替え
    /// </summary>
    public void ChangeBGColor()
    {
        // Random.Range with int arguments excludes the upper bound, so colorNo is always a valid
        // index. For example, 4 entries give 0 to 3.
        int colorNo = UnityEngine.Random.Range(0, Constant.BG_COLOR_IMGS.Length); 
        bg.sprite = Resources.Load<Sprite>("BG/" + Constant.BG_COLOR_IMGS[colorNo]);
    }
}                 // クラス終了
