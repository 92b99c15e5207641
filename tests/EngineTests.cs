/*
 * Checks the engine both as a running scene and as plain functions. Scene tests pass a static
 * method's name to Start. That method builds a scene with Host.Scene or Play, then drives it with
 * host commands such as "frames N" and reads the printed "screen". Lines and Texts pick out parts
 * of that print. The ScriptUtility tests call its static methods directly, with no scene.
 */
using Xunit;

// the engine's own layers: its start, ScriptUtility's rules and ScriptModelData
public class EngineTests : Session
{
	[Fact]
	public void EngineSceneStartsAndShowsTheFirstMessage() => Start(nameof(FirstMessage));

	static void FirstMessage()
	{
		Host.Scene(string.Empty);
		// At the stub's fixed 60 frames a second, this is four seconds of play before the screen
		// is printed.
		string screen = Run("frames 240", "screen");
		Assert.Single(Lines(screen, "quad cg/bg_room "));
		Assert.Single(Lines(screen, "quad system/msgwindow "));
		Assert.Equal(new[] { "朝の部屋で目が覚めました。" }, Texts(screen));
	}

	[Fact]
	public void HalfWidthCountingAndSubstrings()
	{
		Assert.Equal(6, ScriptUtility.getLengthHalf("aｱあ漢"));
		// The input is all ASCII, so units 8 to 15 are just characters 8 to 15.
		Assert.Equal("10 13:27", ScriptUtility.getSubstringHalf("2026/12/10 13:27:31", 8, 8));
		Assert.Equal("う", ScriptUtility.getSubstringHalf("あいう", 3, 14));
		// "公園" is only 4 units wide, so nothing lies at or after unit 8.
		Assert.Equal(string.Empty, ScriptUtility.getSubstringHalf("公園", 8, 8));
	}

	[Fact]
	public void PagesAreCutByFullWidthCharacters()
	{
		Assert.Equal(new[] { "ab", "", "", "" }, ScriptUtility.getTextPage("ab", 12));
		string line = "０１２３４５６７８９０１";
		// Each full-width digit counts 2, so twelve of them fill a 24-unit line exactly and "end"
		// starts the third line.
		Assert.Equal(new[] { line, line, "end", "" }, ScriptUtility.getTextPage(line + line + "end", 12));
		Assert.Equal(new[] { new string('a', 24), "b", "", "" }, ScriptUtility.getTextPage(new string('a', 24) + "b", 12));
		// Four full lines plus "x" give five, above the minimum of four.
		Assert.Equal(5, ScriptUtility.getTextPage(line + line + line + line + "x", 12).Length);
	}

	[Fact]
	public void ScoresAreZeroPaddedAndColoursRead()
	{
		Assert.Equal("007", ScriptUtility.getScoreString(7, 3));
		Assert.Equal("32000", ScriptUtility.getScoreString(32000, 5));
		UnityEngine.Color c = ScriptUtility.getHtmlColortoCOLOR("#FF8000");
		// 0x80 is 128, so green reads as 128/255.
		Assert.Equal(new[] { 1f, 128 / 255f, 0f, 1f }, new[] { c.r, c.g, c.b, c.a });
		Assert.Equal("SCENE:1", ScriptUtility.delEnter("SCENE:1\r\n"));
	}

	[Fact]
	public void ModelDataPlacesAModelWhereItWasAsked() => Start(nameof(PlacesModel));

	static void PlacesModel()
	{
		Host.Scene(string.Empty);
		Run("frames 1");
		ScriptModelData.showModelData(0, "model/testmodel", 1f, 2f, 3f, 45f, 90f, 0f, 2f, 2f, 2f);
		Assert.Equal(new[] { 1f, 2f, 3f }, new[] { ScriptModelData.getX(0), ScriptModelData.getY(0), ScriptModelData.getZ(0) });
		// the rotation reads back in degrees, as it was set
		Assert.Equal(45f, ScriptModelData.getRotX(0), 3);
		// Y is compared to three decimal places too, because the angles come back through a
		// quaternion with float rounding.
		Assert.Equal(90f, ScriptModelData.getRotY(0), 3);
		Assert.Equal(new[] { 2f, 2f }, new[] { ScriptModelData.getScaleX(0), ScriptModelData.getScaleY(0) });
		Assert.Equal("model/testmodel", ScriptModelData.getName(0));
	}

