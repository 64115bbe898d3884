using UnityEngine;

public class EventDetailView : MonoBehaviour {

	public UISprite detailSprite;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
