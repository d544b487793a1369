/*
 * Drives an mm:ss clock on the attached Text, counting up once per second until the limit set by
 * SetMaxSecondLimit, then resets and calls ManageHome.EndRecordUserKeyPiano on FatherControl.
 * StartCountTime only raises a flag; the next Update starts the repeating timer and clears the
 * flag. InitData cancels the timer and zeroes the counters, so stopping leaves the shown text in
 * place until InitTimeStr resets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowRecordTime : MonoBehaviour
{
    private int SecondCount=0;
    public bool StartFlag= false;
    private int MinuteNum=0;
    private int SecondNum=0;
    private int MaxSecondLimit = 0;
    private string ShowTimeStr;
    
    public GameObject FatherControl = null;
    // Start is called before the first frame update
    void Start()
    {
        InitData();
       
    }

    // Update is called once per frame
    void Update()
    {
        
        if (StartFlag== true)
        {
            // Clearing the flag right after scheduling keeps Update from stacking a second
            // repeating timer on the next frame.
            InvokeRepeating("CountTimePerSecond", 1f, 1f);
            StartFlag = false;
        }


    }
    public void SetMaxSecondLimit(int limitNum)
    {
        MaxSecondLimit = limitNum;

    }

    void CountTimePerSecond()
    {
        
        // With the default limit of 0 the first tick goes straight to the else branch, so the
        // limit must be set before counting starts.
        if (SecondCount < MaxSecondLimit)
        {
            SecondCount++;
            // Example: SecondCount 75 gives MinuteNum 1 and SecondNum 15, shown as 01:15.
            MinuteNum = SecondCount / 60;
            SecondNum = SecondCount % 60;
            ShowTimeStr = string.Format("{0:D2}:{1:D2}", MinuteNum, SecondNum);
            GetComponent<Text>().text = ShowTimeStr;
        }
        else
        {
            InitData();
            FatherControl.GetComponent<ManageHome>().EndRecordUserKeyPiano();
        }
    }

    public string GetTimeStr()
    {
        return ShowTimeStr;
    }

    public void InitTimeStr()
    {
        ShowTimeStr = "00:00";
        GetComponent<Text>().text = ShowTimeStr;
    }

    public void EndCountTime()
    {
        InitData();
    }
    public void StartCountTime()
    {
        StartFlag = true;
    }
    public void InitData()
    {
        CancelInvoke("CountTimePerSecond");
        SecondCount = 0;
        SecondNum = 0;
        MinuteNum = 0;
    }
}
