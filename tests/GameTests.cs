// The jobs of shared/JOBS.md, through the scene that the example builds and its commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine stand-in's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so every test gets its own temporary directory and a
/// game started in it; Dispose deletes that directory afterwards.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// The assertions expect this colour on a spent draw lamp and on a picture-book thumbnail of a
    /// card that is not owned.
    /// </summary>
    private static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Field initializers run before the constructor body, so the directory exists before
    /// Program.Start receives it.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory().FullName;

    public GameTests() => Program.Start(dir);

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// The lookup runs again on every use, so after Program.Start restarts the game it reads
    /// whatever object has that name at that moment.
    /// </summary>
    private static GameData Data => GameObject.Find("GameData").GetComponent<GameData>();
    /// <summary>
    /// This reads what was written to storage, while Data reads what is in memory; null means
    /// nothing has been saved yet, as the first test and the too-little-food test expect.
    /// </summary>
    private static SaveData Saved => FileController.Load<SaveData>("NekoGatya");
    private static GameObject Find(string name) => GameObject.Find(name);
    private static Image Img(string name) => Find(name).GetComponent<Image>();
    private static string Text(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// A command is an object name, a method and an optional argument, such as "ZukanWindow
    /// OnClickTab 3"; the returned screen text starts with "tap refused" when the tap is not
    /// accepted.
    /// </summary>
    private static string Tap(string command) => Program.Run("tap " + command);
    private static string Key() => Program.Run("key Escape");
    /// <summary>
    /// Each playing source is listed as "clip volume", formatted invariantly so that 0.4 never
    /// appears as "0,4" under another culture.
    /// </summary>
    private static string[] Playing => Find("SoundManager").GetComponents<AudioSource>()
        .Where(s => s.isPlaying).Select(s => FormattableString.Invariant($"{s.clip.name} {s.volume}")).ToArray();

    /// <summary>
    /// Card numbers are used directly as indexes into gatyaArray, and only the in-memory data
    /// changes, so nothing is saved.
    /// </summary>
    private static void Own(params int[] numbers)
    {
        foreach (int no in numbers) Data.gatyaArray[no] = 1;
    }

    [Fact]
    public void StartShowsTheDefaultsWithLampsSoundAndBackground()
    {
        // With a fresh directory there is no save yet.
        Assert.Null(Saved);
        Assert.All(new[] { "Lamp1", "Lamp2", "Lamp3" }, lamp => Assert.Equal(new Color(1, 1, 1), Img(lamp).color));
        Assert.Equal("0", Text("Duplicate"));
        Assert.Equal("sound_on", Img("SoundButton").sprite.name);
        Assert.Equal(new[] { "MAIN 0.4" }, Playing);
        Assert.Contains(Img("BG").sprite.name, Constant.BG_COLOR_IMGS);
    }

    /// <summary>
    /// With -1 the last start day is yesterday, so the count drops to 0; with 0 it is today, so the
    /// 5 is kept; both cases save today's date.
    /// </summary>
    [Theory]
    [InlineData(-1, 0)]
    [InlineData(0, 5)]
    public void RakutenCountResetsOnlyOnTheFirstStartOfANewDay(int days, int expected)
    {
        Data.startUpDay = DateTime.Today.AddDays(days);
        Data.rakutenCount = 5;
        // Saving before the restart lets the restarted game load the changed day and count.
        Data.Save();
        Program.Start(dir);
        Assert.Equal(expected, Data.rakutenCount);
        Assert.Equal(expected, Saved.rakutenCount);
        Assert.Equal(DateTime.Today, Saved.startUpDay);
    }

    [Fact]
    public void DrawSpendsADrawSavesTheCardAndShowsItsPopup()
    {
        Tap("Canvas CreateGatyaWindow");
        Tap("Body OnClickGatya");
        // One draw takes the count from its starting three down to two, and the third lamp turns
        // grey.
        Assert.Equal(2, Saved.gatyaCount);
        Assert.Equal(Grey, Img("Lamp3").color);
        // While the draw runs, the popup is not shown yet and the main music plays at 0.1 instead
        // of 0.4.
        Assert.Null(Find("GatyaDataPopup"));
        Assert.Equal(new[] { "MAIN 0.1" }, Playing.Where(p => p.StartsWith("MAIN")));

        // The popup appears only after this wait command runs.
        Program.Run("wait 0");
        // The index of the single owned entry is the card number, while GetGatyaData takes number
        // minus one; for example, no 5 reads GetGatyaData(4).
        int no = Array.IndexOf(Saved.gatyaArray, 1);
        Assert.Equal(1, Saved.gatyaArray.Sum());
        GatyaData.Param card = Find("GameData").GetComponent<GatyaDataController>().GetGatyaData(no - 1);
        GatyaDataPopup popup = Find("GatyaDataPopup").GetComponent<GatyaDataPopup>();
        // The "000" format pads the number, so 7 shows as "007".
        Assert.Equal(no.ToString("000"), Text("NoText"));
        Assert.Equal(card.Message, Text("GatyaText"));
        Assert.Equal("gatya_" + no.ToString("000"), Img("GatyaImg").sprite.name);
        // Rarity 0 to 3 selects the rank sprite and the popup background colour.
        Assert.Equal(new[] { "rank_N", "rank_R", "rank_SR", "rank_UR" }[card.Rarity], Img("RankImg").sprite.name);
        Assert.Equal(popup.bgColors[card.Rarity], Img("PopupBg").color);
        Assert.Equal("0", Text("HaveTxt"));
        // A full x scale shows that the popup's scale animation has finished.
        Assert.Equal(1f, Find("PopupBg").transform.localScale.x);

        Tap("Filter Close");
        Assert.Null(Find("GatyaDataPopup"));
        Assert.Contains("MAIN 0.4", Playing);
    }

    [Fact]
    public void DrawOfAnOwnedCardCountsADuplicateAndATapWhileDrawingIsIgnored()
    {
        // Owning cards 1 to 8, every card in the four rank lists of two each, makes the drawn card
        // a duplicate.
        Own(1, 2, 3, 4, 5, 6, 7, 8);
        Tap("Canvas CreateGatyaWindow");
        Tap("Body OnClickGatya");
        // This second tap comes while the first draw is running and is ignored, so the count is 2,
        // not 1.
        Tap("Body OnClickGatya");
        Assert.Equal(2, Data.gatyaCount);
        Assert.Equal(1, Saved.gatyaDuplication);
        Assert.Equal("1", Text("Duplicate"));
        Assert.Equal("1", Text("HaveTxt"));
    }

    [Fact]
    public void NoDrawsLeftOffersAVideoTheFoodWindowOrClose()
    {
        // With no draws left, the tap opens the error window instead of a popup.
        Data.gatyaCount = 0;
        Tap("Canvas CreateGatyaWindow");
        Tap("Body OnClickGatya");
        Assert.NotNull(Find("GatyaCountError"));
        Assert.Null(Find("GatyaDataPopup"));

        Tap("GatyaCountError OnClickReward");
        // While the video runs, the draw button refuses taps; after the wait, one draw is
        // credited, saved and shown on the first lamp.
        Assert.StartsWith("tap refused", Tap("Body OnClickGatya"));
        Program.Run("wait 15");
        Assert.Equal(1, Saved.gatyaCount);
        Assert.True(Find("Body").GetComponent<Button>().enabled);
        Assert.Equal(new Color(1, 1, 1), Img("Lamp1").color);

        Tap("GatyaCountError CloseWindow");
        Assert.Null(Find("GatyaCountError"));
        Assert.NotNull(Find("GatyaWindow"));

        // The video credited one draw, so the count is set back to 0 to reach the error window
        // again.
        Data.gatyaCount = 0;
        Tap("Body OnClickGatya");
        Tap("GatyaCountError OnClickGohan");
        Assert.NotNull(Find("GohanWindow"));
        Assert.Null(Find("GatyaWindow"));
        Assert.Null(Find("GatyaCountError"));
    }

    [Fact]
    public void FeedingSpendsFoodForADrawUpToTheMost()
    {
        // The default food is 500 and one feeding costs 100: 500 becomes 400 and 2 draws become 3.
        Data.gatyaCount = 2;
        Tap("Canvas CreateGohanWindow");
        Assert.Equal("500", Text("TaskText"));
        Tap("FeedButton OnClickFeed");
        Assert.Equal(400, Saved.taskCount);
        Assert.Equal(3, Saved.gatyaCount);
        Assert.Equal("400", Text("TaskText"));
        Assert.Equal(new Color(1, 1, 1), Img("Lamp3").color);

        // Three draws is the most, so this feeding spends no food and opens the GatyaMax window
        // instead.
        Tap("FeedButton OnClickFeed");
        Assert.Equal(400, Data.taskCount);
        Tap("GatyaMax CloseWindow");
        Assert.Null(Find("GatyaMax"));
        Assert.Null(Find("GohanWindow"));
        Assert.NotNull(Find("GatyaWindow"));
    }

    [Fact]
    public void FeedingWithTooLittleFoodChangesNothing()
    {
        Data.gatyaCount = 1;
        // 50 is less than the 100 that a feeding costs; a null save shows that nothing was
        // written.
        Data.taskCount = 50;
        Tap("Canvas CreateGohanWindow");
        Tap("FeedButton OnClickFeed");
        Assert.Equal(1, Data.gatyaCount);
        Assert.Equal("50", Text("TaskText"));
        Assert.Null(Saved);
    }

    [Fact]
    public void PictureBookShowsOwnedCardsOfTheTabAndGreysTheRest()
    {
        Own(1, 8);
        string screen = Tap("Canvas CreateZukanWindow");
        // Opening the picture book puts an interstitial on the screen text.
        Assert.Contains("interstitial", screen);
        Assert.Equal("thumb_001", Img("001").sprite.name);
        Assert.Equal(Grey, Img("002").color);
        // A card that is not owned is greyed out and refuses taps.
        Assert.StartsWith("tap refused", Tap("002 CreatePopup"));

        // Tab 3 holds cards 007 and 008, so card 001 of the first tab is gone; the unowned 007 has
        // its button disabled.
        Tap("ZukanWindow OnClickTab 3");
        Assert.Null(Find("001"));
        Assert.Equal("thumb_008", Img("008").sprite.name);
        Assert.False(Find("007").GetComponent<Button>().enabled);
        Assert.Equal(Find("ZukanWindow").GetComponent<ZukanWindow>().tabBottomColors[3], Img("TabBottom").color);
    }

    [Fact]
    public void CardDetailOpensZoomsAndCloses()
    {
        Own(1);
        Tap("Canvas CreateZukanWindow");
        Tap("001 CreatePopup");
        Assert.Equal("001", Text("NoText"));
        Assert.Equal("キーボードの上で寝る", Text("GatyaText"));

        Tap("GatyaImg OnClickZoomUp");
        Assert.Equal("gatya_001", Img("ZoomImg").sprite.name);
        Assert.Equal(1f, Find("ZoomBase").transform.localScale.x);
        Tap("GatyaDataPopupZoom CloseWindow");
        Assert.Null(Find("GatyaDataPopupZoom"));

        Tap("Filter Close");
        Assert.Null(Find("GatyaDataPopup"));
        Assert.NotNull(Find("ZukanWindow"));
    }

    [Fact]
    public void ShareWritesTheImageAndHandsTheMessageOn()
    {
        Own(1);
        Tap("Canvas CreateZukanWindow");
        Tap("001 CreatePopup");
        // Sharing writes the card sprite's PNG bytes to image.png in the test directory, and the
        // screen text carries the message with its hashtag, the link and the image path.
        string screen = Tap("ShareButton share");
        string image = Path.Combine(dir, "image.png");
        Assert.Equal(Img("GatyaImg").sprite.texture.EncodeToPNG(), File.ReadAllBytes(image));
        Assert.Contains("キーボードの上で寝る #ねこ", screen);
        Assert.Contains("http://share.example/app | " + image, screen);
    }

    [Fact]
    public void SoundButtonTurnsBgmAndSeOffAndOnAndIsKept()
    {
        Tap("Canvas TapBGMButton");
        Assert.Equal("sound_off", Img("SoundButton").sprite.name);
        Tap("Canvas CreateGatyaWindow");
        // With sound off, even opening the gacha window starts no music.
        Assert.Empty(Playing);

        // The off setting survives a restart.
        Program.Start(dir);
        Assert.Equal("sound_off", Img("SoundButton").sprite.name);
        Assert.Empty(Playing);

        Tap("Canvas TapBGMButton");
        Assert.Equal("sound_on", Img("SoundButton").sprite.name);
        Assert.Contains("MAIN 0.4", Playing);
    }

    [Fact]
    public void BackKeyClosesTheFrontmostOneAPressThenOffersToExit()
    {
        Own(1);
        Tap("Canvas CreateGatyaWindow");
        Tap("Canvas CreateZukanWindow");
        Tap("001 CreatePopup");
        Tap("GatyaImg OnClickZoomUp");
        // Each press of the back key closes only the frontmost item: the zoom, then the popup, the
        // picture book and the gacha window.
        Key();
        Assert.Null(Find("GatyaDataPopupZoom"));
        Assert.NotNull(Find("GatyaDataPopup"));
        Key();
        Assert.Null(Find("GatyaDataPopup"));
        Assert.NotNull(Find("ZukanWindow"));
        Key();
        Assert.Null(Find("ZukanWindow"));
        Assert.NotNull(Find("GatyaWindow"));
        Key();
        Assert.Null(Find("GatyaWindow"));
        Key();
        Key();
        // The first of these two presses opens the exit window and the second adds no further one,
        // so the Popup-tagged parent has one child.
        Assert.Equal(1, GameObject.FindGameObjectWithTag("Popup").transform.childCount);
        Tap("ExitWindow Close");
        Assert.Null(Find("ExitWindow"));

        // The Menu key also opens the exit window, and EndApp asks the host to quit.
        Program.Run("key Menu");
        Tap("ExitWindow EndApp");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void BackKeyClosesAPopupBeforeItsWindowAndNoGachaWindowWhileDrawing()
    {
        Data.gatyaCount = 0;
        Tap("Canvas CreateGatyaWindow");
        Tap("Body OnClickGatya");
        // Back closes the no-draws error window but leaves the gacha window behind it.
        Key();
        Assert.Null(Find("GatyaCountError"));
        Assert.NotNull(Find("GatyaWindow"));

        Data.gatyaCount = 1;
        Tap("Body OnClickGatya");
        // During a draw, back neither closes the gacha window nor offers to exit; the next press
        // closes the card popup and the music returns to 0.4.
        Key();
        Assert.NotNull(Find("GatyaWindow"));
        Assert.Null(Find("ExitWindow"));
        Key();
        Assert.Null(Find("GatyaDataPopup"));
        Assert.Contains("MAIN 0.4", Playing);
    }

    [Fact]
    public void ProgressOutlivesARestartAndAStoredValueOfAnotherTypeIsRefused()
    {
        Tap("Canvas CreateGatyaWindow");
        Tap("Body OnClickGatya");
        // ToArray copies the owned cards, so the comparison after the restart is made against the
        // values from before it.
        int[] owned = Data.gatyaArray.ToArray();
        Program.Start(dir);
        Assert.Equal(2, Data.gatyaCount);
        Assert.Equal(owned, Data.gatyaArray);
        Assert.Equal(Grey, Img("Lamp3").color);

        // A list of strings stored under the save key makes the next start throw
        // SerializationException instead of loading it.
        FileController.Save("NekoGatya", new List<string> { "not a save" });
        PlayerPrefs.Save();
        Assert.Throws<SerializationException>(() => Program.Start(dir));
    }

    [Fact]
    public void BackgroundChangesToRandomSpritesOfTheList()
    {
        var seen = new HashSet<string>();
        // Twenty changes should show more than one sprite, all of them from the list.
        for (int i = 0; i < 20; i++)
        {
            Tap("Canvas ChangeBGColor");
            seen.Add(Img("BG").sprite.name);
        }
        Assert.Subset(new HashSet<string>(Constant.BG_COLOR_IMGS), seen);
        Assert.True(seen.Count > 1);
    }

    [Fact]
    public void SoundCallsPlayOnAFreeSourceAndIgnoreAnIndexOutsideTheClips()
    {
        SoundManager.Instance.PlayVoice(SoundManager.ENUM_VOICE.MEOW);
        SoundManager.Instance.PlaySE(SoundManager.ENUM_SE.CAT);
        // The index 9 lies outside the clips, so these two calls play nothing new and leave the
        // main music playing.
        SoundManager.Instance.PlaySE((SoundManager.ENUM_SE)9);
        SoundManager.Instance.PlayBGM((SoundManager.ENUM_BGM)9);
        Assert.Equal(new[] { "MAIN 0.4", "CAT 1", "MEOW 1" }, Playing);

        SoundManager.Instance.StopSE();
        SoundManager.Instance.StopVoice();
        SoundManager.Instance.StopBGM();
        Assert.Empty(Playing);
    }

    [Fact]
    public void LookUpsGiveTheSheetsCardAndDefaultsThatOnlySaveWrites()
    {
        GatyaDataController controller = Find("GameData").GetComponent<GatyaDataController>();
        // GetGatyaData is zero-based, so index 2 gives card number 3.
        Assert.Equal(3, controller.GetGatyaData(2).No);
        ArrayList[] lists = { controller.normalGatyaList, controller.rareGatyaList, controller.superRareGatyaList, controller.ultraRareGatyaList };
        // The lists array is ordered by rank value, so lists[rank] holds exactly two cards, both
        // of that rank.
        for (int rank = RANK.NORMAL; rank <= RANK.ULTRA_RARE; rank++)
        {
            Assert.Equal(new[] { rank, rank }, lists[rank].Cast<GatyaData.Param>().Select(p => p.Rarity));
        }
        Assert.Equal(RANK.NORMAL, controller.GetGatyaResult(99).Rarity);

        Data.gatyaCount = 1;
        Data.Save();
        // New resets memory to the defaults of three draws without writing, so the save keeps 1
        // until the next Save.
        Data.New();
        Assert.Equal(3, Data.gatyaCount);
        Assert.Equal(1, Saved.gatyaCount);
        Data.Save();
        Assert.Equal(3, Saved.gatyaCount);
    }
}
