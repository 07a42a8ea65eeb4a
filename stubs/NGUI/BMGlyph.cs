// NGUI replacement: one glyph of a bitmap font, its character and how far it advances the pen (pixels).
public class BMGlyph
{
	public int index;
	public int advance;
}
