/*
 * Plays flag cloth animations that follow a wind code. SetFlagsWithWind starts a coroutine that
 * moves the stored current code into prevWind, stores the new code, and picks clips for the pair
 * (previous, new). Codes 0 and 3 share the plain loop, 1 uses the R clips and 2 uses the L clips.
 * Flags in the array are started one at a time, with a random pause between min and max seconds
 * after each, so they do not move in lockstep. ActiveFlagObjs shows or hides the parent object of
 * every flag, and Update maps keys 1 to 3 onto codes 0 to 2.
 */
using UnityEngine;
using System.Collections;

public class FlagController : MonoBehaviour {
	

	/// <summary>
	/// Each entry needs clips named aniPrefix plus loop, L, L_loop, R and R_loop, and a parent
	/// transform, because ActiveFlagObjs toggles the parent rather than the animated object.
	/// </summary>
	public Animation[] flags;

	/// <summary>
	/// Both start at 0, so the first call is handled as a change away from the plain-loop state.
	/// </summary>
	private ushort prevWind, currWind = 0;

	/// <summary>
	/// Bounds in seconds for the random pause after each flag starts. With the defaults, five flags
	/// take up to about 5 × 0.2 = 1 second before all of them are moving.
	/// </summary>
	public float min = .01f;
	public float max = .2f;

	string aniPrefix = "redWall_jedanflag_";


	public void ActiveFlagObjs(bool bActivate)
	{
		foreach(Animation ani in flags)
			ani.transform.parent.gameObject.SetActive(bActivate);
	}

	/// <summary>
	/// The transition is read from the code passed on the previous call, so calls must arrive in
	/// the order the wind changes.
	/// </summary>
	public void SetFlagsWithWind(ushort current){

		StartCoroutine(SetFlag_Coroutine(current));

	}

