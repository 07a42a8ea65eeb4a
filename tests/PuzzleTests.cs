using System;
using System.Drawing;
using System.Linq;
using System.Text;
using Analize;
using Analize.Single;
using PrsRes;
using Xunit;

public class PuzzleTests
{
	static eAnalizeState[] Line(string cells)
	{
		return cells.Select(c => c == '#' ? eAnalizeState.Nuri : c == 'x' ? eAnalizeState.Batu : eAnalizeState.Non).ToArray();
	}

	static string Cells(eAnalizeState[] line)
	{
		return new string(line.Select(s => s == eAnalizeState.Nuri ? '#' : s == eAnalizeState.Batu ? 'x' : '_').ToArray());
	}

	static AnalizeLine Analyse(string hint, string cells, AnalizeMode mode)
	{
		byte[] numbers = hint.Split(' ').Select(byte.Parse).ToArray();
		AnalizeLine line = new AnalizeLine(cells.Length, numbers, 1024, mode);
		eAnalizeState[] states = Line(cells);
		for (int i = 0; i < states.Length; i++) line.line[i] = states[i];
		line.ExecAnalizeHint();
		return line;
	}

	// One line of the solver: what the marks so far allow, which cells every fitting arrangement fixes
	// ('#' fill, 'x' empty, '_' open), and whether the hint is met.
	[Theory]
	[InlineData("3", "_____", false, eLineAnalizeResult.Nuriable, "__#__")]
	[InlineData("1 1", "_____", false, eLineAnalizeResult.DeadEnd, "_____")]
	[InlineData("2 1", "__#__", false, eLineAnalizeResult.Nuriable, "x##x#")]
	[InlineData("2 2", "_____", false, eLineAnalizeResult.Nuriable, "##x##")]
	[InlineData("1", "__#__", false, eLineAnalizeResult.CompleteNuriable, "xx#xx")]
	[InlineData("1", "xx#xx", false, eLineAnalizeResult.CompleteFix, "xx#xx")]
	[InlineData("1", "__#__", true, eLineAnalizeResult.CompleteFix, "__#__")]
	[InlineData("0", "_____", false, eLineAnalizeResult.CompleteNuriable, "xxxxx")]
	[InlineData("2", "#___#", false, eLineAnalizeResult.InCorrect, "_____")]
	[InlineData("3", "x_x__", false, eLineAnalizeResult.InCorrect, "_____")]
	[InlineData("6", "_____", false, eLineAnalizeResult.InCorrect, "_____")]
	[InlineData("2 2", "_____", true, eLineAnalizeResult.Nuriable, "##_##")]
	public void ALineIsSolvedFromItsHintAndMarks(string hint, string cells, bool ignoreBatu, eLineAnalizeResult result, string fix)
	{
		AnalizeLine line = Analyse(hint, cells, new AnalizeMode(false, ignoreBatu, false));
		Assert.Equal(result, line.analizeResult);
		if (result != eLineAnalizeResult.InCorrect) Assert.Equal(fix, Cells(line.fixState));
		Assert.Equal(result == eLineAnalizeResult.CompleteFix || result == eLineAnalizeResult.CompleteNuriable, line.isComplete);
	}

	// A hint number turns fixed (greyed) once its cells are the only place it can be and are painted.
	[Fact]
	public void AHintNumberIsFixedOncePaintedWhereItMustBe()
	{
		AnalizeLine line = Analyse("2 1", "##___", new AnalizeMode(true, false, false));
		Assert.True(line.hints[0].isFix);
		Assert.False(line.hints[1].isFix);
		Assert.Equal(eLineAnalizeResult.Nuriable, line.analizeResult);

		line = Analyse("2 1", "##_#_", new AnalizeMode(true, false, false));
		Assert.True(line.isComplete);
		Assert.True(line.hints[0].isFix && line.hints[1].isFix);
	}

	// The level is the easiest technique that places a new cell, and a harder technique scores more.
	[Theory]
	[InlineData("3", "_____", eLineLevel.NormalCount)]
	[InlineData("1 1", "_____", eLineLevel.Zero)]
	[InlineData("1 1", "_x_#__", eLineLevel.NumberFix)]
	[InlineData("2", "___x_x__", eLineLevel.BatuUme)]
	[InlineData("1 2", "___#x__", eLineLevel.Unknown)]
	public void ALineGetsTheLevelOfItsEasiestTechnique(string hint, string cells, eLineLevel level)
	{
		AnalizeLine line = Analyse(hint, cells, new AnalizeMode());
		Assert.Equal(level, line.level);
		Assert.True(LineLevelScores.GetScore(eLineLevel.NumberFix, (Number[])line.hints) > LineLevelScores.GetScore(eLineLevel.NormalCount, (Number[])line.hints));
		Assert.False(LineLevelScores.IsDifficult(eLineLevel.NormalCount));
		Assert.True(LineLevelScores.IsDifficult(eLineLevel.Unknown));
	}

