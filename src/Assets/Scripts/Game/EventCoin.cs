// The event-coin badge shown in a game while an event coin raises the reward (sprite by rate).
using UnityEngine;

public class EventCoin : MonoBehaviour
{
    public UISprite sprCoin;
}
