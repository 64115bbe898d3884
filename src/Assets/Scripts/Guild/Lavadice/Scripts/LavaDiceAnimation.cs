/*
 * Starts a dice roll's dust and sound, passes DiceValue to the animator, then destroys the object
 * 1.8 seconds later.
 */
using UnityEngine;

public class LavaDiceAnimation : MonoBehaviour {

    public int DiceValue;
    public Animator DiceAnimator;
    public GameObject Dust;
    public AudioClip[] RollSounds;

    public void Roll()
    {
        Dust.SetActive(true);
        // 소리 추가
        if (SceneSingleton<AudioPlayer>.Instance != null && RollSounds.Length > 0)
        {
            // Random.Range with ints excludes the upper bound, so any index picked is valid.
            SceneSingleton<AudioPlayer>.Instance.Play(RollSounds[UnityEngine.Random.Range(0, RollSounds.Length)]);
        }
        DiceAnimator.SetInteger("DiceResult", DiceValue);
        Invoke("Close", 1.8f);
    }

	void Close()
    {
        Destroy(gameObject);
    }
}
