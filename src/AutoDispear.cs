/*
 * Shows this object, then hides it again one second later.
 */
using UnityEngine;

public class AutoDispear : MonoBehaviour {
	public void AutoDispearMe(){
		gameObject.SetActive (false);
	}

	public void BeginToDisapear(){
		gameObject.SetActive (true);
		Invoke ("AutoDispearMe", 1.0f);
	}
}
