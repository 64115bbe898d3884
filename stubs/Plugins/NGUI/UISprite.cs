// Stand-in for NGUI's UISprite (Tasharen NGUI 3.x, with the project's GrayScale extension): a sprite of an atlas, named; the pixels are not drawn.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public void GrayScale(bool gray) { }
}
