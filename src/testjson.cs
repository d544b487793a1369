/*
 * Exercises JsonUtility with the song data classes. Start first logs hand-built objects serialized
 * to JSON, then loads littlestar.json from StreamingAssets and logs parts of it. ReadData fetches
 * the file with UnityWebRequest inside a coroutine and parses the text only when it is non-empty.
 * GetJson copies the parsed groups into MPlayList and logs the name, beat rate, group count and
 * the key numbers of the first group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;



public class testjson : MonoBehaviour
{
    private List<AllPlayListGroup> MPlayList = new List<AllPlayListGroup>();
    MainJson MusicJson;
    string JsonData;
    // Start is called before the first frame update
    void Start()
    {
        GeneralJson();
        StartCoroutine(ReadData("littlestar.json"));
    }
    void Update()
    {
        
    }
    IEnumerator ReadData(string fileName)
    {
        
        string readSoundDataPath = Application.streamingAssetsPath + "/" + fileName;

        using UnityWebRequest www = UnityWebRequest.Get(readSoundDataPath);

        // Yielding the send suspends the coroutine until the request completes; after that, only
        // the length of the returned text decides whether parsing happens.
        yield return www.SendWebRequest();
        string LocalData = www.downloadHandler.text;

        if (LocalData.Length > 0)
        {
            MusicJson = JsonUtility.FromJson<MainJson>(LocalData);

            GetJson();

        }



    }

    public void GetJson()
    {

        string name = MusicJson.Name;
        int beatrate = MusicJson.BeatRate;
        Debug.Log("name= " + name);
        Debug.Log("beatrate= " + beatrate.ToString());

        
        for (int i=0;i<MusicJson.AllPlayList.Count;i++)
        {
            MPlayList.Add(MusicJson.AllPlayList[i]);
        }
        Debug.Log("size= " + MPlayList.Count.ToString());

        // Only group 0 is listed, so the loaded file needs at least one group for this line to
        // run.
        for (int i = 0; i < MPlayList[0].CurrentPlayList.Count; i++)
        {
            Debug.Log("pianokey= " + MPlayList[0].CurrentPlayList[i].PianoNum.ToString());
        }

    }


    public void GeneralJson()
    {
        CurrentPlayListGroup tmpCLP1 = new CurrentPlayListGroup();
        tmpCLP1.DelaySound = 10;
        tmpCLP1.HandType = "left";
        tmpCLP1.PianoNum = 23;
        tmpCLP1.Volume = 10;
        Debug.Log(JsonUtility.ToJson(tmpCLP1));
        CurrentPlayListGroup tmpCLP2 = new CurrentPlayListGroup();
        tmpCLP2.DelaySound = 10;
        tmpCLP2.HandType = "right";
        tmpCLP2.PianoNum = 30;
        tmpCLP2.Volume = 10;
        Debug.Log(JsonUtility.ToJson(tmpCLP2));

        List<CurrentPlayListGroup> mPlayList = new List<CurrentPlayListGroup>();
        mPlayList.Add(tmpCLP1);
        mPlayList.Add(tmpCLP2);


        AllPlayListGroup tmpP1 = new AllPlayListGroup();
        tmpP1.CurrentType = 1;
        tmpP1.CurrentPlayList = mPlayList;
        Debug.Log(JsonUtility.ToJson(tmpP1));

        AllPlayListGroup tmpP2 = new AllPlayListGroup();
        tmpP2.CurrentType = 1;
        // tmpP2 reuses the same mPlayList instance as tmpP1, so both groups serialize to identical
        // key lists.
        tmpP2.CurrentPlayList = mPlayList;
        List<AllPlayListGroup> tmpall = new List<AllPlayListGroup>();
        tmpall.Add(tmpP1);
        tmpall.Add(tmpP2);

        // The logged JSON nests an AllPlayList array of two groups, each holding the left-hand key
        // 23 and right-hand key 30 entries with delay 10 and volume 10.
        MainJson maintest = new MainJson() { SoundId = "00001", Name = "中文", BeatRate = 120, AllPlayList = tmpall };
        Debug.Log(JsonUtility.ToJson(maintest));



    }
}
