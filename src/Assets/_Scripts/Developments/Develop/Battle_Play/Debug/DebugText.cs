using UnityEngine;

public class DebugText : MonoBehaviour {

	public UILabel text;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
