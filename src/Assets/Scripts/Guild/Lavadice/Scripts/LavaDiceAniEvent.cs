/*
 * Relays a FallFinished call to the assigned LavaDiceAnimation's Roll.
 */
using UnityEngine;

public class LavaDiceAniEvent : MonoBehaviour
{

    public LavaDiceAnimation DiceAni;

    public void FallFinished()
    {
        DiceAni.Roll();
    }
}
