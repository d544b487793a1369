using UnityEngine;
using UnityEngine.UI;

public class PianoKeyScript : MonoBehaviour {
	public int KeyNum;//琴键编号，即在mPianoButton中的序号
	public GameObject FatherControl = null;//琴键所在的Canvas
	private Sprite KeySprite;//琴键自己的图片
	// Use this for initialization
	void Start () {
		KeySprite = GetComponent<Image> ().sprite;
	}

	/// <summary>
	/// 按下：播放琴音，录制中则记录按键
	/// </summary>
	public void PointDown(){
		GetComponent<AudioSource> ().Play ();
		if(FatherControl.GetComponent<ManageHome> ().StartRecordFlag){
			FatherControl.GetComponent<ManageHome> ().KeyDownToRecord (KeyNum);
		}
	}

	/// <summary>
	/// 弹起：没有开启延音时停止琴音
	/// </summary>
	public void PointUp(){
		if(!GameObject.Find ("Main Camera").GetComponent<HomeControl> ().IsDelaySound){
			GetComponent<AudioSource> ().Stop ();
		}
	}

	/// <summary>
	/// 自动播放和回放：显示左右手或普通按下的图片并播放，稍后恢复
	/// </summary>
	public void VirturalClick(string type, Sprite sprite){
		GetComponent<Image> ().sprite = sprite;
		GetComponent<AudioSource> ().Play ();
		CancelInvoke ("VirturalUp");
		Invoke ("VirturalUp", 0.3f);
	}

	void VirturalUp(){
		GetComponent<Image> ().sprite = KeySprite;
		PointUp ();
	}
}
