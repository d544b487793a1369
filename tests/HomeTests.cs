/*
 * Each test drives the example through Game with a script of typed commands and checks the text
 * screens printed at each "show", where s[i] is the i-th screen and s[0] is whatever came before
 * the first. Most tests start from Game.Home, which marks version 1.0 as seen and waits 2.1 s so
 * that the Home scene is up. The first two tests call Run directly so that they can see the
 * opening and the help pages. The Record helper stands for a whole take saved under a name. The
 * assertions also read what saves leave in the data folder: a file named after each take and
 * MyRecordList.txt.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>What the Home scene does, typed into the example as a player would.</summary>
public class HomeTests
{
    /// <summary>Records after the countdown, presses the keys, stops and saves under the name.</summary>
    static string[] Record(string name, params int[] keys)
    {
        // The 3 s wait covers the countdown so that the keys land in the recording. The closing
        // 1.1 s outlasts the save tip, which the saving test shows gone after 1 s.
        return new[] { "click RecordBtn", "wait 3" }.Concat(keys.Select(k => "key " + k))
            .Concat(new[] { "wait 1", "click StopBtn", "type FileName " + name, "click SaveBtn", "wait 1.1" }).ToArray();
    }

    [Fact]
    public void FirstRunShowsHelpThenHome_SameVersionGoesStraightHome()
    {
        using var game = new Game();
        // The fresh folder has no version.cn, so the run shows the opening (StartMovieElement)
        // first and the first help page after 2 s. NextBtn then brings the second page, and EndBtn
        // brings Home on the default Canvas.
        string[] s = game.Run(new[] { "--service", Game.ServiceUrl }, "show", "wait 2", "show", "click NextBtn", "show", "click EndBtn", "show");
        Assert.Contains("StartMovieElement", s[1]);
        Assert.DoesNotContain("HelpText1", s[1]);
        Assert.Contains("HelpText1", s[2]);
        Assert.Contains("HelpText2", s[3]);
        Assert.DoesNotContain("HelpText1", s[3]);
        Assert.Contains("canvas: Canvas\n", s[4]);
        Assert.DoesNotContain("StartMovieElement", s[4]);
        // Reaching Home stores the version, so the second Run in the same folder skips the help.
        Assert.Equal("1.0", game.Read("version.cn").Trim());

        s = game.Run(new[] { "--service", Game.ServiceUrl }, "wait 2", "show");
        Assert.Contains("canvas: Canvas\n", s[1]);
        Assert.DoesNotContain("HelpText1", s[1]);
    }

    [Fact]
    public void NewVersionShowsHelpAgain()
    {
        using var game = new Game();
        // An older stored version counts as unseen: the help comes back and the file is raised to
        // 1.0.
        File.WriteAllText(Path.Combine(game.Data, "version.cn"), "0.9\n");
        string[] s = game.Run(new[] { "--service", Game.ServiceUrl }, "wait 2", "show");
        Assert.Contains("HelpText1", s[1]);
        Assert.Equal("1.0", game.Read("version.cn").Trim());
    }

    [Fact]
    public void ListsComeFromTheService()
    {
        using var game = new Game();
        string[] s = game.Home("click ListBtn", "show", "click PracticeTab", "show");
        // Rows are numbered from 1 and durations are shown as mm:ss. The practice tab lists its
        // own pieces and none of the classic ones.
        Assert.Contains("Name: 1  小星星\nTime: 00:04", s[1]);
        // 22 characters and more are cut to 21 width units, a CJK character counting 2
        Assert.Contains("Name: 2  欢乐颂 Ode to Joy ...\nTime: 00:03", s[1]);
        Assert.Contains("Name: 1  C大调音阶\nTime: 00:08", s[2]);
        Assert.Contains("Name: 2  双手黑键练习", s[2]);
        Assert.DoesNotContain("小星星", s[2]);
    }

    [Fact]
    public void NoServiceHidesLoadingAndLeavesListsEmpty()
    {
        using var game = new Game();
        File.WriteAllText(Path.Combine(game.Data, "version.cn"), "1.0\n");
        // The port comes from FreePort, whose listener is already stopped, so nothing answers the
        // list request. The Loading mark must still go away, and no row is cloned.
        string[] s = game.Run(new[] { "--service", "http://127.0.0.1:" + Game.FreePort() }, "wait 2.1", "click ListBtn", "show", "click PracticeTab", "show");
        Assert.DoesNotContain("Loading", s[1]);
        Assert.DoesNotContain("Item(Clone)", s[1] + s[2]);
    }

    [Fact]
    public void TabsAndListMenu()
    {
        using var game = new Game();
        string[] s = game.Home("show", "click ListBtn", "show", "click RecordTab", "show", "click CloseListBtn",
            "click RecordBtn", "wait 3", "click ListBtn", "show", "click CloseListBtn", "show");
        // Home alone shows no tabs. Opening the list selects the classic tab, and the record tab
        // shows the NullRecord line while nothing is saved. After a recording starts, RecordTime
        // is absent while the list is open and is back at 00:00 once the list is closed.
        Assert.DoesNotContain("ClassicTab", s[1]);
        Assert.Contains("ClassicTabSelected", s[2]);
        Assert.DoesNotContain("NullRecord", s[2]);
        Assert.Contains("RecordTabSelected", s[3]);
        Assert.DoesNotContain("ClassicTabSelected", s[3]);
        Assert.Contains("NullRecord: 暂无录音", s[3]);
        Assert.DoesNotContain("RecordTime", s[4]);
        Assert.Contains("RecordTime: 00:00", s[5]);
    }

    [Fact]
    public void AutoPlayLightsEachStepAndRestsThenResetsTheRows()
    {
        using var game = new Game();
        // 120 beats a minute: a step each 0.5 s, the first 0.5 s after the piece loads
        string[] s = game.Home("click ListBtn", "click Item(Clone) 1", "wait 0.6", "show", "wait 1", "show", "wait 2.5", "show", "wait 0.5", "click ListBtn", "show");
        // At 0.6 s the first step has lit keys 16 and 23, and they sound. At 1.6 s the third step,
        // due at 1.5 s, lights 20 and 27. At 4.1 s nothing is lit, and by 4.6 s the row has lost
        // its PlayingIcon.
        Assert.Contains("lit: 16=WhiteClickLeft 23=WhiteClickRight\nsounding: 16 23", s[1]);
        Assert.Contains("lit: 20=WhiteClickLeft 27=WhiteClickRight", s[2]);
        Assert.Contains("lit: \n", s[3]);
        Assert.DoesNotContain("PlayingIcon", s[4]);
    }

    [Fact]
    public void TappingThePlayingRowStops()
    {
        using var game = new Game();
        // 90 beats a minute, black keys
        string[] s = game.Home("click ListBtn", "click PracticeTab", "click Item(Clone) 2", "wait 0.7", "show",
            "click ListBtn", "show", "click Item(Clone) 2", "wait 1.4", "show");
        // At 90 beats a minute a step lasts 60/90 ≈ 0.67 s, so 0.7 s catches the first one.
        // Tapping the same row again stops the piece: 1.4 s later, past two more step times,
        // nothing is lit and the icon is gone.
        Assert.Contains("lit: 62=BlackClickLeft 67=BlackClickRight", s[1]);
        Assert.Contains("PlayingIcon", s[2]);
        Assert.Contains("lit: \n", s[3]);
        Assert.DoesNotContain("PlayingIcon", s[3]);
    }

    [Fact]
    public void SustainKeepsTheNoteAfterRelease()
    {
        using var game = new Game();
        string[] s = game.Home("key 5", "show", "click SustainBtn", "key 6", "show", "wait 3", "show");
        // The button starts on SustainOn, and key 5 keeps sounding after its press. After the
        // click switches it to SustainOff, key 6 is not in the sounding list, while 5 goes on
        // until its clip ends, within the 3 s wait.
        Assert.Contains("SustainBtn(SustainOn)", s[1]);
        Assert.Contains("sounding: 5\n", s[1]);
        Assert.Contains("SustainBtn(SustainOff)", s[2]);
        Assert.Contains("sounding: 5\n", s[2]);
        Assert.Contains("sounding: \n", s[3]);
    }

    [Fact]
    public void RecordingKeepsKeysWithTheirTicksAfterTheCountdown()
    {
        using var game = new Game();
        string[] s = game.Home("click RecordBtn", "key 7", "show", "wait 1", "show", "wait 1", "show", "wait 1", "show",
            "wait 1", "key 8", "wait 1", "show", "click StopBtn", "show", "type FileName take1", "click SaveBtn");
        // Key 7 falls in the countdown, which counts 3, 2, 1 a second apart. Recording starts at 3
        // s, with RecordTime at 00:00 and StopBtn shown, and 2 s later the clock reads 00:02.
        Assert.Contains("CountDownText: 3", s[1]);
        Assert.Contains("CountDownText: 2", s[2]);
        Assert.Contains("CountDownText: 1", s[3]);
        Assert.Contains("RecordTime: 00:00", s[4]);
        Assert.Contains("StopBtn", s[4]);
        Assert.Contains("RecordTime: 00:02", s[5]);
        Assert.Contains("SaveTitle", s[6]);
        // Key 8, pressed 1 s into the recording, is stored at tick 51, and key 7 is not stored at
        // all.
        Assert.Contains("{\"CurrentSecond\":51,\"PianoNum\":8}]", game.Read("take1.txt"));
        Assert.DoesNotContain("\"PianoNum\":7", game.Read("take1.txt"));
    }

    [Fact]
    public void RecordingEndsAfter300Seconds()
    {
        using var game = new Game();
        string[] s = game.Home("click RecordBtn", "wait 3", "wait 300.1", "show", "wait 1", "show", "type FileName long", "click SaveBtn");
        // At 303.1 s the clock has stopped at 05:00, yet the save dialog is not up. A second later
        // it is, and the saved entry keeps 05:00 as its SoundTime.
        Assert.Contains("RecordTime: 05:00", s[1]);
        Assert.DoesNotContain("SaveTitle", s[1]);
        Assert.Contains("SaveTitle", s[2]);
        Assert.Contains("\"SoundTime\":\"05:00\"", game.Read("MyRecordList.txt"));
    }

    [Fact]
    public void SavingANewNameWritesItsFileAndListsIt()
    {
        using var game = new Game();
        string[] s = game.Home(new[] { "click RecordBtn", "wait 3", "key 3", "click StopBtn", "type FileName 练习A1", "click SaveBtn", "show", "wait 1", "show",
            "click RecordBtn", "wait 3", "click StopBtn", "type FileName other", "click CancelSaveBtn", "click ListBtn", "click RecordTab", "show" });
        // The tip shows straight after saving and is gone 1 s later. A name of CJK and Latin
        // letters and digits is accepted and written both as its own file and in MyRecordList.txt.
        // A take closed with CancelSaveBtn leaves neither, so the record tab lists only the saved
        // one.
        Assert.Contains("SaveTips: 保存成功", s[1]);
        Assert.DoesNotContain("SaveTitle", s[1]);
        Assert.DoesNotContain("SaveTips", s[2]);
        Assert.Contains("\"PianoNum\":3", game.Read("练习A1.txt"));
        Assert.Contains("\"SoundName\":\"练习A1\"", game.Read("MyRecordList.txt"));
        Assert.Contains("Name: 1  练习A1", s[3]);
        Assert.DoesNotContain("other", game.Read("MyRecordList.txt"));
        Assert.False(game.Has("other.txt"));
    }

    [Fact]
    public void AnyOtherNameShowsTheFileNamePopup()
    {
        using var game = new Game();
        string[] s = game.Home("click RecordBtn", "wait 3", "click StopBtn", "type FileName a-b", "click SaveBtn", "show", "click ConfirmBtn", "show");
        // The hyphen gets "a-b" refused. A popup opens, ConfirmBtn closes it back onto the save
        // dialog, and no list file is written.
        Assert.Contains("PopUpData: 文件名仅支持中文、英文、数字", s[1]);
        Assert.DoesNotContain("PopUp", s[2]);
        Assert.Contains("SaveTitle", s[2]);
        Assert.False(game.Has("MyRecordList.txt"));
    }

    [Fact]
    public void AnExistingNameAsksToOverwrite()
    {
        using var game = new Game();
        string[] s = game.Home(Record("tune", 1).Concat(Record("tune", 2)).Concat(new[] { "show", "click CancelBtn", "show" })
            .Concat(Record("tune", 4)).Concat(new[] { "click ConfirmBtn", "show" }).ToArray());
        // The second save as "tune" asks to overwrite, and CancelBtn drops that take with both
        // dialogs closed. The third is confirmed, so tune.txt now holds key 4, while the list
        // still names "tune" once: splitting on the quoted name leaves one piece after the first.
        Assert.Contains("PopUpData: 已存在文件名，是否覆盖？", s[1]);
        Assert.DoesNotContain("SaveTitle", s[2]);
        Assert.DoesNotContain("PopUp", s[2]);
        Assert.DoesNotContain("SaveTitle", s[3]);
        Assert.Contains("\"PianoNum\":4", game.Read("tune.txt"));
        Assert.Single(game.Read("MyRecordList.txt").Split("\"tune\"").Skip(1));
    }

    [Fact]
    public void ReplayPressesTheRecordedKeysAtTheirTicks()
    {
        using var game = new Game();
        string[] s = game.Home("click RecordBtn", "wait 3", "key 10", "key 60", "wait 1", "key 12", "click StopBtn", "type FileName duo", "click SaveBtn",
            "click ListBtn", "click RecordTab", "click Item(Clone)", "wait 0.1", "show", "click ListBtn", "show", "click Item(Clone)", "wait 1", "show");
        // Keys 10 and 60 were pressed at one tick, so 0.1 s into the replay both are lit, one
        // white and one black. Tapping the playing row again stops it, and 1 s later nothing is
        // lit.
        Assert.Contains("lit: 10=WhiteClickNomal 60=BlackClickNomal", s[1]);
        Assert.Contains("PlayingIcon", s[2]);
        Assert.DoesNotContain("PlayingIcon", s[3]);
        Assert.Contains("lit: \n", s[3]);
    }

    [Fact]
    public void ReplayKeepsItsTicksWhereTheDecimalSeparatorIsAComma()
    {
        using var game = new Game();
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A clone of the invariant culture with comma decimals and dot grouping is made current
        // for the run and restored in finally, so later tests read numbers as before. The replay
        // must still light key 10 at its tick.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            string[] s = game.Home(Record("solo", 10).Concat(new[] { "click ListBtn", "click RecordTab", "click Item(Clone)", "wait 0.1", "show" }).ToArray());
            Assert.Contains("lit: 10=WhiteClickNomal", s[1]);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void RenameMovesTheEntryAndItsFile_AnExistingNameIsRefused()
    {
        using var game = new Game();
        string[] s = game.Home(Record("first", 1).Concat(Record("second", 2)).Concat(new[] { "click ListBtn", "click RecordTab",
            "click DetailBtn 1", "show", "click RenameBtn", "type FileName renamed", "click SaveBtn", "show",
            "click DetailBtn 1", "click RenameBtn", "type FileName second", "click SaveBtn", "show" }).ToArray());
        // The details of the row that DetailBtn 1 opens show RenameBtn and DeleteBtn. Renaming
        // moves first.txt to renamed.txt, and the row shows the new name. Renaming it to "second",
        // which exists, opens the refusal popup and leaves renamed.txt in place.
        Assert.Contains("RenameBtn DeleteBtn", s[1]);
        Assert.Contains("Name: 1  renamed", s[2]);
        Assert.True(game.Has("renamed.txt"));
        Assert.False(game.Has("first.txt"));
        Assert.Contains("PopUpData: 已存在相同文件名，请重新修改！", s[3]);
        Assert.True(game.Has("renamed.txt"));
    }

    [Fact]
    public void DeleteAsksFirst()
    {
        using var game = new Game();
        string[] s = game.Home(Record("gone", 1).Concat(new[] { "click ListBtn", "click RecordTab", "click DetailBtn", "click DeleteBtn", "show",
            "click CancelBtn", "show", "click DetailBtn", "click DeleteBtn", "click ConfirmBtn", "show" }).ToArray());
        // DeleteBtn asks first, in a popup that names the take. CancelBtn keeps the row and the
        // file. ConfirmBtn removes the file and the list entry, leaving the NullRecord line.
        Assert.Contains("PopUpData: 是否删除:gone?", s[1]);
        Assert.Contains("Name: 1  gone", s[2]);
        Assert.DoesNotContain("PopUp", s[2]);
        Assert.Contains("NullRecord", s[3]);
        Assert.False(game.Has("gone.txt"));
        Assert.DoesNotContain("gone", game.Read("MyRecordList.txt"));
    }

    [Fact]
    public void KeyboardSizesStopAtTheEndsAndStopThePiece()
    {
        using var game = new Game();
        string[] s = game.Home("click SmallerBtn", "show", "click BiggerBtn", "show", "click BiggerBtn", "click BiggerBtn", "show",
            "click SmallerBtn", "click SmallerBtn", "click ListBtn", "click Item(Clone) 1", "wait 0.5", "click BiggerBtn", "wait 1", "click SmallerBtn", "show");
        // The sizes run Canvas, Canvas1, Canvas2, and SmallerBtn on the smallest or BiggerBtn on
        // the largest changes nothing. Resizing while a piece plays stops it, so 1 s after the
        // step at 0.5 s nothing is lit.
        Assert.Contains("canvas: Canvas\n", s[1]);
        Assert.Contains("canvas: Canvas1\n", s[2]);
        Assert.Contains("canvas: Canvas2\n", s[3]);
        Assert.Contains("canvas: Canvas\n", s[4]);
        Assert.Contains("lit: \n", s[4]);
    }

    [Fact]
    public void ResizeDuringRecordingEndsItAndSwitchesOnceSaved()
    {
        using var game = new Game();
        string[] s = game.Home("click RecordBtn", "wait 1", "click BiggerBtn", "show", "wait 2", "click BiggerBtn", "show",
            "type FileName big", "click SaveBtn", "show", "click RecordBtn", "wait 3", "click SmallerBtn", "click CancelSaveBtn", "show");
        // BiggerBtn during the countdown leaves the canvas as it is, and the countdown goes on.
        // Once recording has begun, BiggerBtn ends the take and opens the save dialog on the old
        // canvas, and the switch to Canvas1 comes only after the save. SmallerBtn from Canvas1
        // likewise switches once the dialog is cancelled.
        Assert.Contains("CountDownText", s[1]);
        Assert.Contains("canvas: Canvas\n", s[1]);
        Assert.Contains("SaveTitle", s[2]);
        Assert.Contains("canvas: Canvas\n", s[2]);
        Assert.Contains("canvas: Canvas1\n", s[3]);
        Assert.True(game.Has("big.txt"));
        Assert.Contains("canvas: Canvas\n", s[4]);
    }

    [Fact]
    public void EscapeQuits()
    {
        using var game = new Game();
        string[] s = game.Home("escape", "show");
        // Escape ends the run before "show", so the output holds no screen at all.
        Assert.Single(s);
        Assert.True(UnityEngine.Player.quit);
    }
}
