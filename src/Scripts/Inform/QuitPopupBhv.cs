using UnityEngine;

public class QuitPopupBhv : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)){
			this.gameObject.SetActive(false);
		}
	}
}
