using UnityEngine;

// Where a zone stands on a board layout, and its size.
public class ZonePosInfo
{
    public Vector3 mPos;
    public float mScale;
}
