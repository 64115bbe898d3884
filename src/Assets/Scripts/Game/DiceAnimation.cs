/*
 * Plays one dice roll: shows the red or black die, feeds the point, animation and result numbers
 * to the Animator, and destroys itself 1.8 seconds later.
 */
using UnityEngine;

public class DiceAnimation : MonoBehaviour {

    public int DiceValue;
    public bool DiceBlack;
    public int DiceAniNo;
    public int DicePointSeq;

    public Animator DiceAnimator;
    public GameObject RedDice;
    public GameObject BlackDice;

    public void Play()
    {
        RedDice.SetActive(!DiceBlack);
        BlackDice.SetActive(DiceBlack);

        DiceAnimator.SetInteger("DicePoint", DicePointSeq);
        DiceAnimator.SetInteger("DiceAni", DiceAniNo);
        DiceAnimator.SetInteger("DiceResult", DiceValue);
        Invoke("Close", 1.8f);
    }

    void Close()
    {
        Destroy(gameObject);
    }
}
