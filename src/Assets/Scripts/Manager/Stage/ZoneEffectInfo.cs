/*
 * Plain data holder for one zone effect's path, timing, label, position, UI flag and hit sound.
 */
using UnityEngine;

public class ZoneEffectInfo {
    public string path = "";
    public float duration;

    public float created;

    public string label = "";
    public enZoneEffectPos postype = enZoneEffectPos.LeftEdge;

    public bool uieffect = false;

    public enZoneHitSound soundType = enZoneHitSound.SoundNone;
}
