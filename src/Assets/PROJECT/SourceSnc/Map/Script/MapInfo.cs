/*
 * Holds a map's round, flag controller, center position, effect objects and start meshes as public
 * component fields.
 */
using UnityEngine;

public class MapInfo : MonoBehaviour
{
    public Round round;
    public FlagController flagController;
    public GameObject centerPos;
    public GameObject[] boardSelectEffs;
    public GameObject[] monoployWarnEffs;
    public GameObject[] windEffs;
    
    public MeshFilter[] meshFilterStarts;

}
