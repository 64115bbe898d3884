/// <summary>
/// Tile maps Zone to the tile itself and the others to their anchors.
/// </summary>
public enum enZoneEffectPos
{
    Zone,
    Creature,
    Troops,
    SelectPos,
    LeftEdge
}
