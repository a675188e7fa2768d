// The scene, built in code as the engine's scene file would hold it, with its prefabs kept
// outside the scene.
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    // Rarity colours, NORMAL to ULTRA_RARE: the card popup's background and the picture book's tabs.
    private static readonly Color[] rarityColors =
    {
        new Color(0.8f, 0.8f, 0.8f), new Color(0.5f, 0.7f, 1f), new Color(0.8f, 0.5f, 1f), new Color(1f, 0.8f, 0.2f),
    };

    /// <summary>Builds the scene and has the host load it.</summary>
    public static void Load()
    {
        // Tagged GameData because GatyaWindow, GohanWindow and MovieRewardManager find this object
        // by that tag and take GameData and GatyaDataController from it, so these components have
        // to stay together on it.
        GameObject data = Obj("GameData", null, "GameData");
        data.AddComponent<GameData>();
        data.AddComponent<FileController>();
        // Resources.Load gives null when GatyaData.json is missing from Resources, and that null
        // is then what the controller holds.
        data.AddComponent<GatyaDataController>().gatyaData = Resources.Load<GatyaData>("GatyaData");

        GameObject sound = Obj("SoundManager", null, "SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.BGM = new[] { new AudioClip("MAIN", 90) };
        // The second argument is the clip length in seconds, which AudioSource uses to decide how
        // long a clip plays; GACYA's 1.5 matches the 1.5-second wait in GatyaWindow.ShowResult.
        soundManager.SE = new[] { new AudioClip("BUTTON", 0.2f), new AudioClip("POPUP", 0.3f), new AudioClip("GACYA", 1.5f), new AudioClip("CAT", 1) };
        soundManager.Voice = new[] { new AudioClip("MEOW", 1) };

        GameObject analytics = Obj("GoogleAnalytics");
        analytics.AddComponent<GoogleAnalytics>();
        // MovieRewardManager reaches AdmobManager with GetComponent on its own object, so both
        // belong on AdManager.
        GameObject ads = Obj("AdManager");
        ads.AddComponent<AdmobManager>();
        ads.AddComponent<MovieRewardManager>();

        // Named Canvas because both windows fetch GameManager with GameObject.Find("Canvas").
        GameObject canvas = Obj("Canvas");
        GameManager gameManager = canvas.AddComponent<GameManager>();
        gameManager.bg = Add<Image>("BG", canvas);
        GameObject lamps = Obj("GatyaCount", canvas);
        for (int i = 1; i <= Constant.GATYA_MAX; i++) Add<Image>("Lamp" + i, lamps);
        gameManager.duplicateTxt = Add<Text>("Duplicate", canvas);
        gameManager.btnSound = Add<Button>("SoundButton", canvas).gameObject;
        gameManager.btnSound.AddComponent<Image>();
        gameManager.soundSprites = new[] { Resources.Load<Sprite>("UI/sound_on"), Resources.Load<Sprite>("UI/sound_off") };
        // Named PopupPlace because GatyaWindow and GohanWindow find it by that name in Awake and
        // parent themselves under it.
        gameManager.windowPlace = Obj("PopupPlace", canvas).transform;
        // Tagged Popup because GatyaWindow.ShowResult parents each result popup under the
        // Popup-tagged object.
        gameManager.popupPlace = Obj("Popup", canvas, "Popup").transform;

        GameObject detail = DetailPrefab();
        gameManager.GatyaWindow = GatyaWindowPrefab(detail);
        gameManager.ZukanWindow = ZukanWindowPrefab(detail);
        gameManager.GohanWindow = GohanWindowPrefab();
        // Like the prefabs, this object is not among the roots handed to Host.LoadScene below.
        gameManager.exitWindow = Obj("ExitWindow");
        gameManager.exitWindow.AddComponent<ExitWindow>();

        // Host.LoadScene wakes the roots in this order, so the Awake calls on the GameData and
        // SoundManager objects run before GameManager's Awake on the Canvas.
        Host.LoadScene(data, sound, analytics, ads, canvas);
    }

    private static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        // worldPositionStays is false, so the child keeps its local transform values instead of
        // being adjusted to hold its world position.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    private static T Add<T>(string name, GameObject parent, string tag = "Untagged") where T : Component, new() =>
        Obj(name, parent, tag).AddComponent<T>();

    private static GameObject DetailPrefab()
    {
        GameObject root = Obj("GatyaDataPopup");
        GatyaDataPopup popup = root.AddComponent<GatyaDataPopup>();
        popup.imgfilter = Add<Image>("Filter", root);
        popup.filter = popup.imgfilter.gameObject;
        // The Filter's Button starts disabled, and Program.Tap refuses taps on an object whose
        // Button is disabled, so the filter cannot be tapped until something enables it.
        popup.filter.AddComponent<Button>().enabled = false;
        popup.imgBgColor = Add<Image>("PopupBg", root);
        popup.popupBg = popup.imgBgColor.gameObject;
        popup.gatyaImg = Add<Image>("GatyaImg", popup.popupBg);
        popup.gatyaImg.gameObject.AddComponent<Button>();
        popup.gatyaText = Add<Text>("GatyaText", popup.popupBg);
        popup.noText = Add<Text>("NoText", popup.popupBg);
        popup.rankImg = Add<Image>("RankImg", popup.popupBg);
        popup.haveTxt = Add<Text>("HaveTxt", popup.popupBg);
        Add<Button>("ShareButton", popup.popupBg);
        // The same array instance goes to ZukanWindow.tabBottomColors, so a change through either
        // reference shows in both.
        popup.bgColors = rarityColors;

        GameObject zoom = Obj("GatyaDataPopupZoom");
        ZoomUpImage zoomUp = zoom.AddComponent<ZoomUpImage>();
        zoomUp.filter = Add<Image>("ZoomFilter", zoom);
        zoomUp.popUpBase = Obj("ZoomBase", zoom);
        zoomUp.gatyaImg = Add<Image>("ZoomImg", zoomUp.popUpBase);
        popup.zoomupImagePref = zoom;
        return root;
    }

    private static GameObject GatyaWindowPrefab(GameObject detail)
    {
        GameObject root = Obj("GatyaWindow");
        GatyaWindow window = root.AddComponent<GatyaWindow>();
        // Tagged Body because MovieRewardManager finds it by that tag to enable its Button again;
        // a tap on Body reaches GatyaWindow.OnClickGatya, since Program.Tap searches the parents
        // for the method.
        Add<Image>("Body", root, "Body").gameObject.AddComponent<Button>();
        window.gatyaDataPopup = detail;
        window.gatyaCountError = Obj("GatyaCountError");
        window.gatyaCountError.AddComponent<GatyaCountError>().popupBg = Obj("PopupBg", window.gatyaCountError);
        return root;
    }

    private static GameObject ZukanWindowPrefab(GameObject detail)
    {
        GameObject root = Obj("ZukanWindow");
        ZukanWindow window = root.AddComponent<ZukanWindow>();
        window.tabBottom = Add<Image>("TabBottom", root);
        window.tabBottomColors = rarityColors;
        Add<Scrollbar>("Scrollbar", root);
        window.itemPlace = Obj("ItemPlace", root).transform;
        window.itemBtn = Obj("ZukanItem", null, "ZukanItem");
        window.itemBtn.AddComponent<Image>();
        window.itemBtn.AddComponent<Button>();
        window.itemBtn.AddComponent<ZukanItemBtn>().popup = detail;
        return root;
    }

    private static GameObject GohanWindowPrefab()
    {
        GameObject root = Obj("GohanWindow");
        GohanWindow window = root.AddComponent<GohanWindow>();
        window.taskTxt = Add<Text>("TaskText", root);
        Add<Button>("FeedButton", root);
        window.gatyaMax = Obj("GatyaMax");
        window.gatyaMax.AddComponent<GatyaMax>().popupBg = Obj("PopupBg", window.gatyaMax);
        return root;
    }
}
