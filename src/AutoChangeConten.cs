using UnityEngine;

public class AutoChangeConten : MonoBehaviour {
	public RectTransform mRect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the world position of mRect every frame, so this object follows it as it moves.
		this.GetComponent<RectTransform> ().position =mRect.position ;
	}
}
