/*
 * Plays one honor trail effect. SetTarget places its start at the given transform, activates it,
 * picks one of two animations, and schedules its destruction after PlayTime. Each frame the end
 * point follows the popup's troop transform, and if the popup reference is null or destroyed, the
 * trail is removed at once.
 */
using UnityEngine;

public class HonorGetTrailBhv : MonoBehaviour
{
	public Transform tfStart;
	public Transform tfEnd;
	public GameObject objParticle;

	
	public float PlayTime = 1.0f;
	private HonorGetBhv mHonorGetBhv;


	public void SetTarget( Transform tStart, HonorGetBhv honorGetBhv ) {
		tfStart.position = tStart.position;
		mHonorGetBhv = honorGetBhv;
		gameObject.SetActive(true);
		// Chooses between the two trail animations by the parity of the random value.
		if(Util.RandInt() % 2 == 0)
			objParticle.GetComponent<Animation>().Play("honor_get_trail_0");
		else
			objParticle.GetComponent<Animation>().Play("honor_get_trail_1");
		Invoke("_Close", PlayTime);
	
	}
	
	private void _Close() {
		Destroy( gameObject );
	}


	
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		if ( mHonorGetBhv != null ) {
			tfEnd.position = mHonorGetBhv.tfTroop.position;
		}
		else {
			_Close();
		}
	}
}
