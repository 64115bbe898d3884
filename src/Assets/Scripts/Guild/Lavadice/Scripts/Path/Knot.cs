/*
 * Serializable spline point holding a position, a cached distance from start where -1 means unset,
 * and 11 sub-knot entries.
 */
using System;
using UnityEngine;

[Serializable]
public class Knot
{
    public Vector3 position;                // 절점 한개를 의미 (포인트)
    public float distanceFromStart = -1f;   // 시작지점부터의 거리
    public CatmullRomSpline.SubKnot[] subKnots = new CatmullRomSpline.SubKnot[11];

    public Knot(Vector3 position)
    {
        this.position = position;
    }

    public void Invalidate()
    {
        this.distanceFromStart = -1f;
    }
}