	[Fact]
	public void FindNameGivesMinusOneForANameNoObjectHas() => Start(nameof(FindsNames));

	static void FindsNames()
	{
		Host.Scene(new[] { typeof(ScriptObject) });
		Run("frames 1");
		// newObj hands back the new object's index, and findName must return that same index.
		int i = ScriptObject.newObj();
		ScriptObject.setName(i, "someone");
		Assert.Equal(i, ScriptObject.findName("someone"));
		Assert.Equal(-1, ScriptObject.findName("nobody"));
	}

	// what a window shows of moji, laid out as the scenario's message
	static string Window(int msgwid, string moji)
	{
		// Drawing the window right after setting its text, then running one frame, makes the
		// following screen print show this message.
		ScriptHisyo.showMsgW(msgwid, 66, 80, 520, 1120, 170);
		ScriptHisyo.setTextMsgW(msgwid, moji, 1);
		ScriptMsgWindow.drawAllMesW(msgwid);
		return Run("frames 1", "screen");
	}

	[Fact]
	public void AnUnclosedTagOrRubiWithoutRtDoesNotStopTheMessage() => Start(nameof(Tags));

	static void Tags()
	{
		Play(0);
		// The text before an unclosed '<' must still be shown.
		Assert.Contains("閉じない", Texts(Window(0, "閉じない<タグ")));
		Assert.Contains("漢字", Texts(Window(0, "<rubi>漢字")));
	}

	[Fact]
	public void AFullWindowKeepsItsTenLines() => Start(nameof(FullWindow));

	static void FullWindow()
	{
		Play(0);
		// ten lines and their shadows
		Assert.Equal(20, Lines(Window(19, new string('あ', 400)), "text \"あ").Length);
		// The window is already full, so this line must not appear even after 60 more frames.
		ScriptHisyo.addTextMsgW(19, "もう一行", 1);
		Assert.DoesNotContain("もう一行", Texts(Run("frames 60", "screen")));
	}

	[Fact]
	public void TextsOfOneFontKeepTheirOwnColours() => Start(nameof(Colours));

	static void Colours()
	{
		Play(0);
		ScriptHisyo.showText(590, 100, 100, "赤", 0xFF0000);
		ScriptHisyo.showText(591, 100, 200, "緑", 0x00FF00);
		string screen = Run("frames 1", "screen");
		// Both texts use one font whose material is shared, so each renderer has to draw with its
		// own copy for red and green to differ.
		Assert.Contains("color=(1.00, 0.00, 0.00, 1.00)", Lines(screen, "text \"赤\"")[0]);
		Assert.Contains("color=(0.00, 1.00, 0.00, 1.00)", Lines(screen, "text \"緑\"")[0]);
	}

	[Fact]
	public void CGLayersRunningOutOfObjectsOrSharingAPicture() => Start(nameof(CGObjects));

	static void CGObjects()
	{
		Play(0);
		// Thirty rectangle layers, 500 to 529, are expected to use up the CG objects, so the
		// picture on layer 600 gets index -1.
		for (int layer = 500; layer < 530; layer++)
		{
			ScriptCGLayer.showRectLayer(layer, 0, 0, 10, 10);
		}
		ScriptHisyo.showCGLayer("cg/bg_park", 600, 640, 720);
		Assert.Equal(-1, ScriptCGLayer.getCGLayerIdx(600));
		// a picture shown on a second layer is that layer's too
		ScriptCGLayer.hideCGLayer(500);
		ScriptHisyo.showCGLayer("testcg", 601, 640, 720);
		ScriptHisyo.showCGLayer("testcg", 602, 640, 720);
		// Hiding layer 500 frees one object, so both layers must share that one index rather than
		// get -1.
		Assert.Equal(ScriptCGLayer.getCGLayerIdx(601), ScriptCGLayer.getCGLayerIdx(602));
		Assert.NotEqual(-1, ScriptCGLayer.getCGLayerIdx(602));
	}
}
