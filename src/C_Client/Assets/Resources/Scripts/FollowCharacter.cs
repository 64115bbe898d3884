using UnityEngine;

public class FollowCharacter : MonoBehaviour {

	public GameObject target;


	// Update is called once per frame
	void Update () {

		Camera mainCamera = Camera.main; // The camera that's viewing the world
		Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer); // The UI camera

		Vector3 meshWorldPos = target.transform.position; // Move this position to the UI layer
		Vector3 meshViewPoint = uiCamera.ViewportToWorldPoint(mainCamera.WorldToViewportPoint(meshWorldPos));
		meshViewPoint.z = transform.position.z; // Unify the depth
		transform.position = meshViewPoint;
		
		gameObject.GetComponent<UIButtonOffset>().tweenTarget = transform;


	}
}
