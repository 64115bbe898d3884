/*
 * Sets the label to desc on start, then destroys its own object after showtime seconds.
 */
using UnityEngine;

public class LordStatusBhv : MonoBehaviour {

	public UILabel descLabel;
	public string desc = string.Empty;
	public float showtime = 2.0f;

	// Use this for initialization
	void Start () {
		descLabel.text = desc;
		Invoke("Close", showtime);
	}

	void Close()
	{
		Destroy(gameObject);
	}
}
