// Stand-in for NGUI's UITexture (Tasharen NGUI 3.x): a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
