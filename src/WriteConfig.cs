/*
 * Builds a song config from form input and writes it out as a JSON file. AddKey parses the delay,
 * volume and key fields into a CurrentPlayListGroup and appends it to the group being edited;
 * DeleteKey drops the last one. EndAddKey wraps that group with the Keytype number into an
 * AllPlayListGroup, adds it to the song list and starts a fresh group. GenerateConfig serializes
 * everything as MainJson, saves it under the typed file name and loads the SoundsConfig scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;
using UnityEngine.SceneManagement;

public class WriteConfig : MonoBehaviour
{
    public InputField SoundId;
    public InputField Beats;
    public InputField SoundName;
    public InputField Keytype;
    public Text HandsType;
    public InputField DelaySound;
    public InputField Volume;
    public InputField KeyNumber;
    public InputField SaveFileName;
    public GameObject ThreeObj;
    public Text ShowTxt1;
    public Text ShowTxt2;
    private string ShowTxtStr1="", ShowTxtStr2 = "";
    public GameObject ShowMsg;
    public Text MsgData;

    /// <summary>
    /// Finished groups; each one keeps the CurrentPlayList list instance that EndAddKey handed
    /// over.
    /// </summary>
    private List<AllPlayListGroup> mAllPlayList = new List<AllPlayListGroup>();
    /// <summary>
    /// Key events of the group currently being edited; after each EndAddKey this list is replaced
    /// with a new one, not cleared.
    /// </summary>
    private List<CurrentPlayListGroup> mCurrentPlayList = new List<CurrentPlayListGroup>();
    // Start is called before the first frame update
    void Start()
    {
        Keytype.text = "1";
        Beats.text = "120";
        Volume.text = "10";
        DelaySound.text = "10";
    }

    public void CloseMsg()
    {
        ShowMsg.SetActive(false);
    }
    void SetMsg(string data)
    {
        ShowMsg.SetActive(true);
        MsgData.text = data;
    }
    public void exitMe()
    {
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only the key type is required before the key-entry panel (ThreeObj) opens with an empty
    /// preview.
    /// </summary>
    public void AddKeyList()
    {
        Debug.Log("添加列表");

        if (Keytype.text == "")
        {
            SetMsg("请填写完整再试！");
        }
        else
        {
            
            ShowTxt2.text = "";
            ThreeObj.SetActive(true);
        }
    }

    public void AddKey()
    {
        if (DelaySound.text == "" || Volume.text == "" || KeyNumber.text == "")
        {
            SetMsg("请填写完整再试！");
        }
        else
        {
            CurrentPlayListGroup tmpCPL = new CurrentPlayListGroup();
            tmpCPL.HandType = HandsType.text;
            tmpCPL.DelaySound = int.Parse(DelaySound.text);
            tmpCPL.Volume = int.Parse(Volume.text);
            tmpCPL.PianoNum = int.Parse(KeyNumber.text);
            mCurrentPlayList.Add(tmpCPL);
            ShowTextMsg(0);
        }
       
    }

    /// <summary>
    /// An id of 0 redraws the current group into ShowTxt2, and an id of 1 redraws all finished
    /// groups into ShowTxt1, one JSON object per line; any other id changes nothing.
    /// </summary>
    public void ShowTextMsg(int id)
    {
        if (id == 0)
        {
            ShowTxtStr2 = "";
            for (int i = 0; i < mCurrentPlayList.Count; i++)
            {

                ShowTxtStr2 = ShowTxtStr2 + JsonUtility.ToJson(mCurrentPlayList[i]) + "\n";


            }
            ShowTxt2.text = ShowTxtStr2;
        }
        else if (id == 1)
        {
            ShowTxtStr1 = "";
            for (int i = 0; i < mAllPlayList.Count; i++)
            {

                ShowTxtStr1 = ShowTxtStr1 + JsonUtility.ToJson(mAllPlayList[i]) + "\n";


            }
            ShowTxt1.text = ShowTxtStr1;
        }

    }
    public void DeleteKey()
    {
        Debug.Log("删除");
        // 删除当前列表的最后一个按键
        if (mCurrentPlayList.Count > 0)
        {
            mCurrentPlayList.RemoveAt(mCurrentPlayList.Count - 1);
            ShowTextMsg(0);
        }
    }
    public void EndAddKey()
    {

        
            Debug.Log("结束添加");
            ThreeObj.SetActive(false);
            AllPlayListGroup tmpALP = new AllPlayListGroup();
            tmpALP.CurrentType = int.Parse(Keytype.text);
            // The list object itself is stored, so mCurrentPlayList must get a new list afterwards
            // instead of being cleared, or the stored group would be emptied too.
            tmpALP.CurrentPlayList = mCurrentPlayList;
            mAllPlayList.Add(tmpALP);
            ShowTextMsg(1);
            mCurrentPlayList = new List<CurrentPlayListGroup>();
        
    }
    public void Save(string path, string data)
    {
        // FileMode.Create truncates an existing file; the path is used exactly as typed, so a bare
        // name resolves against the process working directory.
        FileStream fileStream = new FileStream(path, FileMode.Create);
        byte[] data_byte = new UTF8Encoding().GetBytes(data);
        fileStream.Write(data_byte, 0, data_byte.Length);
        fileStream.Close();
    }
    public void GenerateConfig()
    {
        Debug.Log("生成配置");
        if (SoundId.text == "" || SoundName.text == "" || Beats.text == "" || SaveFileName.text == "")
        {
            SetMsg("请填写完整再试！");
        }
        else
        {
            // Only groups already closed with EndAddKey are in mAllPlayList; keys still sitting in
            // mCurrentPlayList are not written.
            string JsonSave = JsonUtility.ToJson(new MainJson() { SoundId = SoundId.text, BeatRate = int.Parse(Beats.text), Name = SoundName.text, AllPlayList = mAllPlayList});

            Save(SaveFileName.text, JsonSave);

            SceneManager.LoadScene("SoundsConfig");
        }
         
    }
}
