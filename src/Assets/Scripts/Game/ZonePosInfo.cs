using UnityEngine;

/// <summary>
/// One zone placement read by ZonePosTable: position and scale.
/// </summary>
public class ZonePosInfo
{
    public Vector3 mPos;
    public float mScale;
}
