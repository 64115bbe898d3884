/*
 * Plays the spell-open rotation with its effect shown, then, once the tween's duration has passed,
 * hides the effect and plays the rotation back.
 */
using UnityEngine;

public class ZoneSpellOpenBhv : MonoBehaviour {
    public TweenRotation tweenOpen;
    public GameObject objEffect;

    public void SpellOpen()
    {
        objEffect.SetActive(true);
        tweenOpen.enabled = true;

        tweenOpen.ResetToBeginning();
        tweenOpen.PlayForward();
        
        Invoke("OnSpellOpend", tweenOpen.duration);
    }

    public void OnSpellOpend()
    {
        objEffect.SetActive(false);

        tweenOpen.PlayReverse();
    }
}
