/*
 * Holds one waypoint's travel time, line, zone info and type, which starts as Normal.
 */
using UnityEngine;

public class ZoneWayPoint
{
    public float travelTime;
    public int currentLine;
    public ZoneInfo zoneInfo;
    public enZoneMainType zoneType;

    public ZoneWayPoint()
    {
        this.zoneType = enZoneMainType.Normal;
    }
}
