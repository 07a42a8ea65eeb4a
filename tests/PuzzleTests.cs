using System;
using System.Drawing;
using System.Linq;
using System.Text;
using Analize;
using Analize.Single;
using PrsRes;
using Xunit;
using EngineLoop = UnityEngine.EngineLoop;
using GameObject = UnityEngine.GameObject;
using Screen = UnityEngine.Screen;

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

	[Fact]
	public void AMalformedPuzzleFileIsRefused()
	{
		FormatException e = Assert.Throws<FormatException>(() => PrsResReader.Read(Encoding.UTF8.GetBytes("title=a\nnuri=#?\nhintH=1\nhintV=1\nhintV=0\n")));
		Assert.Contains("line 2", e.Message);
	}
}

/// <summary>The puzzle's jobs from the start: a stored puzzle from the plate list, the moogle hint, the quest's tutorial
/// puzzle painted by touch, the battle boards.</summary>
public class PuzzleJobTests : IDisposable
{
	readonly GameServer server = Game.StartServer();

	public void Dispose() { server.Stop(); }

	static void TapRow(string place, int frames)
	{
		Assert.True(EngineLoop.RunUntil(() => Game.QuestRow(place) != null, 300), "no row " + place);
		Tap(Game.QuestRow(place), frames);
	}

