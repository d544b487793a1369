/*
 * On animator state entry, tells the StartUI object's StartHelpManage to hide its effect, if
 * present.
 */
using UnityEngine;

public class EndStartEffect : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		GameObject obj = GameObject.Find ("StartUI");
		if (obj != null) {
			obj.GetComponent<StartHelpManage> ().HideEffect ();
		}
	}
}
