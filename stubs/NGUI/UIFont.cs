// NGUI replacement: a bitmap font. No font art is shipped, so a font measures text with its BMFont's glyph
// advances (see BMFont): a wide character is one em, a narrow one half an em, a line is one em high.
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	[SerializeField] BMFont mFont = new BMFont();

	public BMFont bmFont { get { return mFont; } }

	/// <summary>The font a label uses when none is set: a blank font asset.</summary>
	internal static UIFont Blank { get { return Resources.Load<UIFont>("NGUI/BlankFont"); } }

	/// <summary>The printed size of the text in ems: the widest line's advance, and the number of lines.
	/// With encoding, NGUI colour codes ([rrggbb] and [-]) take no room.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = StripEncoding(text);
		float widest = 0f, width = 0f;
		int lines = 1;
		foreach (char c in text)
		{
			if (c == '\n') { lines++; widest = Mathf.Max(widest, width); width = 0f; continue; }
			BMGlyph g = mFont.GetGlyph(c);
			if (g != null) width += g.advance;
		}
		widest = Mathf.Max(widest, width);
		return new Vector2(widest / mFont.charSize, lines);
	}

	internal static string StripEncoding(string text)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 7; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; i++) if (!System.Uri.IsHexDigit(s[i])) return false;
		return true;
	}
}
