/*
 * Some tests build components directly, or register a scene builder in Player.scenes and step it
 * with Player.Frame. Others run the SoundsConfig and testjson scenes through Game and read their
 * screens and logged output.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The components run from their own start, and the SoundsConfig and testjson scenes.</summary>
public class ToolTests
{
    [Fact]
    public void AutoChangeContenFollowsItsRect()
    {
        GameObject target = null, follower = null;
        Player.scenes["FollowRect"] = () =>
        {
            target = new GameObject("Target");
            follower = new GameObject("Follower");
            follower.AddComponent<AutoChangeConten>().mRect = target.GetComponent<RectTransform>();
        };
        // Load runs the registered builder. Each Frame then moves Follower to Target's position,
        // which is checked on y after the first move and on x after the second.
        Player.Load("FollowRect");
        target.GetComponent<RectTransform>().position = new Vector3 { x = 3, y = 4 };
        Player.Frame();
        Assert.Equal(4, follower.GetComponent<RectTransform>().position.y);
        target.GetComponent<RectTransform>().position = new Vector3 { x = 5, y = 6 };
        Player.Frame();
        Assert.Equal(5, follower.GetComponent<RectTransform>().position.x);
    }

    [Fact]
    public void SetTextWithEllipsisCutsWhatIsWiderThanTheLabel()
    {
        var row = new GameObject("Row");
        ListElement element = row.AddComponent<ListElement>();
        element.Module2Btn = row.AddComponent<Text>();
        Text label = new GameObject("Label").AddComponent<Text>();
        // 14 points: five CJK characters fit in 70
        label.GetComponent<RectTransform>().rect = new Rect { size = new Vector2 { x = 70, y = 20 } };
        // Under the stub layout each CJK character is 14 wide, so five fit in 70. The result keeps
        // four and the ellipsis, and the same text goes to Module2Btn. A text that fits is left
        // unchanged.
        element.SetTextWithEllipsis(label, "小星星变奏曲第一段");
        Assert.Equal("小星星变…", label.text);
        Assert.Equal("小星星变…", element.Module2Btn.text);
        element.SetTextWithEllipsis(label, "小星星");
        Assert.Equal("小星星", label.text);
        Assert.Equal("小星星", element.Module2Btn.text);
    }

    [Fact]
    public void SoundsConfigWritesThePiece()
    {
        using var game = new Game();
        string file = Path.Combine(game.Data, "piece.json");
        string[] s = game.Run(new[] { "--scene", "SoundsConfig" }, "click AddListBtn", "type KeyNumber 23", "click AddKeyBtn",
            "type HandsType left", "type KeyNumber 16", "click AddKeyBtn", "show", "click DeleteKeyBtn", "show", "click EndKeyBtn", "show",
            "type Keytype 0", "click AddListBtn", "click EndKeyBtn", "type SoundId 7", "type SoundName 测试曲", "type SaveFileName " + file,
            "click GenerateBtn", "show", "click ExitBtn", "show");
        // A KeyNumber alone gives a right-hand key with DelaySound and Volume at 10. DeleteKeyBtn
        // removes the last key added, and EndKeyBtn shows the list as ShowTxt1 JSON with
        // CurrentType 1.
        Assert.Contains("{\"HandType\":\"right\",\"DelaySound\":10,\"Volume\":10,\"PianoNum\":23}\n{\"HandType\":\"left\"", s[1]);
        Assert.DoesNotContain("\"PianoNum\":16", s[2]);
        Assert.Contains("ShowTxt1: {\"CurrentType\":1,\"CurrentPlayList\":[{\"HandType\":\"right\",\"DelaySound\":10,\"Volume\":10,\"PianoNum\":23}]}", s[3]);
        Assert.DoesNotContain("ShowTxt1", s[4]);
        // Five parts mean that the show after ExitBtn never printed. BeatRate was never typed, yet
        // the file holds 120. The second list, closed with no key, keeps the Keytype 0 typed
        // before it.
        Assert.Equal(5, s.Length);
        MainJson piece = JsonUtility.FromJson<MainJson>(File.ReadAllText(file));
        Assert.Equal("测试曲", piece.Name);
        Assert.Equal(120, piece.BeatRate);
        Assert.Equal(2, piece.AllPlayList.Count);
        Assert.Equal(23, Assert.Single(piece.AllPlayList[0].CurrentPlayList).PianoNum);
        Assert.Equal(0, piece.AllPlayList[1].CurrentType);
    }

    [Fact]
    public void AnEmptyFieldShowsTheMessageUntilClosed()
    {
        using var game = new Game();
        string[] s = game.Run(new[] { "--scene", "SoundsConfig" }, "click GenerateBtn", "show", "click CloseMsgBtn", "click AddListBtn",
            "click AddKeyBtn", "show", "click CloseMsgBtn", "show");
        // GenerateBtn with nothing filled in and AddKeyBtn with no key number both show the
        // message. It stays until CloseMsgBtn is clicked.
        Assert.Contains("MsgData: 请填写完整再试！", s[1]);
        Assert.Contains("MsgData: 请填写完整再试！", s[2]);
        Assert.DoesNotContain("MsgData", s[3]);
    }

    [Fact]
    public void TestjsonLogsItsSampleAndLittlestar()
    {
        using var game = new Game();
        // The scene only logs and no "show" is typed, so all its output is in s[0].
        string output = game.Run(new[] { "--scene", "testjson" }, "wait 0.1")[0];
        Assert.Contains("{\"SoundId\":\"00001\",\"Name\":\"中文\",\"BeatRate\":120,\"AllPlayList\":[{\"CurrentType\":1,", output);
        Assert.Contains("name= 小星星\nbeatrate= 120\nsize= 4\npianokey= 16\npianokey= 23\n", output);
    }
}
