/**
说明：主界面
 * 1.选择放哪个Canvas
*/
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class HomeControl : MonoBehaviour {
	/// <summary>
	/// Index into Canvas. It starts at 2, and DecrementCanvas and IncreaseCanvas keep it between 0
	/// and Canvas.Length-1.
	/// </summary>
	private int CurrentType;//当前的类型，0的练习界面，1为录音界面，2为主页面
	public GameObject[] Canvas;//容器
	/// <summary>
	/// Passed to InitCanvas of whichever canvas ShowCanvas activates.
	/// </summary>
	public bool IsDelaySound;//是否是开场动画播放完成后再播放
	// Use this for initialization
	void Start () {
		IsDelaySound = true;
		CurrentType = 2;
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}

	//创建文件
	private void CreateFile(string path,string name,string info){
		StreamWriter sw;
		// The path and name are joined with "//", and CreateText replaces any existing file of
		// that name.
		FileInfo fline = new FileInfo(path+"//"+name);
		sw = fline.CreateText(); 
		sw.WriteLine(info);
		sw.Close(); 
		sw.Dispose();
	}
		 
	/// <summary>
	/// Returns one ArrayList element per line of the file, or null if the file cannot be opened.
	/// </summary>
	private ArrayList LoadFile(string path,string name){
		StreamReader sr = null;
		try{
			sr = File.OpenText(path+"//"+name);
		}catch(System.Exception e){
			Debug.Log(e.Data);
			return null;
		}
		string line;
		ArrayList getArr = new ArrayList();
		while((line = sr.ReadLine())!=null){
			getArr.Add(line);
		}
		sr.Close();
		sr.Dispose();
		return getArr;
	}

	//设置容器类型
	public void SetCurrentType(int type){
		CurrentType = type;
	}

	//得到当前容器类型
	public int GetCurrentType(){
		return CurrentType;
	}

	public void DecrementCanvas(){
		if(CurrentType >0)
		{
			CurrentType -- ;
			ShowCanvas (CurrentType);
		}
	}

	public void IncreaseCanvas(){
		if(CurrentType < Canvas.Length -1)
		{
			CurrentType ++;
			ShowCanvas (CurrentType);
		}
	}

	/// <summary>
	/// Only the canvas at id is activated and given InitCanvas. After that, every canvas, including
	/// the shown one, has its music stopped and its lists reset.
	/// </summary>
	public void ShowCanvas(int id){
		for(int i =0;i<Canvas.Length;i++){
			if(id ==i){
				Canvas [i].SetActive(true);
				Canvas [i].GetComponent<ManageHome> ().InitCanvas(IsDelaySound);
			}else{
				Canvas [i].SetActive(false);
			}
			Canvas [i].GetComponent<ManageHome> ().StopAutoPlayMusic ();//停止播放音乐
			Canvas [i].GetComponent<ManageHome> ().InitAllList();
		}
	}

}
