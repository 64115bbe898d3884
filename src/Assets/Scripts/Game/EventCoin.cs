using UnityEngine;

/// <summary>
/// Component holding one NGUI sprite reference, sprCoin, set in the inspector.
/// </summary>
public class EventCoin : MonoBehaviour
{
    public UISprite sprCoin;
}
