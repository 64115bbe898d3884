using UnityEngine;

public class RollSamDrag : MonoBehaviour 
{
	public GameObject target;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnDrag(Vector2 delta)
	{
		if(target != null)
			target.SendMessage("OnDrag", delta);
	}
}
