// Stand-in for NGUI's UIAtlas (Tasharen NGUI 3.x): a named sprite sheet and its material; no sprite pixels are held.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	Material material;

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}
}