	static void Tap(string path, int frames = 30)
	{
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find(path) != null, 300), "no " + path);
		Assert.True(EngineLoop.Tap(path));
		EngineLoop.RunFrames(frames);
	}

	// The main menu stands still: no request, no body being changed or animated in.
	static bool Settled()
	{
		return !API_Access.AccessSemaphore && !MainMenuScript.BodySceneChangeFlag && MainMenuScript.AsyncChangeAnimationObject == null;
	}

	// A touch (press and release) at a screen position.
	static void Touch(float x, float y)
	{
		UnityEngine.Input.mousePosition = new UnityEngine.Vector3(x, y, 0f);
		Assert.True(EngineLoop.Tap(null));
	}

	static GameServer.Player ToMainMenu(GameServer server)
	{
		Game.Start();
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 5));
		Tap("Title/StartButton");
		Assert.True(EngineLoop.RunUntil(() => Menu_DownloadingScript.FlowPhase == Menu_DownloadingScript.DLMenuPhase.NameInput, 300));
		Tap("DownLoading/nameInputWindow/Input", 2);
		UnityEngine.Input.TypeText("Tester");
		Tap("DownLoading/nameInputWindow/OkButton", 2);
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "MainMenu" && !API_Access.AccessSemaphore, 900));
		EngineLoop.RunFrames(60);
		// the news shown at the start
		if (EngineLoop.RunUntil(() => GameObject.Find("Menu_Others/Anchor/Others_Information/OKButton") != null, 300))
			Tap("Menu_Others/Anchor/Others_Information/OKButton");
		return server.Players.Values.Single();
	}

	// A plate drawn on the plate menu, chosen on the Pictlogica list: its puzzle opens over the menu.
	static PicrossMain PlateToPuzzle()
	{
		Tap("FooterButton0", 200);
		Tap("Plate Menu/SearchOnOwn", 200);
		// The draw's effect scene (Enshutu_Plate) holds no script in the first commit: it is ended as its script would.
		DeployMenuScript.DeployMenuScriptObject.clearAllDeployMenuObject(null, null);
		EngineLoop.RunFrames(120);
		Tap("Plate Menu/Pictologica", 200);
		Tap("PictItem0", 60);
		Tap("WindowDetail_YESNO/YesButton/Button1");
		PicrossMain main = null;
		Assert.True(EngineLoop.RunUntil(() => (main = UnityEngine.Object.FindObjectOfType<PicrossMain>()) != null && PictResData.prs != null
			&& GameObject.Find("Prs_PicrossMain/Window/gobjHintRouletteWindow") != null, 600));
		return main;
	}

	// The screen position of a cell of the stored puzzle (the layout of its size, seen by the scene's camera).
	static void TouchCell(int x, int y)
	{
		PicrossResData.MainGameData g = PicrossResData.mainGame;
		Touch(Screen.width / 2f + g.fieldStartX + g.chipSize * (x + 0.5f), Screen.height / 2f + g.fieldStartY - g.chipSize * (y + 0.5f));
	}

	static Analize.eAnalizeState Cell(int x, int y)
	{
		return GameObject.Find("Prs_PicrossMain/PaintController").GetComponent<PrsPaintController>().GetState(x, y);
	}

	static void DirectInput()
	{
		Tap("Prs_PicrossMain/PicrossData/gobjBtnPause", 5);
		Tap("Prs_PicrossMain/Window/gobjPauseWindow/btn5_inputMode", 2);
		Tap("Prs_PicrossMain/Window/gobjPauseWindow/OkButton", 5);
	}

	[Fact]
	public void AStoredPuzzleChosenOnThePlateListIsPlayedToItsResult()
	{
		GameServer.Player player = ToMainMenu(server);
		PicrossMain main = PlateToPuzzle();
		int gil = (int)player.Data["point"]["gil"];
		PlateData plate = MenuCommon.PlateDataDict.Values.Single();
		// The drawn character's puzzle, read from the downloaded puzzle pack, on a board of its size.
		Assert.Equal(plate.PlateName, PictResData.resData.title);
		Assert.Equal(MasterData.PictlogicaData[plate.PictId].Size, PictResData.prs.Width);
		Assert.Equal(PictResData.prs.Width, PicrossResData.fieldChipNum);

		Tap("Prs_PicrossMain/Window/gobjHintRouletteWindow/NoButton", 5);
		DirectInput();
		PrsRes.PrsResData answer = PictResData.resData;
		for (int y = 0; y < answer.isNuri.Length; y++)
			for (int x = 0; x < answer.isNuri[y].Length; x++)
				if (answer.isNuri[y][x]) TouchCell(x, y);
		Assert.True(PictResData.prs.isClearable);
		Assert.Contains(GameObject.Find("Prs_PicrossMain/HowToMessage/Label").GetComponent<UILabel>().text, new[] { "絵が完成したよ！", "クリアおめでとう！" });

		// The result screen: the title and the time; its confirm returns to the list.
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Prs_PicrossMain/Result/gobjResultWindow") != null, 600));
		Assert.Equal(plate.PlateName, GameObject.Find("Prs_PicrossMain/Result/gobjResultWindow/textMondaiName").GetComponent<UILabel>().text);
		Assert.StartsWith("Time:00:", GameObject.Find("Prs_PicrossMain/Result/gobjResultWindow/textRecord").GetComponent<UILabel>().text);
		Tap("Prs_PicrossMain/Result/gobjResultWindow/ConfirmButton");
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Prs_PicrossMain") == null && Settled()
			&& GameObject.Find("Menu_Pict_Check/pictItemList/PictItem0") != null, 600));

		// A perfect clear, its record and its reward kept by the server and on the device.
		System.Text.Json.Nodes.JsonNode progress = player.Data["pictlogica"][plate.PictId.ToString()];
		Assert.Equal(1, (int)progress["clear"]);
		Assert.Equal(1, (int)progress["perfect"]);
		Assert.Equal(PictResData.clearTime, (int)progress["record"]);
		Assert.Equal(gil + (int)MasterData.PictlogicaData[plate.PictId].PerfectGilNum, (int)player.Data["point"]["gil"]);
		Assert.Equal((int)player.Data["point"]["gil"], MenuCommon.UserPoint.Gil);
		Assert.True(plate.IsClear && plate.IsPerfect);
		Assert.False(PictResData.resumeData.IsPlaying);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void TheMoogleHintRevealsALineAWrongCellIsAPenaltyAndAGiveUpLeavesThePuzzleUnsolved()
	{
		GameServer.Player player = ToMainMenu(server);
		PicrossMain main = PlateToPuzzle();
		int gil = (int)player.Data["point"]["gil"];
		PrsRes.PrsResData answer = PictResData.resData;
		int size = answer.isNuri.Length;

		// The moogle walks the board until a touch; where it lands, its row and column are filled and crossed as the answer has them.
		Tap("Prs_PicrossMain/Window/gobjHintRouletteWindow/YesButton", 40);
		PictMoogleHint moogle = UnityEngine.Object.FindObjectOfType<PictMoogleHint>();
		Touch(10, 10);
		Assert.True(EngineLoop.RunUntil(() => !moogle.gameObject.activeSelf, 300));
		int hx = moogle.GetFixLineX(), hy = moogle.GetFixLineY();
		for (int i = 0; i < size; i++)
		{
			Assert.Equal(answer.isNuri[i][hx] ? Analize.eAnalizeState.Nuri : Analize.eAnalizeState.Batu, Cell(hx, i));
			Assert.Equal(answer.isNuri[hy][i] ? Analize.eAnalizeState.Nuri : Analize.eAnalizeState.Batu, Cell(i, hy));
		}

		// A cell the answer leaves empty, painted: crossed instead, counted as a penalty.
		DirectInput();
		int wx = -1, wy = -1;
		for (int y = 0; y < size && wx < 0; y++)
			for (int x = 0; x < size && wx < 0; x++)
				if (!answer.isNuri[y][x] && Cell(x, y) == Analize.eAnalizeState.Non) { wx = x; wy = y; }
		TouchCell(wx, wy);
		Assert.Equal(Analize.eAnalizeState.Batu, Cell(wx, wy));
		Assert.Equal(1, PictResData.penaltyCount);
		// The penalty mark was shown over the cell (its animation, blank here, ends at once).
		Assert.Equal(-20f, UnityEngine.Object.FindObjectOfType<PrsQuestionController>().gobjPenalty.transform.localPosition.z);
		EngineLoop.RunFrames(60);

		// Giving up: the puzzle ends unsolved and unreported (no clear, no reward), the resume save is closed.
		Tap("Prs_PicrossMain/PicrossData/gobjBtnPause", 5);
		Tap("Prs_PicrossMain/Window/gobjPauseWindow/btn6_giveupBtn", 5);
		Tap("Prs_PicrossMain/Window/gobjGiveupWindow/YesButton", 30);
		Touch(10, 10);
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Prs_PicrossMain") == null && Settled()
			&& GameObject.Find("Menu_Pict_Check/pictItemList/PictItem0") != null, 600));
		Assert.True(PictResData.isGiveUp);
		Assert.False(PictResData.prs.isClearable);
		Assert.Null(player.Data["pictlogica"]);
		Assert.Equal(gil, (int)player.Data["point"]["gil"]);
		Assert.False(SaveLoadUtility.LoadFile<ResumeData.PictResume>(ResumeData.PictResumeDataFileName).IsPlaying);
		Assert.Empty(EngineLoop.Errors);
	}

	static string State(QuestMain main)
	{
		return typeof(QuestMain).GetField("mState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(main).ToString();
	}

	// The first quest chosen on the quest menu and started from the party screen, up to its first puzzle.
	static QuestMain ToQuestPuzzle()
	{
		Tap("FooterButton1", 200);
		TapRow("はじまりの森", 120);
		TapRow("はじまりの森 1", 200);
		Tap("QuestNextButton", 300);
		Tap("Menu_Party/Anchor/PartyEditQuestStarting/GoButton");
		QuestMain main = null;
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "QuestMain" && (main = UnityEngine.Object.FindObjectOfType<QuestMain>()) != null
			&& State(main) == "puzzle", 900));
		return main;
	}

	// The screen position of a cell of the battle board: 78 units a cell from the board's base, seen by the puzzle camera.
	static void TouchBattleCell(int x, int y)
	{
		Touch(Screen.width / 2f + 39 + 78 * x, Screen.height / 2f - 39 - 78 * y);
	}

	static string Board(PaintController paint)
	{
		return string.Join("/", Enumerable.Range(0, 5).Select(y => new string(Enumerable.Range(0, 5).Select(x =>
			paint.GetState(x, y) == Analize.eAnalizeState.Nuri ? '#' : paint.GetState(x, y) == Analize.eAnalizeState.Batu ? 'x' : '.').ToArray())));
	}

	static string TutorialText()
	{
		return GameObject.Find("TutorialController/textMessage").GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheFirstQuestsTutorialLeadsThePlayerThroughItsPuzzlePaintedByTouch()
	{
		ToMainMenu(server);
		QuestMain main = ToQuestPuzzle();
		GameObject picross = GameObject.Find("Anchor/Picross");
		QuestionController question = picross.GetComponent<QuestionController>();
		PaintController paint = picross.GetComponent<PaintController>();

		// The tutorial's own puzzle (Tuto_0111) with its hint numbers, and its first message.
		Assert.Equal(new[] { "Pic_QNum_01", "Pic_QNum_01", "Pic_QNum_03", "Pic_QNum_03", "Pic_QNum_03", "Pic_QNum_03", "Pic_QNum_05", "Pic_QNum_05", "Pic_QNum_05", "Pic_QNum_05" },
			UnityEngine.Object.FindObjectsOfType<HintObj>().Select(h => h.GetComponentInChildren<UISprite>().spriteName).OrderBy(n => n));
		Assert.StartsWith("ヒントの数字は", TutorialText());
		// The touch that closes it paints nothing, even held over several frames on a cell of the middle row.
		UnityEngine.Input.mousePosition = new UnityEngine.Vector3(Screen.width / 2f + 39 + 78 * 3, Screen.height / 2f - 39 - 78 * 2, 0f);
		Assert.True(EngineLoop.Hold("Anchor/Picross/paintBox", 10));
		Assert.Equal(Analize.eAnalizeState.Non, paint.GetState(3, 2));

		// Only the middle row takes a touch now; when it is painted the line is complete and the tutorial goes on.
		TouchBattleCell(2, 1);
		Assert.Equal("...../...../...../...../.....", Board(paint));
		for (int x = 0; x < 5; x++) TouchBattleCell(x, 2);
		EngineLoop.RunFrames(3);
		Assert.Equal("...../...../#####/...../.....", Board(paint));
		Assert.True(question.IsLineFix(-1, 2));
		Assert.StartsWith("そろった列のキャラクター", TutorialText());
		Touch(10, 10);
		EngineLoop.RunFrames(3);

		// The lock is gone: a cell the answer leaves empty is crossed instead (a penalty); the rest finishes the board.
		TouchBattleCell(0, 0);
		Assert.Equal(Analize.eAnalizeState.Batu, paint.GetState(0, 0));
		string[] picture = { "..#..", "#####", "#####", "#####", "..#.." };
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 5; x++)
				if (picture[y][x] == '#' && paint.GetState(x, y) == Analize.eAnalizeState.Non) TouchBattleCell(x, y);
		Assert.Equal("x.#../#####/#####/#####/..#..", Board(paint));
		Assert.True(question.IsComplate());
		Assert.True(EngineLoop.RunUntil(() => State(main) == "battle", 10));
		Assert.False(TutorialCommon.IsActive());
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void ABattleBoardFallsInItsDifficultysScoreWindowAndAFeverBoardIsFull()
	{
		ToMainMenu(server);
		ToQuestPuzzle();
		QuestionCreater creater = GameObject.Find("Anchor/Picross").GetComponent<QuestionCreater>();
		m_battle_pictlogica row = MasterData.BattlePictlogicaData[creater.GetDifficulty()];
		for (int i = 0; i < 5; i++)
		{
			PrsRes.PrsResData board = creater.CreateQuestion();
			Assert.True(board.isClearable);
			Assert.InRange(board.score, row.ScoreMin, row.ScoreMax);
			// every row of the board holds a cell, and no more than the lines and the fill count give
			Assert.All(board.isNuri, line => Assert.Contains(true, line));
			Assert.InRange(board.isNuri.Sum(line => line.Count(c => c)), 1, 5 * (row.RandomLine + row.CornerLine) + row.NuriNum);
		}
		PrsRes.PrsResData fever = creater.CreateQuestion(true);
		Assert.True(creater.IsFever());
		Assert.All(fever.isNuri, line => Assert.All(line, Assert.True));
		// An Exa battle on the textbook's boards has no difficulty row; its fever board is full all the same.
		Menu_ExaBattlia.SupportItem item = Menu_ExaBattlia.supportItem;
		GameResData.questData.isExa = true;
		Menu_ExaBattlia.supportItem = new Menu_ExaBattlia.SupportItem { textbook = 1 };
		creater.Initialize(creater.GetDifficulty());
		fever = creater.CreateQuestion(true);
		GameResData.questData.isExa = false;
		Menu_ExaBattlia.supportItem = item;
		Assert.All(fever.isNuri, line => Assert.All(line, Assert.True));
		Assert.Empty(EngineLoop.Errors);
	}

	// A stored puzzle comes from the downloaded puzzle pack; one the pack lacks is the built-in puzzle.
	[Theory]
	[InlineData(3, "クリスタル", 5)]
	[InlineData(445, "ハート", 10)]
	public void AStoredPuzzleIsReadFromThePackOrElseTheBuiltInOne(int id, string title, int size)
	{
		Game.Start();
		PictResData.mondaiData = new PictResData.MondaiData { id = id };
		PictResData.prs = null;
		new GameObject("loader").AddComponent<PrsDefine>().StartCoroutine(PictLoad.LoadAssets());
		Assert.True(EngineLoop.RunUntil(() => PictResData.prs != null, 120));
		Assert.Equal(title, PictResData.resData.title);
		Assert.Equal(size, PictResData.prs.Width);
		Assert.True(PictResData.resData.isClearable);
		Assert.Contains(server.Calls, c => c.EndsWith("PictlogicaPack.unity3d"));
		Assert.Empty(EngineLoop.Errors);
	}
}
