// NGUI replacement: a text widget. It keeps its text (the engine stand-in's `show` prints it) and measures it
// with its font; a label with no font set uses the blank font asset (see UIFont).
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = string.Empty;
	public bool supportEncoding = true;

	public string text { get { return mText; } set { string v = value ?? string.Empty; if (mText != v) { mText = v; mChanged = true; } } }

	public UIFont font
	{
		get { if (mFont == null) mFont = UIFont.Blank; return mFont; }
		set { if (mFont != value) { mFont = value; mChanged = true; } }
	}

	/// <summary>The printed size of the text in units of the transform's scale (widest line, line count).</summary>
	public override Vector2 relativeSize
	{
		get { return mText.Length == 0 ? Vector2.zero : font.CalculatePrintedSize(mText, supportEncoding, UIFont.SymbolStyle.None); }
	}
}