	IEnumerator SetFlag_Coroutine(ushort cur){

		// The shift happens before branching because the branch depends on the code from the last
		// call. A code outside 0 to 3, whether previous or new, matches no branch: the flags are
		// left as they are, but the code is still stored.
		prevWind = currWind;
		currWind = cur;

		if(prevWind == 0 || prevWind == 3){
			if(currWind == 0 || currWind == 3){
				foreach(Animation ani in flags){
					// Only idle flags are restarted, so repeating the same code leaves running
					// loops untouched, and no pause is spent on flags that are already playing.
					if(!ani.isPlaying){
						ani.GetComponent<Animation>()[aniPrefix+"loop"].wrapMode = WrapMode.Loop;
						ani.GetComponent<Animation>()[aniPrefix+"loop"].speed = 1.0f;
						ani.Play(aniPrefix + "loop");
						yield return new WaitForSeconds(Random.Range(min, max));
					}
				}
			}
			else if(currWind == 2){

				foreach(Animation ani in flags){
					ani.GetComponent<Animation>()[aniPrefix+"L"].wrapMode = WrapMode.Once;
					ani.GetComponent<Animation>()[aniPrefix+"L"].speed = 1.0f;
					ani.GetComponent<Animation>()[aniPrefix+"L_loop"].wrapMode = WrapMode.Loop;
					ani.GetComponent<Animation>()[aniPrefix+"L_loop"].speed = 1.0f;
					// CrossFade blends into the one-shot L clip, and PlayQueued starts L_loop once
					// it finishes, giving an intro followed by a steady loop.
					ani.CrossFade(aniPrefix + "L");
					ani.PlayQueued(aniPrefix + "L_loop");
					yield return new WaitForSeconds(Random.Range(min, max));
				}
				
			}
			else if(currWind == 1){

				foreach(Animation ani in flags){
					ani.GetComponent<Animation>()[aniPrefix+"R"].wrapMode = WrapMode.Once;
					ani.GetComponent<Animation>()[aniPrefix+"R"].speed = 1.0f;
					ani.GetComponent<Animation>()[aniPrefix+"R_loop"].wrapMode = WrapMode.Loop;
					ani.GetComponent<Animation>()[aniPrefix+"R_loop"].speed = 1.0f;
					ani.CrossFade(aniPrefix + "R");
					ani.PlayQueued(aniPrefix + "R_loop");
					yield return new WaitForSeconds(Random.Range(min, max));
				}

				
			}



		}
		else if(prevWind == 1){
			if(currWind == 0 || currWind == 3){ // 1 -> 4

				foreach(Animation ani in flags){
					ani.GetComponent<Animation>()[aniPrefix+"R"].wrapMode = WrapMode.Once;
					// A negative speed plays the R clip backwards, here at three times normal
					// rate, before the queued plain loop takes over.
					ani.GetComponent<Animation>()[aniPrefix+"R"].speed = -3.0f;
					ani.GetComponent<Animation>()[aniPrefix+"loop"].wrapMode = WrapMode.Loop;
					ani.GetComponent<Animation>()[aniPrefix+"loop"].speed = 1.0f;
					ani.Play(aniPrefix + "R");
					ani.PlayQueued(aniPrefix + "loop");
					yield return new WaitForSeconds(Random.Range(min, max));
				}
				
			}
			else if(currWind == 2){ // 1 -> 2

				foreach(Animation ani in flags){
					ani.GetComponent<Animation>()[aniPrefix+"L"].wrapMode = WrapMode.Once;
					ani.GetComponent<Animation>()[aniPrefix+"L"].speed = 1.0f;
					ani.GetComponent<Animation>()[aniPrefix+"L_loop"].wrapMode = WrapMode.Loop;
					ani.GetComponent<Animation>()[aniPrefix+"L_loop"].speed = 1.0f;
					// A direct switch from one side to the other fades straight into L_loop,
					// without the one-shot L intro used when leaving the plain loop.
					ani.CrossFade(aniPrefix + "L_loop");
					yield return new WaitForSeconds(Random.Range(min, max));
				}
				
			}
			else if(currWind == 1){

				foreach(Animation ani in flags){
					if(!ani.isPlaying){
						ani.GetComponent<Animation>()[aniPrefix+"R"].wrapMode = WrapMode.Once;
						ani.GetComponent<Animation>()[aniPrefix+"R"].speed = 1.0f;
						ani.GetComponent<Animation>()[aniPrefix+"R_loop"].wrapMode = WrapMode.Loop;
						ani.GetComponent<Animation>()[aniPrefix+"R_loop"].speed = 1.0f;
						ani.CrossFade(aniPrefix + "R");
						ani.PlayQueued(aniPrefix + "R_loop");
						yield return new WaitForSeconds(Random.Range(min, max));
					}
				}
				
			}
		}
		else if(prevWind == 2){
			if(currWind == 0 || currWind == 3){ // 2 -> 4

				foreach(Animation ani in flags){
					ani.GetComponent<Animation>()[aniPrefix+"L"].wrapMode = WrapMode.Once;
					// Mirrors the reversed R playback above, using the L clip.
					ani.GetComponent<Animation>()[aniPrefix+"L"].speed = -3.0f;
					ani.GetComponent<Animation>()[aniPrefix+"loop"].wrapMode = WrapMode.Loop;
					ani.GetComponent<Animation>()[aniPrefix+"loop"].speed = 1.0f;
					ani.Play(aniPrefix + "L");
					ani.PlayQueued(aniPrefix + "loop");
					yield return new WaitForSeconds(Random.Range(min, max));
				}
				
			}
			else if(currWind == 2){ // 2 -> 2

				foreach(Animation ani in flags){
					if(!ani.isPlaying){
						ani.GetComponent<Animation>()[aniPrefix+"L"].wrapMode = WrapMode.Once;
						ani.GetComponent<Animation>()[aniPrefix+"L"].speed = 1.0f;
						ani.GetComponent<Animation>()[aniPrefix+"L_loop"].wrapMode = WrapMode.Loop;
						ani.GetComponent<Animation>()[aniPrefix+"L_loop"].speed = 1.0f;
						ani.CrossFade(aniPrefix + "L");
						ani.PlayQueued(aniPrefix + "L_loop");
						yield return new WaitForSeconds(Random.Range(min, max));
					}

				}
				
			}
			else if(currWind == 1){ // 2 -> 1

				foreach(Animation ani in flags){
					ani.GetComponent<Animation>()[aniPrefix+"R"].wrapMode = WrapMode.Once;
					ani.GetComponent<Animation>()[aniPrefix+"R"].speed = 1.0f;
					ani.GetComponent<Animation>()[aniPrefix+"R_loop"].wrapMode = WrapMode.Loop;
					ani.GetComponent<Animation>()[aniPrefix+"R_loop"].speed = 1.0f;
					// Mirrors the direct side switch above, fading into R_loop without the R
					// intro.
					ani.CrossFade(aniPrefix + "R_loop");
					yield return new WaitForSeconds(Random.Range(min, max));
				}
				
			}
		}
	}

	// Update is called once per frame
	void Update () {

		// test code
		if(Input.GetKeyDown(KeyCode.Alpha1))
			SetFlagsWithWind(0);
		if(Input.GetKeyDown(KeyCode.Alpha2))
			SetFlagsWithWind(1);
		if(Input.GetKeyDown(KeyCode.Alpha3))
			SetFlagsWithWind(2);

	}
}
