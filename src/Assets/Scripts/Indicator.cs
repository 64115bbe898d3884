/*
 * Keeps a colored marker floating over a target character. The sprite is chosen from the target
 * Character's ColorSeq. Each frame the marker's local position is set to the target's local
 * position plus vAbove.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
	public GameObject target;
	public UISprite indicator;
	public Vector3 vAbove = new Vector3(0, 60, 60);

	public void SetTarget( GameObject obj ) {
		target = obj;
		
		// A null target hides the marker, and Update then skips positioning.
		if ( target == null ) {
			gameObject.SetActive(false);
			return;
		}
		
		indicator.spriteName = "indicator_" + GameDefine.GetIndicatorColorPostfix( obj.GetComponent<Character>().ColorSeq );

		// 항상 활성화 되도록
		gameObject.SetActive(true);
		UpdatePosition();
	}
	
	private void UpdatePosition() {
		Vector3 targetPos = target.transform.localPosition;
		targetPos += vAbove;
		transform.localPosition = targetPos;
	}
	
	private void Update() {
		if ( target == null ) return;	
		
		UpdatePosition();
	}
}
