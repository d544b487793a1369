// The host's part, plain C#: builds each scene as the editor's scene file would (objects,
// components, inspector values, button bindings). Sprites and sounds are blank named placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static string PostUrl;
    public static readonly Sprite WhiteKey = new Sprite { name = "WhiteKey" }, BlackKey = new Sprite { name = "BlackKey" };

    public static void Register()
    {
        Player.scenes["Home"] = Home;
        Player.scenes["SoundsConfig"] = SoundsConfig;
        Player.scenes["testjson"] = () => new GameObject("testjson").AddComponent<testjson>();
    }

    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.SetParent(parent.transform);
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static InputField Field(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<InputField>();
    }

    static Button Btn(string name, GameObject parent, Component target, string method, object argument = null, bool active = true)
    {
        GameObject o = Obj(name, parent, active);
        o.AddComponent<Image>();
        Button button = o.AddComponent<Button>();
        button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static void Home()
    {
        var camera = new GameObject("Main Camera");
        HomeControl control = camera.AddComponent<HomeControl>();
        control.Canvas = new[] { Canvas("Canvas2"), Canvas("Canvas1"), Canvas("Canvas") };

        var startUI = new GameObject("StartUI");
        StartHelpManage help = startUI.AddComponent<StartHelpManage>();
        help.StartMovie = Obj("StartMovie", startUI);
        help.StartMovieElement = Label("StartMovieElement", help.StartMovie, "钢琴").gameObject;
        Animator animator = help.StartMovieElement.AddComponent<Animator>();
        animator.length = 2;
        animator.behaviours.Add(new EndStartEffect());
        help.HelpMenu = new GameObject[2];
        help.HelpMenu[0] = Obj("HelpPage1", startUI, false);
        Label("HelpText1", help.HelpMenu[0], "帮助 1/2：点击琴键弹奏，列表里选曲自动播放");
        Btn("NextBtn", help.HelpMenu[0], help, "NextHelp");
        help.HelpMenu[1] = Obj("HelpPage2", startUI, false);
        Label("HelpText2", help.HelpMenu[1], "帮助 2/2：录音、回放、延音和键盘大小");
        Btn("EndBtn", help.HelpMenu[1], help, "EndHelp");
        help.HomeCanvas = control.Canvas[2];
    }

    /// <summary>One keyboard canvas with its ManageHome and every object its fields name.</summary>
    static GameObject Canvas(string name)
    {
        GameObject canvas = Obj(name, null, false);
        ManageHome home = canvas.AddComponent<ManageHome>();
        home.PostUrlStr = PostUrl;
        GameObject keyboard = Obj("Keyboard", canvas);
        home.mPianoButton = new GameObject[88];
        for (int i = 0; i < 88; i++)
        {
            GameObject key = Obj("Key" + i, keyboard);
            key.AddComponent<Image>().sprite = i > 51 ? BlackKey : WhiteKey;
            key.AddComponent<AudioSource>().clip = new AudioClip { name = "Note" + i, length = 3 };
            PianoKeyScript script = key.AddComponent<PianoKeyScript>();
            script.KeyNum = i;
            script.FatherControl = canvas;
            home.mPianoButton[i] = key;
        }
        home.WhiteClickLeft = Art("WhiteClickLeft");
        home.WhiteClickRight = Art("WhiteClickRight");
        home.WhiteClickNomal = Art("WhiteClickNomal");
        home.BlackClickLeft = Art("BlackClickLeft");
        home.BlackClickRight = Art("BlackClickRight");
        home.BlackClickNomal = Art("BlackClickNomal");

        home.RecordBtn = new[] { Btn("RecordBtn", canvas, home, "StartRecordUserKeyPiano").gameObject, Btn("StopBtn", canvas, home, "EndRecordUserKeyPiano", null, false).gameObject };
        Btn("ListBtn", canvas, home, "ShowSoundList", true);
        home.DelaySoundBtn = Btn("SustainBtn", canvas, home, "DelaySoundClick");
        home.DelaySoundImg = new[] { Art("SustainOff"), Art("SustainOn") };
        Btn("BiggerBtn", canvas, home, "DecrementCanvas");
        Btn("SmallerBtn", canvas, home, "IncreaseCanvas");
        home.CountDownObj = Obj("CountDown", canvas, false);
        home.CountDownObjText = Label("CountDownText", home.CountDownObj, "3");
        home.ShowRecordTimeObj = Label("RecordTime", canvas, "00:00", false).gameObject;
        home.ShowRecordTimeObj.AddComponent<ShowRecordTime>().FatherControl = canvas;
        home.LoaddingObj = Label("Loading", canvas, "加载中...").gameObject;
        home.SaveTips = Label("SaveTips", canvas, "保存成功", false).gameObject;
        home.SaveTips.AddComponent<AutoDispear>();

        home.ListMenu = Obj("ListMenu", canvas, false);
        Btn("CloseListBtn", home.ListMenu, home, "HideSoundList");
        home.mscrollbar = Obj("Scrollbar", home.ListMenu).AddComponent<Scrollbar>();
        string[] tabs = { "ClassicTab", "PracticeTab", "RecordTab" };
        home.ModuleSelect = new GameObject[3];
        home.ContentFather = new GameObject[3];
        home.ManageContent = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject tab = Btn(tabs[i], home.ListMenu, home, "ChooseModuleType", i).gameObject;
            home.ModuleSelect[i] = Label(tabs[i] + "Selected", tab, "●", i == 0).gameObject;
            home.ContentFather[i] = Obj("ContentFather" + i, home.ListMenu, i == 0);
            home.ManageContent[i] = Obj("Content" + i, home.ContentFather[i]);
            home.ManageContent[i].AddComponent<ListFatherControl>();
        }
        home.NullRecordObj = Label("NullRecord", home.ListMenu, "暂无录音", false).gameObject;
        home.originObject = Row(Obj("Templates", canvas, false));

        home.SaveRecordMenu = Obj("SaveRecordMenu", canvas, false);
        Label("SaveTitle", home.SaveRecordMenu, "保存录音");
        home.InputSaveFileName = Field("FileName", home.SaveRecordMenu);
        Btn("SaveBtn", home.SaveRecordMenu, home, "SaveRecordFile");
        Btn("CancelSaveBtn", home.SaveRecordMenu, home, "CancelSaveRecordFile");

        home.MGeneralPopUpWnd = Obj("PopUp", canvas, false);
        GeneralPopUpWnd popup = home.MGeneralPopUpWnd.AddComponent<GeneralPopUpWnd>();
        popup.mHomeTitle = Label("PopUpTitle", home.MGeneralPopUpWnd, "提示");
        popup.mData = Label("PopUpData", home.MGeneralPopUpWnd, "");
        Btn("ConfirmBtn", home.MGeneralPopUpWnd, home, "ClickGeneralPopUpWnd");
        Btn("CancelBtn", home.MGeneralPopUpWnd, home, "CancelGeneralPopUpWnd");
        return canvas;
    }

    /// <summary>The list row template, tagged "module".</summary>
    static GameObject Row(GameObject holder)
    {
        GameObject row = Obj("Item", holder);
        row.tag = "module";
        row.AddComponent<Image>();
        ListElement element = row.AddComponent<ListElement>();
        row.AddComponent<Button>().onClick.AddPersistentListener(element, "ClickMe");
        GameObject normal = Obj("Module0", row), detail = Obj("Module1", row, false);
        element.MModule = new[] { normal, detail };
        element.ButtonText = Label("Name", normal, "");
        element.SoundTimeText = Label("Time", normal, "");
        element.PlayStateImg = new[] { Label("PlayIcon", normal, "▶").gameObject, Label("PlayingIcon", normal, "❚❚", false).gameObject };
        element.DetailBtn = Btn("DetailBtn", normal, element, "ShowDetailed").gameObject;
        element.Module2Btn = Label("DetailName", detail, "");
        Btn("RenameBtn", detail, element, "ChangeMyName");
        Btn("DeleteBtn", detail, element, "DeleteMe");
        Btn("BackBtn", detail, element, "HideDetailed");
        return row;
    }

    static void SoundsConfig()
    {
        var root = new GameObject("SoundsConfig");
        WriteConfig config = root.AddComponent<WriteConfig>();
        config.SoundId = Field("SoundId", root);
        config.SoundName = Field("SoundName", root);
        config.Beats = Field("Beats", root);
        config.SaveFileName = Field("SaveFileName", root);
        config.Keytype = Field("Keytype", root);
        Btn("AddListBtn", root, config, "AddKeyList");
        Btn("GenerateBtn", root, config, "GenerateConfig");
        Btn("ExitBtn", root, config, "exitMe");
        config.ShowTxt1 = Label("ShowTxt1", root, "");
        config.ThreeObj = Obj("KeyPanel", root, false);
        // the caption of the hand choice, "left" or "right"
        config.HandsType = Label("HandsType", config.ThreeObj, "right");
        config.DelaySound = Field("DelaySound", config.ThreeObj);
        config.Volume = Field("Volume", config.ThreeObj);
        config.KeyNumber = Field("KeyNumber", config.ThreeObj);
        Btn("AddKeyBtn", config.ThreeObj, config, "AddKey");
        Btn("DeleteKeyBtn", config.ThreeObj, config, "DeleteKey");
        Btn("EndKeyBtn", config.ThreeObj, config, "EndAddKey");
        config.ShowTxt2 = Label("ShowTxt2", config.ThreeObj, "");
        config.ShowMsg = Obj("ShowMsg", root, false);
        config.MsgData = Label("MsgData", config.ShowMsg, "");
        Btn("CloseMsgBtn", config.ShowMsg, config, "CloseMsg");
    }
}
