/*
 * Shows a unit icon for playTime seconds, then clears GameUIContext.militaryGetBhv and destroys
 * itself. While tfTarget is set, Update keeps tfPlayer 20 local units to the left of that target.
 */
using UnityEngine;

public class MilitaryGetBhv : MonoBehaviour {

	public UISprite solSprite;
	public Transform tfCenter;
	public Transform tfPlayer;
	public GameObject objUnit;

	public float playTime = 0.8f;

	private Transform tfTarget;

	public void SetTarget(Transform tf)
	{
		tfTarget = tf;
	}

	public void Play()
	{
		objUnit.SetActive(true);

		Invoke("Close", playTime);
	}

	void Update()
	{
		if( tfTarget != null ){
			tfPlayer.position = tfTarget.position;
			tfPlayer.localPosition -= Vector3.right * 20.0f;
		}
	}

	void Close()
	{
		GameUIContext.militaryGetBhv = null;
		Destroy(gameObject);
	}

	public void SetSprite(string sprName)
	{
		solSprite.spriteName = sprName;
	}
}
