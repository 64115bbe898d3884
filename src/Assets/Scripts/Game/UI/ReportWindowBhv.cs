/*
 * Shows a report window that destroys its own object two seconds after Start.
 */
using UnityEngine;

public class ReportWindowBhv : MonoBehaviour 
{
    public	UILabel     descLabel;

	void Start () 
    {
        Invoke("Close", 2.0f);
	}
	
	public void Close()
	{
		Destroy(gameObject);
	}
}
