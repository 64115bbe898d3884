// Catmull-Rom path of the lava dice: each Knot keeps the sub-knots it is divided into.
using System;
using UnityEngine;

public class CatmullRomSpline
{
    [Serializable]
    public struct SubKnot
    {
        public Vector3 position;
        public float distanceFromStart;
    }
}
