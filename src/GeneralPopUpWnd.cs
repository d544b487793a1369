using UnityEngine;
using UnityEngine.UI;

public class GeneralPopUpWnd : MonoBehaviour {
	public Text mHomeTitle;
	public Text mData;

	/// <summary>
	/// Holds the current popup type string, read back by callers to decide what to do next.
	/// </summary>
	private string mCurrentTypeStr;//当前的类型是安装

	/// <summary>
	/// Holds a value between popup steps; nothing in this class sets or clears it.
	/// </summary>
	public string mTempName;//临时存储属性
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCurrentType(string data){
		mCurrentTypeStr = data;
	}

	public string GetCurrentType(){
		return mCurrentTypeStr;
	}

	public void SetHomeTitle(string data){
		mHomeTitle.text = data;
	}
	public void SetHomeData(string data){
		mData.text = data;
	}
}
