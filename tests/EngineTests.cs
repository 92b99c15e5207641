using Xunit;

// the engine's own layers: its start, ScriptUtility's rules and ScriptModelData
public class EngineTests : Session
{
	[Fact]
	public void EngineSceneStartsAndShowsTheFirstMessage() => Start(nameof(FirstMessage));

	static void FirstMessage()
	{
		Host.Scene(string.Empty);
		string screen = Run("frames 240", "screen");
		Assert.Single(Lines(screen, "quad cg/bg_room "));
		Assert.Single(Lines(screen, "quad system/msgwindow "));
		Assert.Equal(new[] { "朝の部屋で目が覚めました。" }, Texts(screen));
	}

	[Fact]
	public void HalfWidthCountingAndSubstrings()
	{
		Assert.Equal(6, ScriptUtility.getLengthHalf("aｱあ漢"));
		Assert.Equal("10 13:27", ScriptUtility.getSubstringHalf("2026/12/10 13:27:31", 8, 8));
		Assert.Equal("う", ScriptUtility.getSubstringHalf("あいう", 3, 14));
		Assert.Equal(string.Empty, ScriptUtility.getSubstringHalf("公園", 8, 8));
	}

	[Fact]
	public void PagesAreCutByFullWidthCharacters()
	{
		Assert.Equal(new[] { "ab", "", "", "" }, ScriptUtility.getTextPage("ab", 12));
		string line = "０１２３４５６７８９０１";
		Assert.Equal(new[] { line, line, "end", "" }, ScriptUtility.getTextPage(line + line + "end", 12));
		Assert.Equal(new[] { new string('a', 24), "b", "", "" }, ScriptUtility.getTextPage(new string('a', 24) + "b", 12));
		Assert.Equal(5, ScriptUtility.getTextPage(line + line + line + line + "x", 12).Length);
	}

	[Fact]
	public void ScoresAreZeroPaddedAndColoursRead()
	{
		Assert.Equal("007", ScriptUtility.getScoreString(7, 3));
		Assert.Equal("32000", ScriptUtility.getScoreString(32000, 5));
		UnityEngine.Color c = ScriptUtility.getHtmlColortoCOLOR("#FF8000");
		Assert.Equal(new[] { 1f, 128 / 255f, 0f, 1f }, new[] { c.r, c.g, c.b, c.a });
		Assert.Equal("SCENE:1", ScriptUtility.delEnter("SCENE:1\r\n"));
	}

	[Fact]
	public void ModelDataPlacesAModelWhereItWasAsked() => Start(nameof(PlacesModel));

	static void PlacesModel()
	{
		Host.Scene(string.Empty);
		Run("frames 1");
		ScriptModelData.showModelData(0, "model/testmodel", 1f, 2f, 3f, 0f, 90f, 0f, 2f, 2f, 2f);
		Assert.Equal(new[] { 1f, 2f, 3f }, new[] { ScriptModelData.getX(0), ScriptModelData.getY(0), ScriptModelData.getZ(0) });
		Assert.Equal(0.7071f, ScriptModelData.getRotY(0), 3);
		Assert.Equal(new[] { 2f, 2f }, new[] { ScriptModelData.getScaleX(0), ScriptModelData.getScaleY(0) });
		Assert.Equal("model/testmodel", ScriptModelData.getName(0));
	}
}
