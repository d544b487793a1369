/*
 * Runs a keyboard home screen that fills three lists (two categories fetched from a server, plus
 * local recordings). It plays a downloaded score or a saved recording by virtually clicking keys
 * on repeating timers, and it records the user's key presses. Recording is a chain: a three-step
 * countdown, then a counter ticking every 0.02 seconds that stamps each key press, then
 * serialization into RecordData and a save dialog. Saving, renaming and deleting keep the index
 * MyRecordList.txt in step with one name.txt file per recording. A shared popup's type string
 * routes its confirm and cancel buttons, and CurrentRecordType carries a pending keyboard resize
 * through the save flow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Text.RegularExpressions;

/// <summary>
/// Playback is driven by InvokeRepeating on method names ("AutoPlayMusic", "PlayRecordMusic",
/// "RecordKeyCount", "StartCountDownRecord"), so renaming any of these methods silently breaks the
/// matching Invoke and CancelInvoke calls.
/// </summary>
public class ManageHome : MonoBehaviour
{
    /// <summary>
    /// Steps of the downloaded score, copied from MusicJson by GetJson; AutoPlayMusic indexes it
    /// with CurrentPlayNum, one step per timer call.
    /// </summary>
    private List<AllPlayListGroup> MPlayList = new List<AllPlayListGroup>();

    // 钢琴键盘被点击如下：
    public GameObject[] mPianoButton;

    // 获取到的曲谱Json
    private MainJson MusicJson;

    // 保存的数据
    private string JsonData;
    // 速度
    private int BeatRate;

    // 保存曲子名
    private string SoundName;

    // 记录自动播放的次数
    private int CurrentPlayNum;

    /// <summary>
    /// Both category requests in Start post an empty form to this same address; the category is
    /// chosen afterwards by matching group names in the response.
    /// </summary>
    public string PostUrlStr = "http://api.pianoservice.example/v1/piano/pianomusic";

    // 左右选中标志
    public GameObject[] ModuleSelect;
    /// <summary>
    /// Index of the visible list tab: 0 and 1 are the two server categories, 2 is the recordings
    /// list; it indexes ManageContent and ContentFather and is set by ChooseModuleType.
    /// </summary>
    private int CurrentModuleTypes;

    // 初始化的Object
    public GameObject originObject;

    // 列表Object
    public GameObject ListMenu;

    // 白键盘对应的图片
    public Sprite WhiteClickLeft;
    public Sprite WhiteClickRight;
    public Sprite WhiteClickNomal;

    // 黑键盘对应的图片
    public Sprite BlackClickLeft;
    public Sprite BlackClickRight;
    public Sprite BlackClickNomal;


    // 开始和停止录制
    public GameObject[] RecordBtn;
    // 控制录音的时间
    private int RecordTimeNum;
    // 所有的点击事件收集起来
    private List<AllKeyDownListGroup> MRecordPlayList;
    //所有的点击事件收集整体
    private UserKeyRecord MRecordToSave;
    // 是否开始录制
    public bool StartRecordFlag;
    // 开始播放
    // 播放的时间编号
    private int PlayRecordNum;
    // 单次播放的节点标示
    private int PlayRecordElementNum;
    // 记录数据
    private string RecordData;
    // 准备播放的记录item
    private UserKeyRecord MRecordToPlay;
    // 录音时保存的文件名
    public InputField InputSaveFileName;

    // 保存录音文件cavans
    public GameObject SaveRecordMenu;

    // 录音时间的控制
    public GameObject ShowRecordTimeObj;

    // increase 增加琴键 decrement 减少琴键 save保存 change 变更名字
    public string CurrentRecordType;

    // 等待修改的文件名
    private string WaitToChangeName;

    // button对应的图片 变化
    public Button DelaySoundBtn;

    /// <summary>
    /// Index 1 is shown while HomeControl.IsDelaySound is true and index 0 while it is false, in
    /// Start, InitCanvas and DelaySoundClick alike.
    /// </summary>
    public Sprite[] DelaySoundImg;


    // 倒计时开始
    private int CountDownRecord;

    /// <summary>
    /// While this countdown overlay is active, ShowSoundList, IncreaseCanvas and DecrementCanvas do
    /// nothing, so the list and keyboard size cannot change mid-countdown.
    /// </summary>
    public GameObject CountDownObj;

    public Text CountDownObjText;

    /// <summary>
    /// Set when the countdown finishes and cleared by EndRecordUserKeyPiano; it decides whether
    /// hiding the list brings back the record timer and whether a resize first ends the recording.
    /// </summary>
    public bool RecordFlag;

    // GengralPopUpWindow
    public GameObject MGeneralPopUpWnd;

    // 正则判定
    private static string NormalData = @"^[\u4E00-\u9FA5A-Za-z0-9]+$";

    public Scrollbar mscrollbar;
    // 改变列表
    public GameObject[] ManageContent;
    /// <summary>
    /// Parallel to ManageContent by index; ChooseModuleType activates exactly one of its three
    /// entries.
    /// </summary>
    public GameObject[] ContentFather;

    /// <summary>
    /// Shown only on the recordings tab, when the index file is missing or its SoundList is empty.
    /// </summary>
    public GameObject NullRecordObj;

    /// <summary>
    /// Shown while a score downloads and hidden when it is parsed or when a category request fails.
    /// </summary>
    public GameObject LoaddingObj;

    /// <summary>
    /// Its AutoDispear component is started after every successful save, including an overwrite
    /// confirmed through the popup.
    /// </summary>
    public GameObject SaveTips;

    /// <summary>
    /// Requests for the two categories run as separate coroutines and may finish in either order;
    /// each one only appends to its own ManageContent slot.
    /// </summary>
    void Start()
    {
        mscrollbar.value = 0.5f;
        // The delay button's sprite mirrors the flag held on the camera's HomeControl, so the two
        // start out in agreement.
        if (GameObject.Find("Main Camera").GetComponent<HomeControl>().IsDelaySound)
        {
            DelaySoundBtn.image.sprite = DelaySoundImg[1];
        }
        else
        {
            DelaySoundBtn.image.sprite = DelaySoundImg[0];
        }
        StartCoroutine(PostUrlJD(PostUrlStr, "经典"));
        StartCoroutine(PostUrlLX(PostUrlStr, "练习"));

        CurrentModuleTypes = 0;
        // Builds the recordings list from the index file on disk; if the file is absent, LoadFile
        // returns null and the list stays empty.
        UpdateRecordList();
        
    }

    // 通用Canvas
    public void ClickGeneralPopUpWnd()
    {
        // The popup is shared, so its current type string (set by whoever opened it) decides what
        // confirming means; the checks run in sequence, not as an else chain.
        if (MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().GetCurrentType() == "EnsureDeleteRecord")
        {
            // Deleting rewrites the index without the chosen name and then removes that
            // recording's own file.
            string json = LoadFile(Application.persistentDataPath, "MyRecordList.txt");
            Debug.Log(json);
            List<AllSoundListGroup> MSoundList = new List<AllSoundListGroup>();
            SoundListJson MRecordListJson = JsonUtility.FromJson<SoundListJson>(json);
            // Entries are copied into new objects so the rebuilt list can be edited before being
            // written back.
            for (int i = 0; i < MRecordListJson.SoundList.Count; i++)
            {
                AllSoundListGroup MRecordList = new AllSoundListGroup();
                MRecordList.SoundId = MRecordListJson.SoundList[i].SoundId;
                MRecordList.SoundName = MRecordListJson.SoundList[i].SoundName;
                MRecordList.SoundTime = MRecordListJson.SoundList[i].SoundTime;
                MSoundList.Add(MRecordList);
            }
            for (int i = 0; i < MSoundList.Count; i++)
            {
                if (MSoundList[i].SoundName == MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().mTempName)
                {
                    MSoundList.Remove(MSoundList[i]);
                }
            }
            // SoundType is rewritten with the same fixed string every time the index is saved, and
            // UpdateRecordList copies it into each item's ObjType.
            MRecordListJson.SoundType = "录音";
            MRecordListJson.SoundList = MSoundList;
            String MDataStr = JsonUtility.ToJson(MRecordListJson);
            CreateFile(Application.persistentDataPath, "MyRecordList.txt", MDataStr);
            ChooseModuleType(CurrentModuleTypes);
            // Recording files live beside the index as name + ".txt", matching what SaveRecordFile
            // writes.
            string path = Application.persistentDataPath + "/" + MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().mTempName + ".txt";
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            MGeneralPopUpWnd.SetActive(false);
            UpdateRecordList();
        }
        if (MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().GetCurrentType() == "ErrorFileNameType")
        {
            MGeneralPopUpWnd.SetActive(false);
        }
        // Confirming an overwrite: the existing entry keeps its name but takes the new duration
        // and id, and its file is rewritten with the pending RecordData.
        if (MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().GetCurrentType() == "RepeatFileNameType")
        {
            // 获取文件名
            string tempFileName = MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().mTempName;
            // 读取json文件中现有数据
            string json = LoadFile(Application.persistentDataPath, "MyRecordList.txt");

            List<AllSoundListGroup> MSoundList = new List<AllSoundListGroup>();
            SoundListJson MRecordListJson = JsonUtility.FromJson<SoundListJson>(json);
            for (int i = 0; i < MRecordListJson.SoundList.Count; i++)
            {
                AllSoundListGroup MRecordList = new AllSoundListGroup();
                MRecordList.SoundId = MRecordListJson.SoundList[i].SoundId;
                MRecordList.SoundName = MRecordListJson.SoundList[i].SoundName;
                MRecordList.SoundTime = MRecordListJson.SoundList[i].SoundTime;
                MSoundList.Add(MRecordList);
            }

            for (int i = 0; i < MSoundList.Count; i++)
            {
                if (MSoundList[i].SoundName == tempFileName)
                {
                    MSoundList[i].SoundName = tempFileName;
                    // GetTimeStr is read before InitTimeStr resets the timer text, so the saved
                    // duration is the one just recorded.
                    MSoundList[i].SoundTime = ShowRecordTimeObj.GetComponent<ShowRecordTime>().GetTimeStr();
                    ShowRecordTimeObj.GetComponent<ShowRecordTime>().InitTimeStr();
                    MSoundList[i].SoundId = "record";
                    CreateFile(Application.persistentDataPath, tempFileName + ".txt", RecordData);
                }
            }
            MRecordListJson.SoundType = "录音";
            MRecordListJson.SoundList = MSoundList;
            String MDataStr = JsonUtility.ToJson(MRecordListJson);
            CreateFile(Application.persistentDataPath, "MyRecordList.txt", MDataStr);
            UpdateRecordList();
            SaveRecordMenu.SetActive(false);
            ChooseModuleType(CurrentModuleTypes);



            // The resize that ended the recording was deferred until the save finished; it is
            // applied here.
            if (CurrentRecordType == "increase")
            {
                GameObject.Find("Main Camera").GetComponent<HomeControl>().IncreaseCanvas();
            }
            else if (CurrentRecordType == "decrement")
            {
                GameObject.Find("Main Camera").GetComponent<HomeControl>().DecrementCanvas();
            }
            MGeneralPopUpWnd.SetActive(false);
            InputSaveFileName.text = "";
            SaveTips.GetComponent<AutoDispear>().BeginToDisapear();
        }

        // Raised by a rename whose target name is already taken; confirming just closes the popup
        // so the user can type another name.
        if (MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().GetCurrentType() == "ErrorRepeatNameType")
        {
            MGeneralPopUpWnd.SetActive(false);
        }
    }

    // 通用Canvas
    public void CancelGeneralPopUpWnd()
    {
        if (MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().GetCurrentType() == "EnsureDeleteRecord")
        {
            MGeneralPopUpWnd.SetActive(false);
        }
        if (MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().GetCurrentType() == "ErrorFileNameType")
        {
            MGeneralPopUpWnd.SetActive(false);
        }
        // Declining an overwrite throws the recording away: the save menu closes, nothing is
        // written, and any deferred resize is still applied.
        if (MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().GetCurrentType() == "RepeatFileNameType")
        {
            MGeneralPopUpWnd.SetActive(false);
            SaveRecordMenu.SetActive(false);
            ChooseModuleType(CurrentModuleTypes);
            if (CurrentRecordType == "increase")
            {
                GameObject.Find("Main Camera").GetComponent<HomeControl>().IncreaseCanvas();
            }
            else if (CurrentRecordType == "decrement")
            {
                GameObject.Find("Main Camera").GetComponent<HomeControl>().DecrementCanvas();
            }
            MGeneralPopUpWnd.SetActive(false);
            InputSaveFileName.text = "";
        }
        if (MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().GetCurrentType() == "ErrorRepeatNameType")
        {
            MGeneralPopUpWnd.SetActive(false);
        }
    }

    // 初始化键盘
    public void InitCanvas(bool IsDelaySoundShow)
    {
        if (IsDelaySoundShow)
        {
            DelaySoundBtn.image.sprite = DelaySoundImg[1];
        }
        else
        {
            DelaySoundBtn.image.sprite = DelaySoundImg[0];
        }
        ChooseModuleType(CurrentModuleTypes);
    }

    // 延时，等待结束播放
    public void DelaySoundClick()
    {
        if (GameObject.Find("Main Camera").GetComponent<HomeControl>().IsDelaySound)
        {
            GameObject.Find("Main Camera").GetComponent<HomeControl>().IsDelaySound = false;
            DelaySoundBtn.image.sprite = DelaySoundImg[0];
        }
        else
        {
            GameObject.Find("Main Camera").GetComponent<HomeControl>().IsDelaySound = true;
            DelaySoundBtn.image.sprite = DelaySoundImg[1];
        }
    }


    /// <summary>
    /// Ignored while the countdown overlay is up; when hiding the list during a recording, the
    /// record timer is shown again because opening the list hid it.
    /// </summary>
    public void ShowSoundList(bool show)
    {
        if (!CountDownObj.activeSelf)
        {
            if (show)
            {
                ListMenu.SetActive(true);
                ShowRecordTimeObj.SetActive(false);
            }
            else
            {
                ListMenu.SetActive(false);
                if (RecordFlag)
                {
                    ShowRecordTimeObj.SetActive(true);
                }
            }
        }

    }

    /// <summary>
    /// Started by name from PlayAutoPlayMusic so StopCoroutine("ReadData") can cancel an earlier
    /// download before a new one begins.
    /// </summary>
    IEnumerator ReadData(string url)
    {
        using UnityWebRequest www = UnityWebRequest.Get(url);
        // 异步读取网络Josn
        yield return www.SendWebRequest();
        string data = www.downloadHandler.text;  //在downloadHandler里，拿到下载的数据等
        // An empty body leaves MusicJson untouched and the loading indicator on.
        if (data.Length > 0)
        {
            MusicJson = JsonUtility.FromJson<MainJson>(data);
            GetJson();
            LoaddingObj.SetActive(false);
            // Each score step lasts 60 / BeatRate seconds; for example, a BeatRate of 120 gives a
            // step every 0.5 seconds, with the first step after one interval.
            InvokeRepeating("AutoPlayMusic", 60.0f / BeatRate, 60.0f / BeatRate);
        }
    }

    // type 取值 “练习和 经典”
    IEnumerator PostUrlJD(string url, string type)
    {
        WWWForm form = new WWWForm();
        using UnityWebRequest www = UnityWebRequest.Post(url, form);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {

            Debug.Log(www.error);
            LoaddingObj.SetActive(false);
        }
        else
        {
            if (www.responseCode == 200)
            {
                PostSoundListJson RecordJson = JsonUtility.FromJson<PostSoundListJson>(www.downloadHandler.text);
                if (RecordJson != null)
                {
                    if (RecordJson.code == 0)
                    {
                        for (int i = 0; i < RecordJson.data.Count; i++)
                        {
                            if (RecordJson.data[i].name == type)
                            {
                                for (int j = 0; j < RecordJson.data[i].list.Count; j++)
                                {
                                    // originObject is the template itself: its ListElement is
                                    // configured and then cloned, so each clone copies the values
                                    // set just before its Instantiate.
                                    GameObject item = originObject;
                                    item.GetComponent<ListElement>().ShowDetail(false);
                                    item.GetComponent<ListElement>().ObjName = RecordJson.data[i].list[j].name;
                                    item.GetComponent<ListElement>().ObjType = type;
                                    item.GetComponent<ListElement>().ObjUrl = RecordJson.data[i].list[j].url;
                                    // Items are numbered from 1 within the group, e.g. the third
                                    // entry named Waltz shows "3  Waltz".
                                    item.GetComponent<ListElement>().ChangeButtonText((j + 1).ToString() + "  " + RecordJson.data[i].list[j].name);
                                    item.GetComponent<ListElement>().ChangeTimeText(RecordJson.data[i].list[j].duration);
                                    Instantiate(item, ManageContent[0].transform);
                                }
                            }
                        }
                    }
                    StopCoroutine("PostUrlJD");
                }
            }
            else
            {
                LoaddingObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same flow as PostUrlJD, but it matches the practice category name and fills
    /// ManageContent[1].
    /// </summary>
    IEnumerator PostUrlLX(string url, string type)
    {
        WWWForm form = new WWWForm();
        using UnityWebRequest www = UnityWebRequest.Post(url, form);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            LoaddingObj.SetActive(false);
        }
        else
        {
            if (www.responseCode == 200)
            {
                PostSoundListJson RecordJson = JsonUtility.FromJson<PostSoundListJson>(www.downloadHandler.text);
                if (RecordJson != null)
                {
                    if (RecordJson.code == 0)
                    {
                        for (int i = 0; i < RecordJson.data.Count; i++)
                        {
                            if (RecordJson.data[i].name == type)
                            {
                                for (int j = 0; j < RecordJson.data[i].list.Count; j++)
                                {
                                    GameObject item = originObject;
                                    item.GetComponent<ListElement>().ShowDetail(false);
                                    item.GetComponent<ListElement>().ObjName = RecordJson.data[i].list[j].name;
                                    item.GetComponent<ListElement>().ObjType = type;
                                    item.GetComponent<ListElement>().ObjUrl = RecordJson.data[i].list[j].url;
                                    item.GetComponent<ListElement>().ChangeButtonText((j + 1).ToString() + "  " + RecordJson.data[i].list[j].name);
                                    item.GetComponent<ListElement>().ChangeTimeText(RecordJson.data[i].list[j].duration);
                                    Instantiate(item, ManageContent[1].transform);
                                }
                            }
                        }
                    }
                    StopCoroutine("PostUrlLX");
                }
            }
            else
            {
                LoaddingObj.SetActive(false);
            }
        }
    }

    //获取json数据
    public void GetJson()
    {
        //将加载的数据包装到类对象里
        SoundName = MusicJson.Name;
        BeatRate = MusicJson.BeatRate;
        MPlayList.Clear();
        MPlayList = new List<AllPlayListGroup>();
        for (int i = 0; i < MusicJson.AllPlayList.Count; i++)
        {
            MPlayList.Add(MusicJson.AllPlayList[i]);
        }
    }

    // 自动播放数据
    // AutoPlayMusic
    private void AutoPlayMusic()
    {
        // One call plays one step; the timer keeps calling until CurrentPlayNum passes the last
        // step, then the else branch stops it.
        if (CurrentPlayNum < MusicJson.AllPlayList.Count)
        {
            // Only steps of type 1 press keys; any other type just advances the counter, so it
            // acts as a silent step.
            if (MPlayList[CurrentPlayNum].CurrentType == 1)
            {
                for (int i = 0; i < MPlayList[CurrentPlayNum].CurrentPlayList.Count; i++)
                {
                    if (MPlayList[CurrentPlayNum].CurrentPlayList[i].HandType == "left")
                    {
                        // Key indexes above 51 take the black-key sprites and the rest the white
                        // ones; a HandType other than left or right presses nothing.
                        if (MPlayList[CurrentPlayNum].CurrentPlayList[i].PianoNum > 51)
                        {
                            mPianoButton[MPlayList[CurrentPlayNum].CurrentPlayList[i].PianoNum].GetComponent<PianoKeyScript>().VirturalClick("left", BlackClickLeft);
                        }
                        else
                        {
                            mPianoButton[MPlayList[CurrentPlayNum].CurrentPlayList[i].PianoNum].GetComponent<PianoKeyScript>().VirturalClick("left", WhiteClickLeft);
                        }
                    }
                    else if (MPlayList[CurrentPlayNum].CurrentPlayList[i].HandType == "right")
                    {
                        if (MPlayList[CurrentPlayNum].CurrentPlayList[i].PianoNum > 51)
                        {
                            mPianoButton[MPlayList[CurrentPlayNum].CurrentPlayList[i].PianoNum].GetComponent<PianoKeyScript>().VirturalClick("right", BlackClickRight);
                        }
                        else
                        {
                            mPianoButton[MPlayList[CurrentPlayNum].CurrentPlayList[i].PianoNum].GetComponent<PianoKeyScript>().VirturalClick("right", WhiteClickRight);
                        }
                    }
                }
            }
            CurrentPlayNum++;
        }

        else
        {
            CancelInvoke("AutoPlayMusic");
            CurrentPlayNum = 0;
            // Resets the items of whichever tab is currently shown, which may not be the tab the
            // score was started from.
            ManageContent[CurrentModuleTypes].GetComponent<ListFatherControl>().InitAllChildData();
        }
    }


    /// <summary>
    /// Resets the step counter as well as cancelling, so the next score starts from its first step.
    /// </summary>
    public void StopAutoPlayMusic()
    {
        CurrentPlayNum = 0;
        CancelInvoke("AutoPlayMusic");
    }

    /// <summary>
    /// Same as the hide branch of ShowSoundList, but without the countdown check.
    /// </summary>
    public void HideSoundList()
    {
        ListMenu.SetActive(false);
        if (RecordFlag)
        {
            ShowRecordTimeObj.SetActive(true);
        }
    }

    //点击播放音效
    public void PlayAutoPlayMusic(string url)
    {
        CancelInvoke("PlayRecordMusic");
        ManageContent[2].GetComponent<ListFatherControl>().InitAllChildData();
        LoaddingObj.SetActive(true);
        StopAutoPlayMusic();
        StopCoroutine("ReadData");
        StartCoroutine("ReadData", url);

    }

    //初始化所有状态
    public void InitAllList()
    {
        ManageContent[0].GetComponent<ListFatherControl>().InitAllChildData();
        ManageContent[1].GetComponent<ListFatherControl>().InitAllChildData();
        ManageContent[2].GetComponent<ListFatherControl>().InitAllChildData();
    }

    // 更新录音列表
    public void UpdateRecordList()
    {
        // Removes the old rows before rebuilding; Destroy takes effect at the end of the frame, so
        // childCount does not shrink during the loop.
        for (int i = 0; i < ManageContent[2].transform.childCount; i++)
        {
            Destroy(ManageContent[2].transform.GetChild(i).gameObject);
        }
        string json = LoadFile(Application.persistentDataPath, "MyRecordList.txt");
        if (json != null)
        {
            SoundListJson MSoundListJson = JsonUtility.FromJson<SoundListJson>(json);
            for (int i = 0; i < MSoundListJson.SoundList.Count; i++)
            {
                GameObject item = originObject;
                // Recording rows are built with ShowDetail(true), while server rows use false.
                item.GetComponent<ListElement>().ShowDetail(true);
                item.GetComponent<ListElement>().ObjName = MSoundListJson.SoundList[i].SoundName;
                item.GetComponent<ListElement>().ObjType = MSoundListJson.SoundType;
                item.GetComponent<ListElement>().ChangeButtonText((i + 1).ToString() + "  " + MSoundListJson.SoundList[i].SoundName);
                item.GetComponent<ListElement>().ChangeTimeText(MSoundListJson.SoundList[i].SoundTime);
                Instantiate(item, ManageContent[2].transform);
            }
        }
    }

    // 删除录制的文件
    public void DeleteRecordFileItem(string name)
    {
        MGeneralPopUpWnd.SetActive(true);
        MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().SetCurrentType("EnsureDeleteRecord");
        MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().SetHomeData("是否删除:" + name + "?");
        MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().mTempName = name;


    }

    // 修改录音文件名
    public void ChangeRecordFileName(string name)
    {
        CurrentRecordType = "change";
        WaitToChangeName = name;
        SaveRecordMenu.SetActive(true);
    }

    // 底部按钮的切换
    public void ChooseModuleType(int id)
    {
        // Content is switched on every pass of the loop, but only the highlight depends on i;
        // CurrentModuleTypes changes only when id is a valid index into ModuleSelect.
        for (int i = 0; i < ModuleSelect.Length; i++)
        {
            if (id == 0)
            {
                ContentFather[0].SetActive(true);
                ContentFather[1].SetActive(false);
                ContentFather[2].SetActive(false);
                NullRecordObj.SetActive(false);
            }
            else if (id == 1)
            {
                ContentFather[0].SetActive(false);
                ContentFather[1].SetActive(true);
                ContentFather[2].SetActive(false);
                NullRecordObj.SetActive(false);
            }
            else if (id == 2)
            {
                ContentFather[0].SetActive(false);
                ContentFather[1].SetActive(false);
                ContentFather[2].SetActive(true);

                // The empty-list placeholder depends on the index file, not on the rows currently
                // shown.
                string json = LoadFile(Application.persistentDataPath, "MyRecordList.txt");
                if (json != null)
                {
                    SoundListJson MSoundListJson = JsonUtility.FromJson<SoundListJson>(json);
                    if (MSoundListJson.SoundList.Count > 0)
                    {
                        NullRecordObj.SetActive(false);
                    }
                    else
                    {
                        NullRecordObj.SetActive(true);
                    }
                }
                else
                {
                    NullRecordObj.SetActive(true);
                }
            }
            if (id == i)
            {
                CurrentModuleTypes = id;
                ModuleSelect[i].SetActive(true);
            }
            else
            {
                ModuleSelect[i].SetActive(false);
            }
        }
    }

    // 增加钢琴键盘数
    public void IncreaseCanvas()
    {
        if (!CountDownObj.activeSelf)
        {
            if (RecordFlag)
            {
                CurrentRecordType = "increase";
                EndRecordUserKeyPiano();
            }
            else
            {
                GameObject.Find("Main Camera").GetComponent<HomeControl>().IncreaseCanvas();
            }

        }

    }

    // 减少钢琴键盘数
    public void DecrementCanvas()
    {
        if (!CountDownObj.activeSelf)
        {
            if (RecordFlag)
            {
                CurrentRecordType = "decrement";
                EndRecordUserKeyPiano();
            }
            else
            {
                GameObject.Find("Main Camera").GetComponent<HomeControl>().DecrementCanvas();
            }
        }
    }


    // 开始录制的时间控制
    private void RecordKeyCount()
    {
        RecordTimeNum++;
    }

    // 开始录制倒计时

    private void StartCountDownRecord()
    {
        // Called once a second: starting from 3 it shows 2, 1, 0, and on reaching 0 it starts
        // recording and resets the counter to 3 for the next time.
        if (CountDownRecord > 0)
        {
            CountDownRecord--;
            CountDownObjText.text = CountDownRecord.ToString();
            if (CountDownRecord == 0)
            {
                RecordFlag = true;
                CountDownRecord = 3;
                CountDownObjText.text = CountDownRecord.ToString();
                CountDownObj.SetActive(false);
                CancelInvoke("StartCountDownRecord");

                // A plain recording is saved with type "save"; IncreaseCanvas and DecrementCanvas
                // overwrite this so the save flow knows to resize afterwards.
                CurrentRecordType = "save";
                ShowRecordTimeObj.SetActive(true);
                // The record timer is capped at 300 seconds by ShowRecordTime.
                ShowRecordTimeObj.GetComponent<ShowRecordTime>().SetMaxSecondLimit(300);
                ShowRecordTimeObj.GetComponent<ShowRecordTime>().StartCountTime();
                RecordBtn[0].SetActive(false);
                RecordBtn[1].SetActive(true);
                StartRecordFlag = true;
                // The press list is created only here, when the countdown ends, and
                // KeyDownToRecord appends to it.
                MRecordPlayList = new List<AllKeyDownListGroup>();
                RecordTimeNum = 0;
                InvokeRepeating("RecordKeyCount", 0.02f, 0.02f);
            }
        }

    }

    // 开始录制琴键
    public void StartRecordUserKeyPiano()
    {
        CountDownObj.SetActive(true);
        CountDownRecord = 3;
        InvokeRepeating("StartCountDownRecord", 1.0F, 1.0F);
    }

    // 播放录制的音乐
    private void PlayRecordMusic()
    {

        if (PlayRecordElementNum < MRecordToPlay.AllPlayList.Count)
        {
            for (int i = 0; i < MRecordToPlay.AllPlayList.Count; i++)
            {
                // The whole list is scanned on every tick, so entries need not be in order and
                // several at one tick play together.
                if (MRecordToPlay.AllPlayList[i].CurrentSecond == PlayRecordNum)
                {
                    if (MRecordToPlay.AllPlayList[i].PianoNum > 51)
                    {
                        mPianoButton[MRecordToPlay.AllPlayList[i].PianoNum].GetComponent<PianoKeyScript>().VirturalClick("normal", BlackClickNomal);
                    }
                    else
                    {
                        mPianoButton[MRecordToPlay.AllPlayList[i].PianoNum].GetComponent<PianoKeyScript>().VirturalClick("normal", WhiteClickNomal);
                    }
                    PlayRecordElementNum++;
                }
            }
            PlayRecordNum++;
        }
        else
        {
            CancelInvoke("PlayRecordMusic");
            PlayRecordNum = 0;
            PlayRecordElementNum = 0;
            ManageContent[CurrentModuleTypes].GetComponent<ListFatherControl>().InitAllChildData();

        }
    }

    // 保存录音的文件
    public void SaveRecordFile()
    {
        string inputname = InputSaveFileName.text;
        // The pattern allows one or more characters from the CJK ideograph range, ASCII letters
        // and digits only, so an empty name, "my song" (space) or "a_b" fails, while "song1"
        // passes.
        if (!new Regex(NormalData).IsMatch(inputname))
        {
            MGeneralPopUpWnd.SetActive(true);
            MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().SetCurrentType("ErrorFileNameType");
            MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().SetHomeData("文件名仅支持中文、英文、数字");
            MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().mTempName = "";
        }
        else
        {
            if (CurrentRecordType == "save" || CurrentRecordType == "increase" || CurrentRecordType == "decrement")
            {
                string RecordName = InputSaveFileName.text;
                string json = LoadFile(Application.persistentDataPath, "MyRecordList.txt");
                List<AllSoundListGroup> MSoundList = new List<AllSoundListGroup>();
                SoundListJson MRecordListJson = new SoundListJson();
                // No index file yet, so this first recording can never clash and is written
                // straight away together with a new index.
                if (json == null)
                {
                    AllSoundListGroup MRecordList = new AllSoundListGroup();
                    MRecordList.SoundName = RecordName;
                    MRecordList.SoundTime = ShowRecordTimeObj.GetComponent<ShowRecordTime>().GetTimeStr();
                    ShowRecordTimeObj.GetComponent<ShowRecordTime>().InitTimeStr();
                    MRecordList.SoundId = "record";
                    MSoundList.Add(MRecordList);
                    MRecordListJson.SoundType = "录音";
                    MRecordListJson.SoundList = MSoundList;
                    // 存储record文件
                    CreateFile(Application.persistentDataPath, RecordName + ".txt", RecordData);
                    // 存储json文件
                    String MDataStr = JsonUtility.ToJson(MRecordListJson);
                    CreateFile(Application.persistentDataPath, "MyRecordList.txt", MDataStr);
                    SaveRecordMenu.SetActive(false);
                    ChooseModuleType(CurrentModuleTypes);
                    // 第一个录音保存后也要切换键盘
                    if (CurrentRecordType == "increase")
                    {
                        GameObject.Find("Main Camera").GetComponent<HomeControl>().IncreaseCanvas();
                    }
                    else if (CurrentRecordType == "decrement")
                    {
                        GameObject.Find("Main Camera").GetComponent<HomeControl>().DecrementCanvas();
                    }
                    SaveTips.GetComponent<AutoDispear>().BeginToDisapear();
                }
                else
                {
                    MRecordListJson = JsonUtility.FromJson<SoundListJson>(json);
                    for (int i = 0; i < MRecordListJson.SoundList.Count; i++)
                    {
                        AllSoundListGroup MRecordList = new AllSoundListGroup();
                        MRecordList.SoundId = MRecordListJson.SoundList[i].SoundId;
                        MRecordList.SoundName = MRecordListJson.SoundList[i].SoundName;
                        MRecordList.SoundTime = MRecordListJson.SoundList[i].SoundTime;
                        MSoundList.Add(MRecordList);
                    }
                    bool flag = false;
                    for (int i = 0; i < MSoundList.Count; i++)
                    {
                        // A clash does not save anything; it opens the overwrite popup with the
                        // name, and ClickGeneralPopUpWnd writes the file if the user confirms.
                        if (MSoundList[i].SoundName == RecordName)
                        {
                            MGeneralPopUpWnd.SetActive(true);
                            MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().SetCurrentType("RepeatFileNameType");
                            MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().SetHomeData("已存在文件名，是否覆盖？");
                            MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().mTempName = RecordName;
                            flag = true;
                        }
                    }
                    if (!flag)
                    {

                        AllSoundListGroup MNewRecordName = new AllSoundListGroup();
                        MNewRecordName.SoundName = RecordName;
                        MNewRecordName.SoundTime = ShowRecordTimeObj.GetComponent<ShowRecordTime>().GetTimeStr();
                        ShowRecordTimeObj.GetComponent<ShowRecordTime>().InitTimeStr();
                        MNewRecordName.SoundId = "record";
                        MSoundList.Add(MNewRecordName);
                        CreateFile(Application.persistentDataPath, RecordName + ".txt", RecordData);
                        MRecordListJson.SoundType = "录音";
                        MRecordListJson.SoundList = MSoundList;
                        String MDataStr = JsonUtility.ToJson(MRecordListJson);
                        CreateFile(Application.persistentDataPath, "MyRecordList.txt", MDataStr);
                        SaveRecordMenu.SetActive(false);
                        ChooseModuleType(CurrentModuleTypes);
                        if (CurrentRecordType == "increase")
                        {
                            GameObject.Find("Main Camera").GetComponent<HomeControl>().IncreaseCanvas();
                        }
                        else if (CurrentRecordType == "decrement")
                        {
                            GameObject.Find("Main Camera").GetComponent<HomeControl>().DecrementCanvas();
                        }


                        SaveTips.GetComponent<AutoDispear>().BeginToDisapear();

                    }
                }
                // Runs even when the overwrite popup was opened, leaving the list unchanged until
                // the user answers.
                UpdateRecordList();
            }
            else if (CurrentRecordType == "change")
            {
                // 读取json文件中现有数据
                string json = LoadFile(Application.persistentDataPath, "MyRecordList.txt");
                List<AllSoundListGroup> MSoundList = new List<AllSoundListGroup>();
                SoundListJson MRecordListJson = JsonUtility.FromJson<SoundListJson>(json);
                for (int i = 0; i < MRecordListJson.SoundList.Count; i++)
                {
                    AllSoundListGroup MRecordList = new AllSoundListGroup();
                    MRecordList.SoundId = MRecordListJson.SoundList[i].SoundId;
                    MRecordList.SoundName = MRecordListJson.SoundList[i].SoundName;
                    MRecordList.SoundTime = MRecordListJson.SoundList[i].SoundTime;
                    MSoundList.Add(MRecordList);
                }
                bool flag = false;
                for (int i = 0; i < MSoundList.Count; i++)
                {
                    // Any existing name blocks the rename, including the entry's own current name,
                    // so renaming to the same name shows the error.
                    if (MSoundList[i].SoundName == inputname)
                    {
                        MGeneralPopUpWnd.SetActive(true);
                        MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().SetCurrentType("ErrorRepeatNameType");
                        MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().SetHomeData("已存在相同文件名，请重新修改！");
                        MGeneralPopUpWnd.GetComponent<GeneralPopUpWnd>().mTempName = "";
                        flag = true;
                    }
                }

                if (!flag)
                {
                    for (int i = 0; i < MSoundList.Count; i++)
                    {
                        if (MSoundList[i].SoundName == WaitToChangeName)
                        {
                            MSoundList[i].SoundName = inputname;
                        }
                    }
                    MRecordListJson.SoundType = "录音";
                    MRecordListJson.SoundList = MSoundList;
                    String MDataStr = JsonUtility.ToJson(MRecordListJson);
                    CreateFile(Application.persistentDataPath, "MyRecordList.txt", MDataStr);
                    string oldpath = Application.persistentDataPath + "/" + WaitToChangeName + ".txt";
                    string newpath = Application.persistentDataPath + "/" + inputname + ".txt";
                    if (File.Exists(oldpath))
                    {
                        // The old file is copied to the new name and then deleted, which moves the
                        // recording's data to match the renamed index entry.
                        File.Copy(oldpath, newpath);
                        File.Delete(oldpath);
                    }
                    SaveRecordMenu.SetActive(false);
                    ChooseModuleType(CurrentModuleTypes);
                    UpdateRecordList();
                }
            }
            // The input is cleared after a valid name is processed, even when a popup is now
            // waiting for an answer.
            InputSaveFileName.text = "";
        }
    }
    /// <summary>
    /// Cancelling a new recording discards RecordData without writing it, resets the timer text and
    /// still applies any deferred keyboard resize.
    /// </summary>
    public void CancelSaveRecordFile()
    {
        if (CurrentRecordType == "save" || CurrentRecordType == "increase" || CurrentRecordType == "decrement")
        {
            SaveRecordMenu.SetActive(false);
            ShowRecordTimeObj.GetComponent<ShowRecordTime>().InitTimeStr();
            if (CurrentRecordType == "increase")
            {
                GameObject.Find("Main Camera").GetComponent<HomeControl>().IncreaseCanvas();
            }
            else if (CurrentRecordType == "decrement")
            {
                GameObject.Find("Main Camera").GetComponent<HomeControl>().DecrementCanvas();
            }
        }
        else if (CurrentRecordType == "change")
        {
            SaveRecordMenu.SetActive(false);
        }
        InputSaveFileName.text = "";
    }
    /// <summary>
    /// With isDepend false (the default), an existing file is overwritten; true appends instead.
    /// WriteLine adds a trailing line break that LoadFile later drops.
    /// </summary>
    private void CreateFile(string path, string name, string info, bool isDepend = false)
    {
        StreamWriter sw;
        FileInfo fileInfo = new FileInfo(path + "//" + name);
        if (!fileInfo.Exists)
        {
            //如果此文件不存在则创建
            sw = fileInfo.CreateText();
        }
        else
        {
            //如果此文件存在则打开
            if (isDepend)
            {
                sw = fileInfo.AppendText();//true代表在文件末尾追加
            }
            else
            {
                sw = fileInfo.CreateText();//false代表覆盖写入
            }
        }

        sw.WriteLine(info);//写入文件
        sw.Close();
        sw.Dispose();
    }

    //加载
    private string LoadFile(string path, string name)
    {
        StreamReader sr = null;
        try
        {
            sr = File.OpenText(path + "//" + name);
        }
        catch (Exception e)
        {
            Debug.Log(e.Data);
            return null;
        }
        string line;
        string responce = "";
        while ((line = sr.ReadLine()) != null)
        {
            responce += line;
        }
        sr.Close();
        sr.Dispose();
        return responce;
    }

    // 点击Item播放音乐
    public void ClickItemToPlayRecord(string name)
    {
        ManageContent[0].GetComponent<ListFatherControl>().InitAllChildData();
        ManageContent[1].GetComponent<ListFatherControl>().InitAllChildData();
        StopAutoPlayMusic();
        string json = LoadFile(Application.persistentDataPath, name);
        if (json != null)
        {
            PlayRecordNum = 0;
            PlayRecordElementNum = 0;
            CancelInvoke("PlayRecordMusic");
            MRecordToPlay = JsonUtility.FromJson<UserKeyRecord>(json);
            Debug.Log(float.Parse(MRecordToPlay.SecondPercent, CultureInfo.InvariantCulture));
            // SecondPercent is parsed with the invariant culture so "0.02" reads the same under
            // any locale; it is both the first delay and the repeat interval, one recorded tick
            // per call.
            InvokeRepeating("PlayRecordMusic", float.Parse(MRecordToPlay.SecondPercent, CultureInfo.InvariantCulture), float.Parse(MRecordToPlay.SecondPercent, CultureInfo.InvariantCulture));
        }
    }

    // 结束录制琴键录制
    public void EndRecordUserKeyPiano()
    {
        CancelInvoke("StartCountDownRecord");
        ShowRecordTimeObj.SetActive(false);
        ShowRecordTimeObj.GetComponent<ShowRecordTime>().EndCountTime();
        RecordBtn[0].SetActive(true);
        RecordBtn[1].SetActive(false);
        StartRecordFlag = false;
        MRecordToSave = new UserKeyRecord();
        MRecordToSave.AllPlayList = MRecordPlayList;
        MRecordToSave.SoundName = "test";
        // Must match the 0.02-second RecordKeyCount interval so playback runs at the recorded
        // speed.
        MRecordToSave.SecondPercent = "0.02";
        RecordData = JsonUtility.ToJson(MRecordToSave);
        RecordTimeNum = 0;
        CancelInvoke("RecordKeyCount");
        SaveRecordMenu.SetActive(true);
        RecordFlag = false;
    }

    /// <summary>
    /// Stamps the press with the current tick count, e.g. a key pressed about one second after
    /// recording starts gets a CurrentSecond near 50.
    /// </summary>
    public void KeyDownToRecord(int keyNum)
    {
        AllKeyDownListGroup MKeyDownList = new AllKeyDownListGroup();
        MKeyDownList.PianoNum = keyNum;
        MKeyDownList.CurrentSecond = RecordTimeNum;
        MRecordPlayList.Add(MKeyDownList);
    }



    // Update is called once per frame
    void Update()
    {


    }
}
