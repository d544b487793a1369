/*
 * Calls InitMe on every active child transform tagged "module", including the object itself,
 * resetting each ListElement row to idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListFatherControl : MonoBehaviour {
	// Use this for initialization

	public void InitAllChildData(){
		Transform[] tfParents = this.GetComponentsInChildren<Transform>();
		foreach(Transform obj in tfParents){
			if(obj.tag =="module"){//需要刷新的子元素
				obj.transform.GetComponent<ListElement> ().InitMe ();
			}
		}

	}

}
