// Stand-in for NGUI's UIDrawCall (Tasharen NGUI 3.x): the batches the renderer draws; drawing is not rebuilt, so no batch is ever made or kept.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	// Releases the batches that are no longer drawn: there are none.
	public static void ReleaseInactive() { }
}
