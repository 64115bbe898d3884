/*
 * Holds only an empty serializable struct nested in a class with no other members.
 */
using System;

public class CatmullRomSpline
{
    [Serializable]
    public struct SubKnot
    {
    }
}
