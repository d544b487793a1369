/*
 * Drives one row of a sound list. Start looks up the screen type on the Main Camera's HomeControl
 * and caches the matching canvas, whose ManageHome receives play, stop, delete and rename
 * requests. ClickMe toggles the row: the first click highlights it and starts playback, and a
 * second click stops playback and resets through InitMe. MModule[0] and MModule[1] swap between
 * the normal view and the detail view. ChangeButtonText and SetTextWithEllipsis both fit a name
 * into ButtonText and Module2Btn.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ListElement : MonoBehaviour {
	public Text ButtonText;
	public Text SoundTimeText;
	/// <summary>
	/// Set in Start to transparent white, and restored by InitMe and PointUp.
	/// </summary>
	private Color BkColor;//背景颜色
	/// <summary>
	/// Set in Start to grey, and applied to both texts when idle.
	/// </summary>
	private Color TxColor;//文本颜色
	public string ObjType;
	public string ObjName;
	public string ObjUrl;

	public GameObject[] MModule;
	public Text Module2Btn;
	public GameObject DetailBtn;

	public GameObject[] PlayStateImg;//播放的状态，0为可播放状态，1为播放中的状态
	/// <summary>
	/// True from PointDown until InitMe, and ClickMe uses it to choose between playing and
	/// stopping.
	/// </summary>
	private bool IsPlaying;//是否播放音乐
	/// <summary>
	/// Mapped from the screen type: 0 to Canvas2, 1 to Canvas1, 2 to Canvas. For any other value it
	/// stays null.
	/// </summary>
	private GameObject m_Canvas;
	// Use this for initialization
	void Start () {
		// No canvas is set until the screen type below picks one.
		m_Canvas = null;
		GameObject obj = GameObject.Find("Main Camera");
		if(obj.GetComponent<HomeControl>().GetCurrentType() == 0){
			m_Canvas = GameObject.Find ("Canvas2");
		}else if(obj.GetComponent<HomeControl>().GetCurrentType() == 1){
			m_Canvas = GameObject.Find ("Canvas1");
		}else if(obj.GetComponent<HomeControl>().GetCurrentType()== 2){
			m_Canvas = GameObject.Find ("Canvas");
		}



		BkColor = new Color (1.0f,1.0f,1.0f,0.0f);
		TxColor = new Color (0.6f,0.6f,0.6f,1.0f);
		InitMe ();
	}

	/// <summary>
	/// Returns the row to idle with the normal view, the play icon, a transparent background and
	/// grey text.
	/// </summary>
	public void InitMe(){
		IsPlaying = false;
		MModule [0].SetActive (true);
		MModule [1].SetActive (false);

		PlayStateImg [0].SetActive (true);
		PlayStateImg [1].SetActive (false);

		GetComponent<Image> ().color = BkColor;
		ButtonText.color = TxColor;
		SoundTimeText.color = TxColor;
	}


	public void ShowDetail(bool isshow){
		
		if(isshow == true){
			DetailBtn.SetActive (true);
		}else{
			DetailBtn.SetActive (false);
		}

	}

	public void ShowDetailed(){
		MModule [0].SetActive (false);
		MModule [1].SetActive (true);
	}
	public void HideDetailed(){
		MModule [0].SetActive (true);
		MModule [1].SetActive (false);
	}
	/// <summary>
	/// Looks up the canvas from the current screen type rather than using m_Canvas. Only "录音" rows
	/// are deleted, by ObjName, and the normal view is shown afterwards in every case.
	/// </summary>
	public void DeleteMe(){
		GameObject obj = GameObject.Find("Main Camera");
		GameObject tempObj = null;
		if(obj.GetComponent<HomeControl>().GetCurrentType() == 0){
			tempObj = GameObject.Find ("Canvas2");
		}else if(obj.GetComponent<HomeControl>().GetCurrentType() == 1){
			tempObj = GameObject.Find ("Canvas1");
		}else if(obj.GetComponent<HomeControl>().GetCurrentType()== 2){
			tempObj = GameObject.Find ("Canvas");
		}

		if(ObjType == "录音"){
			tempObj.GetComponent<ManageHome> ().DeleteRecordFileItem (ObjName);
		}
		MModule [0].SetActive (true);
		MModule [1].SetActive (false);
	}

	/// <summary>
	/// Uses the same canvas lookup as DeleteMe. Renaming applies only to "录音" rows, and the view is
	/// reset afterwards.
	/// </summary>
	public void ChangeMyName(){
		GameObject obj = GameObject.Find("Main Camera");
		GameObject tempObj = null;
		if(obj.GetComponent<HomeControl>().GetCurrentType() == 0){
			tempObj = GameObject.Find ("Canvas2");
		}else if(obj.GetComponent<HomeControl>().GetCurrentType() == 1){
			tempObj = GameObject.Find ("Canvas1");
		}else if(obj.GetComponent<HomeControl>().GetCurrentType()== 2){
			tempObj = GameObject.Find ("Canvas");
		}

		if(ObjType == "录音"){
			tempObj.GetComponent<ManageHome> ().ChangeRecordFileName (ObjName);
		}
		MModule [0].SetActive (true);
		MModule [1].SetActive (false);

	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 按下：变色
	/// </summary>
	public void PointDown(){
		// InitAllList on the canvas runs before this row's colours, icons and IsPlaying are set.
		m_Canvas.GetComponent<ManageHome>().InitAllList ();
		GetComponent<Image> ().color = new Color (0.93f,0.93f,0.93f,1.0f);
		ButtonText.color = new Color (0.2f,0.2f,0.2f,1.0f);
		SoundTimeText.color = new Color (0.2f,0.2f,0.2f,1.0f);

		PlayStateImg [1].SetActive (true);
		PlayStateImg [0].SetActive (false);
		IsPlaying = true;
	}
	/// <summary>
	/// 弹起变色
	/// </summary>
	public void PointUp(){
		// Restores colours only, while IsPlaying and the play icons keep the pressed state until
		// InitMe.
		GetComponent<Image> ().color = BkColor;
		ButtonText.color = TxColor;
		SoundTimeText.color = TxColor;
	}

	/// <summary>
	/// 给名称自动添加省略号
	/// </summary>
	public void SetTextWithEllipsis(Text textComponent, string value) {
		TextGenerator textGenerator = new TextGenerator();
		RectTransform rectTransform = textComponent.GetComponent<RectTransform> ();
		TextGenerationSettings settings = textComponent.GetGenerationSettings(rectTransform.rect.size);
		textGenerator.Populate(value, settings);

		int characterCountVisible = textGenerator.characterCountVisible;
		string updatedText = value;
		// characterCountVisible is how many characters fit the rect; one is dropped to make room
		// for the ellipsis. Example: 12 fit, so 11 are kept plus "…". If none fit, only "…" is
		// shown.
		if (value.Length > characterCountVisible) {
			updatedText = value.Substring(0, System.Math.Max(0, characterCountVisible - 1));
			updatedText += "…";
		}
		textComponent.text = updatedText;
		Module2Btn.text = updatedText;
	}

	/// <summary>
	/// 按钮点击事件
	/// </summary>
	public void ClickMe(){
		if(IsPlaying == false){
			//开启动画
			PointDown();
			// "经典" and "练习" rows both play ObjUrl through the canvas and hide the sound list.
			if(ObjType == "经典"){
				m_Canvas.GetComponent<ManageHome> ().PlayAutoPlayMusic (ObjUrl);
				m_Canvas.GetComponent<ManageHome> ().ShowSoundList (false);
			}else if(ObjType == "练习"){
				m_Canvas.GetComponent<ManageHome> ().PlayAutoPlayMusic (ObjUrl);
				m_Canvas.GetComponent<ManageHome> ().ShowSoundList (false);
			}else if(ObjType == "录音"){
				// Recording rows pass ObjName plus ".txt" rather than ObjUrl, and the row is
				// switched back to its normal view.
				m_Canvas.GetComponent<ManageHome> ().ClickItemToPlayRecord (ObjName+".txt");
				m_Canvas.GetComponent<ManageHome> ().ShowSoundList (false);
				MModule [1].SetActive (false);MModule [0].SetActive (true);
			}
		}else{
			//播放完取消恢复动画
			if(ObjType == "经典"){
				m_Canvas.GetComponent<ManageHome> ().StopAutoPlayMusic ();
			}else if(ObjType == "练习"){
				m_Canvas.GetComponent<ManageHome> ().StopAutoPlayMusic ();
			}else if(ObjType == "录音"){
				// A recording is stopped by cancelling ManageHome's pending PlayRecordMusic
				// invoke, not by StopAutoPlayMusic.
				m_Canvas.GetComponent<ManageHome> ().CancelInvoke ("PlayRecordMusic");
			}
			InitMe ();
		}
	}

	//判断是否为中文
	public bool isChinese(char c) 
	{ 
		// True for the CJK Unified Ideographs range U+4E00 to U+9FA5.
		return c >= 0x4E00 && c <= 0X9FA5;// 根据字节码判断 
	} 

	//修改按钮文本
	public void ChangeButtonText(string text){
		// Width budget: CJK characters count 2 and others count 1, against a limit of 21 units.
		int len = 0;
		int index = 0;
		int maxScope = 21;
		if(text.Sum(c => isChinese(c) ? 2 : 1) > maxScope){
			char[] temp = text.ToCharArray ();
			if(text != null){
				for(int i=0;i<temp.Length;i++){
					if(isChinese(temp[i])){
						len += 2;
					}else{
						len ++ ;
					}
									
					// For example, with 12 CJK characters the total is 24, which exceeds 21. After
					// 10 characters len is 20 and index is 10. The 11th character makes len 22 and
					// the loop breaks, so 10 characters plus "..." are kept.
					if(len > maxScope){
						break;
					}
					index ++;
				}
				string realText = text.Substring (0,index);
				ButtonText.text = realText + "...";
				Module2Btn.text = realText + "...";
			}
		}else{
			// Text within 21 units is shown unchanged on both labels.
			ButtonText.text = text ;
			Module2Btn.text = text;
		}

	}

	//修改按钮文本
	public void ChangeTimeText(string text){
		SoundTimeText.text = text;
	}

}