	static PrsResData ReadBack(PrsResData data)
	{
		return PrsResReader.Read(PrsResWriter.Write(data));
	}

	// Job 5: a picture drawn in a bitmap becomes a scored puzzle, is exported, read back and played to its clear.
	[Fact]
	public void ABitmapBecomesAPuzzleThatIsReadBackAndPlayed()
	{
		string[] picture = { "..#..", ".###.", "#####", ".#.#.", "##.##" };
		Bitmap bmp = new Bitmap(5, 5);
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 5; x++)
				bmp.SetPixel(x, y, picture[y][x] == '#' ? Color.FromArgb(120, 120, 120) : Color.FromArgb(200, 200, 0));

		PrsEditor.PrsSize size = PrsEditor.PrsSize.FromSize(5, 5);
		AnalizePrs_Edit edit = new AnalizePrs_Edit(bmp, size, new AnalizeMode());
		edit.ExecAnalizeState();
		Assert.True(edit.isClearable);
		Assert.True(edit.analizeScore.score > 0);

		PrsResData data = ReadBack(edit.ExportToPrsResData("ねこ"));
		Assert.Equal("ねこ", data.title);
		Assert.Equal(edit.analizeScore.score, data.score);
		Assert.Equal(new byte[] { 1, 1 }, data.hintH[3]);
		Assert.Equal(new byte[] { 1, 1 }, data.hintV[0]);

		PrsEditor.Prs_Play play = new PrsEditor.Prs_Play(data, false);
		Assert.Equal("5x5", play.prsSize.str);
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 5; x++)
				if (picture[y][x] == '#') play.SetAnalizeState(x, y, eAnalizeState.Nuri);
		play.ExecAnalizeHints();
		Assert.True(play.isClearable);

		play.SetAnalizeState(0, 0, eAnalizeState.Nuri);
		play.ExecAnalizeHints();
		Assert.False(play.isClearable);
		Assert.Equal(eLineAnalizeResult.InCorrect, play.analizeH[0].analizeResult);
	}

	// A puzzle whose lines cannot be solved one at a time is not clearable, and a 15x15 line with more than six
	// numbers makes the hints invalid.
	[Fact]
	public void AnUnsolvableOrOverHintedPictureIsNotClearable()
	{
		PrsEditor.PrsSize size = PrsEditor.PrsSize.FromSize(5, 5);
		AnalizePrs_Edit edit = new AnalizePrs_Edit(size, new AnalizeMode());
		edit.SetIsNuri(new[] { "#....", ".#...", ".....", ".....", "....." }.Select(r => r.Select(c => c == '#').ToArray()).ToArray(), size, new AnalizeMode());
		Assert.False(edit.isClearable);

		PrsEditor.PrsSize big = PrsEditor.PrsSize.FromSize(15, 15);
		edit = new AnalizePrs_Edit(big, new AnalizeMode());
		for (int x = 0; x < 13; x += 2) edit.SetIsNuri(x, 0, true);
		Assert.True(edit.isInvalidHint);
		edit.SetIsNuri(12, 0, false);
		Assert.False(edit.isInvalidHint);
	}

	[Theory]
	[InlineData("score=1\nclearable=1\nnuri=#\nhintH=1\nhintV=1\n", "no title")]
	[InlineData("title=a\nnuri=#.\nnuri=#\nhintH=1\nhintH=1\nhintV=2\n", "width")]
	[InlineData("title=a\nnuri=#.\nhintH=1\nhintV=1\n", "hintV")]
	[InlineData("title=a\nnuri=#?\nhintH=1\nhintV=1\nhintV=0\n", "line 2")]
	[InlineData("title=a\nnuri=#\nhintH=300\nhintV=1\n", "line 3")]
	[InlineData("title=a\ncolor=red\n", "unknown key")]
	public void AMalformedPuzzleFileIsRefused(string text, string message)
	{
		FormatException e = Assert.Throws<FormatException>(() => PrsResReader.Read(Encoding.UTF8.GetBytes(text)));
		Assert.Contains(message, e.Message);
	}
}
