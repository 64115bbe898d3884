// Catmull-Rom path of the lava dice: each Knot keeps the sub-knots it is divided into.
using System;

public class CatmullRomSpline
{
    [Serializable]
    public struct SubKnot
    {
    }
}
