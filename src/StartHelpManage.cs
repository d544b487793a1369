/*
 * Runs the start screen: it plays the intro animation and decides whether to show a two-page help.
 * It compares Application.version with the text stored in version.cn under persistentDataPath. A
 * missing file or a different stored version rewrites the file and turns help on, so help appears
 * once per installed version. HideEffect then either opens the first help page or goes straight to
 * HomeCanvas; NextHelp and EndHelp step through the pages.
 */
using System.IO;
using UnityEngine;

public class StartHelpManage : MonoBehaviour
{
    public GameObject StartMovie;
    public GameObject StartMovieElement;
    public GameObject HomeCanvas;
    /// <summary>
    /// Index 0 is the first help page and index 1 the second, so at least two entries are needed.
    /// </summary>
    public GameObject[] HelpMenu; 
    private bool IsShowHelp = false;
    // Start is called before the first frame update
    void Start()
    {
        StartMovieElement.GetComponent<Animator>().SetBool("isPlay", true);
        // LoadFilenew returns null when the file cannot be opened, and that null is treated as a
        // first run.
        string LoadVersionStr= LoadFilenew(Application.persistentDataPath, "version.cn");
        string VersionStr = Application.version;
        if (LoadVersionStr==null)
        {
            CreateFilenew(Application.persistentDataPath, "version.cn", VersionStr, false);
            IsShowHelp = true;
        }
        else
        {
            if (LoadVersionStr!= VersionStr)
            {
                CreateFilenew(Application.persistentDataPath, "version.cn", VersionStr, false);
                IsShowHelp = true;
            }
            else
            {
                IsShowHelp = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // 路径 文件带拓展名
    void CreateFilenew(string path, string name, string info, bool isDepend = false)
    {
        StreamWriter writer;
        // With isDepend false an existing file is overwritten through CreateText; only isDepend
        // true appends to it.
        FileInfo file = new FileInfo(path + "//" + name);
        if (!file.Exists)
        {
            writer = file.CreateText();
        }
        else if (isDepend)
        {
            writer = file.AppendText();
        }
        else
        {
            writer = file.CreateText();
        }
        writer.WriteLine(info);
        writer.Close();
        writer.Dispose();
    }
    /// <summary>
    /// 读取数据
    /// </summary>
    string LoadFilenew(string path, string name)
    {
        StreamReader sr = null;
        try
        {
            sr = File.OpenText(path + "//" + name);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Data);
            return null;
        }
        string line;
        string fileString = "";
        // Lines are joined with no separator, so the single line written by WriteLine reads back
        // without its line break and compares directly with Application.version.
        while ((line = sr.ReadLine()) != null)
        {
            fileString += line;
        }
        sr.Close();
        sr.Dispose();
        return fileString;
    }
    public void HideEffect()
    {
        if (IsShowHelp)
        {
            HelpMenu[0].SetActive(true);
            HelpMenu[1].SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(false);
            HomeCanvas.SetActive(true);
        }

    }
    public void NextHelp()
    {
        HelpMenu[0].SetActive(false);
        HelpMenu[1].SetActive(true);
    }
    public void EndHelp()
    {
        HelpMenu[0].SetActive(false);
        HelpMenu[1].SetActive(false);
        this.gameObject.SetActive(false);
        HomeCanvas.SetActive(true);
    }

}
