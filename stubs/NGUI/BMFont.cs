// NGUI replacement: the glyph table of a bitmap font. No font data is shipped, so the table holds a glyph for
// every printable character of the Basic Multilingual Plane: a wide one (CJK, kana, full-width forms) advances
// a whole em, any other half an em. Surrogates, control, private-use and unassigned code points have none.
using System.Collections.Generic;
using System.Globalization;

public class BMFont
{
	/// <summary>The em size in pixels.</summary>
	public int charSize = 32;

	readonly Dictionary<int, BMGlyph> mGlyphs = new Dictionary<int, BMGlyph>();

	public BMGlyph GetGlyph(int index)
	{
		if (mGlyphs.TryGetValue(index, out BMGlyph g)) return g;
		if (index < 0 || index > 0xFFFF) return null;
		char c = (char)index;
		switch (char.GetUnicodeCategory(c))
		{
			case UnicodeCategory.Control:
			case UnicodeCategory.Surrogate:
			case UnicodeCategory.PrivateUse:
			case UnicodeCategory.OtherNotAssigned:
				return null;
		}
		g = new BMGlyph { index = index, advance = IsWide(c) ? charSize : charSize / 2 };
		mGlyphs[index] = g;
		return g;
	}

	static bool IsWide(char c)
	{
		return (c >= '\u1100' && c <= '\u115F') || (c >= '\u2E80' && c <= '\uA4CF') || (c >= '\uAC00' && c <= '\uD7A3')
			|| (c >= '\uF900' && c <= '\uFAFF') || (c >= '\uFE30' && c <= '\uFE4F') || (c >= '\uFF00' && c <= '\uFF60')
			|| (c >= '\uFFE0' && c <= '\uFFE6');
	}
}
