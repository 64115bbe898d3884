// Stand-in for NGUI's UIFont (Tasharen NGUI 3.x): a bitmap font asset, only held by reference.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
