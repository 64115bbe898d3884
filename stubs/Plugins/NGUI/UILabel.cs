// Stand-in for NGUI's UILabel (Tasharen NGUI 3.x): a text widget; glyphs are not drawn, the printed size is reckoned with each character half the font size wide.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 20;

	static readonly Regex mEncoding = new Regex(@"\[([0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|b|/b|i|/i|u|/u|s|/s|sub|/sub|sup|/sup|c|/c|url=[^\]]*|/url)\]");

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// The size the text takes when wrapped to the label's width, without its colour and style tags.
	public Vector2 printedSize
	{
		get
		{
			float charWidth = mFontSize * 0.5f;
			int perLine = Mathf.Max(1, Mathf.FloorToInt(mWidth / charWidth));
			int lines = 0;
			int longest = 0;
			foreach (string line in mEncoding.Replace(mText, "").Split('\n'))
			{
				lines += Mathf.Max(1, (line.Length + perLine - 1) / perLine);
				longest = Mathf.Max(longest, Mathf.Min(line.Length, perLine));
			}
			return new Vector2(longest * charWidth, lines * mFontSize);
		}
	}
}
