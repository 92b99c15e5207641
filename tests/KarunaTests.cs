/*
 * Runs the engine scene with ScriptHisyo swapped for a plugin that drives ScriptConvKaruna, and
 * checks its scenario by the texts, quads and sounds printed. The helpers chain: Menu starts the
 * scene, Game leaves the first menu, Select reaches the choice, and Park or Home take one choice,
 * so each test starts from a known place.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// ScriptHisyo with ON_ScriptConvKaruna on: startPlugins and updatePlugins start and update ScriptConvKaruna
class KarunaPlugin : MonoBehaviour
{
	void Start()
	{
		ScriptConvKaruna.Start();
	}

	void Update()
	{
		ScriptConvKaruna.Update();
	}
}

// ScriptConvKaruna playing scenario/sinario: its menu, choices, flags and save slots
public class KarunaTests : Session
{
	const string FIRE = "press Fire1\nframes 40";
	const string MENU = "press Fire2\nframes 40";

	// the engine scene's components with the Karuna plugin in ScriptHisyo's place; the menu shows first
	static string Menu()
	{
		// Only ScriptHisyo is dropped from Host.ENGINE; the plugin is appended at the end, and 30
		// frames pass before the first screen.
		Host.Scene(Host.ENGINE.Where(t => t != typeof(ScriptHisyo)).Append(typeof(KarunaPlugin)).ToArray());
		return Run("frames 30", "screen");
	}

	// ゲームに戻る: the first message
	static string Game()
	{
		Menu();
		return Run(FIRE, "screen");
	}

	static string Select()
	{
		Game();
		// Three more Fire1 presses past the first message reach the question and its two choices.
		return Run(FIRE, FIRE, FIRE, "screen");
	}

	// the choice 公園へ行く, by the mouse
	static string Park()
	{
		Select();
		// Pointing at 400,455 puts the cursor over the first choice, as ChoiceByMouse checks by
		// its colour; the pointer then moves to 0,0 before the screen is taken.
		return Run("mouse 400 455", "frames 20", FIRE, "mouse 0 0", "frames 20", "screen");
	}

	// the choice 家に帰る, by the keys
	static string Home()
	{
		Select();
		// Two DOWN steps select the second choice, as ChoiceByKeys shows.
		return Run(DOWN, DOWN, FIRE, "screen");
	}

	[Fact]
	public void MenuShowsFirstAndGoesToTheGame() => Start(nameof(MenuFirst));

	static void MenuFirst()
	{
		string menu = Menu();
		// The 1280x720 quad is drawn while the menu is open and is gone once the game shows.
		Assert.Single(Lines(menu, "quad 1280,720 "));
		Assert.Equal(new[] { "カルナノード Unity v3", "http://novel-engine.example", "ゲームに戻る", "ゲーム保存", "続きから", "最初から" }, Texts(menu));
		string game = Run(FIRE, "screen");
		Assert.Empty(Lines(game, "quad 1280,720 "));
		Assert.Equal(new[] { "カルナの世界へようこそ。", "長いメッセージは十二文字", "ずつに分けて、何行かで表", "示されます。" }, Texts(game));
		Assert.Equal(new[] { "効果音が鳴りました。" }, Texts(Run(FIRE, "screen")));
	}

	[Fact]
	public void PicturesShowInTheThreeCharacterPlaces() => Start(nameof(Pictures));

	static void Pictures()
	{
		string game = Game();
		Assert.Single(Lines(game, "quad cgadv/bg1 "));
		float a = Field(Lines(game, "quad cgadv/chara_a ")[0], "pos")[0];
		float b = Field(Lines(game, "quad cgadv/chara_b ")[0], "pos")[0];
		float c = Field(Lines(game, "quad cgadv/chara_c ")[0], "pos")[0];
		Assert.True(b < a && a < c);
		// The x of chara_a's pos plus half its x scale lies within 0.1 of 0: a pos of -2 with a
		// scale of 4 gives 0.
		Assert.InRange(a + Field(Lines(game, "quad cgadv/chara_a ")[0], "scale")[0] / 2, -0.1f, 0.1f);
	}

	[Fact]
	public void SoundsPlayAndStop() => Start(nameof(Sounds));

	static void Sounds()
	{
		Assert.Equal(new[] { "sound sndbgm/bgm1 loop=true volume=1.00" }, Lines(Game(), "sound "));
		Assert.Equal(new[] { "sound sndbgm/bgm1 loop=true volume=1.00", "sound sndbgm/se1 loop=false volume=1.00" }, Lines(Run(FIRE, "screen"), "sound "));
		Assert.Empty(Lines(Run(FIRE, "screen"), "sound "));
	}

	[Fact]
	public void AChoiceByTheKeysJumpsToItsScene() => Start(nameof(ChoiceByKeys));

	static void ChoiceByKeys()
	{
		string select = Select();
		Assert.Equal(new[] { "どこへ行きますか？", "公園へ行く", "家に帰る" }, Texts(select));
		Assert.Equal(2, Lines(select, "quad 840,70 ").Length);
		string home = Run(DOWN, DOWN, FIRE, "screen");
		Assert.Equal(new[] { "家に帰りました。" }, Texts(home));
		// HAIKEI.CLEAR:0 clears the picture to a black screen
		Assert.Contains("color=(0.00, 0.00, 0.00, 1.00)", Lines(home, "quad 1280,720 ")[0]);
	}

	[Fact]
	public void AChoiceByTheMouseJumpsToItsScene() => Start(nameof(ChoiceByMouse));

	static void ChoiceByMouse()
	{
		Select();
		string over = Run("mouse 400 455", "frames 20", "screen");
		// The choice under the pointer is drawn in full yellow and the other at half, both at 0.75
		// alpha.
		Assert.Contains("color=(1.00, 1.00, 0.00, 0.75)", Lines(over, "quad 840,70 ")[0]);
		Assert.Contains("color=(0.50, 0.50, 0.00, 0.75)", Lines(over, "quad 840,70 ")[1]);
		string park = Run(FIRE, "screen");
		Assert.Equal(new[] { "公園に着きました。" }, Texts(park));
		Assert.Single(Lines(park, "quad cgadv/bg2 "));
	}

	[Fact]
	public void AFlagSetEarlierSendsIfToItsScene() => Start(nameof(FlagSet));

	static void FlagSet()
	{
		Park();
		Assert.Equal(new[] { "フラグに導かれてシーン４", "に来ました。" }, Texts(Run(FIRE, "screen")));
		// IF.FLAG16 goes on from scene 5's first message
		Assert.Equal(new[] { "シーン５です。次のファイ", "ルを読みます。" }, Texts(Run(FIRE, "screen")));
	}

	[Fact]
	public void AFlagLeftZeroDoesNotSendIfToItsScene() => Start(nameof(FlagZero));

	static void FlagZero()
	{
		Home();
		Assert.Equal(new[] { "フラグ５は０なので、その", "まま進みます。" }, Texts(Run(FIRE, "screen")));
		// IF.FLAG8's flag was copied from one set to 8: it goes on from scene 4's first message
		Assert.Equal(new[] { "フラグに導かれてシーン４", "に来ました。" }, Texts(Run(FIRE, "screen")));
	}

	[Fact]
	public void TheSecondFileIsRead() => Start(nameof(SecondFile));

	static void SecondFile()
	{
		Park();
		// scene 5 goes on with GOTO:6, the last line of its file
		string second = Run(FIRE, FIRE, FIRE, "screen");
		Assert.Equal(new[] { "二つ目のファイルを読み込", "みました。" }, Texts(second));
		Assert.Single(Lines(second, "quad cgadv/bg2 "));
	}

	[Fact]
	public void SavingIntoSlot2ShowsItsDateAndBookmark() => Start(nameof(Saves));

	static void Saves()
	{
		Park();
		Assert.Contains("ゲーム保存", Texts(Run(MENU, "screen")));
		// DOWN and FIRE pick ゲーム保存, then two DOWN steps and FIRE pick slot 2.
		string saved = Run(DOWN, FIRE, DOWN, DOWN, FIRE, "screen");
		Assert.Contains("保存しました", Texts(saved));
		// The fourth text is the slot line: the slot number 2, a two-digit number, a space, an
		// hh:mm time and the bookmark 公園.
		Assert.Matches(new Regex("^2:[0-9]{2} [0-9]{2}:[0-9]{2}公園$"), Texts(saved)[3]);
	}

	[Fact]
	public void ContinuingFromSlot2ComesBackToTheSavedSceneWithItsFlags() => Start(nameof(Continues));

	static void Continues()
	{
		Park();
		// Saves into slot 2 as Saves does, then the UP and FIRE steps leave the menus back to the
		// game.
		Run(MENU, DOWN, FIRE, DOWN, DOWN, FIRE, UP, UP, FIRE, UP, FIRE);
		// scene 4 sets flag 3 back to 0
		Assert.Equal(new[] { "フラグに導かれてシーン４", "に来ました。" }, Texts(Run(FIRE, "screen")));
		// Two DOWN steps and FIRE pick 続きから, and two more and FIRE pick slot 2; the park message
		// comes back, and the next Fire1 reaches scene 4 again, so the saved flags came back with
		// it.
		Assert.Equal(new[] { "公園に着きました。" }, Texts(Run(MENU, DOWN, DOWN, FIRE, DOWN, DOWN, FIRE, "screen")));
		Assert.Equal(new[] { "フラグに導かれてシーン４", "に来ました。" }, Texts(Run(FIRE, "screen")));
	}

	[Fact]
	public void StartingOverFromTheMenu() => Start(nameof(StartsOver));

	static void StartsOver()
	{
		Park();
		// Three DOWN steps reach 最初から, the fourth menu item.
		string start = Run(MENU, DOWN, DOWN, DOWN, FIRE, "screen");
		Assert.Equal(new[] { "カルナの世界へようこそ。", "長いメッセージは十二文字", "ずつに分けて、何行かで表", "示されます。" }, Texts(start));
		Assert.Single(Lines(start, "quad cgadv/bg1 "));
	}

	[Fact]
	public void AfterNoWaitTheMenuCannotSave() => Start(nameof(NoWait));

	static void NoWait()
	{
		Park();
		// Four more Fire1 presses move the scenario on, after which the menu offers no saving.
		Run(FIRE, FIRE, FIRE, FIRE);
		Assert.Contains("今は保存できません", Texts(Run(MENU, "screen")));
		// the mouse over it does not choose it
		Assert.DoesNotContain("ゲームをどこに保存しますか？", Texts(Run("mouse 400 515", "frames 20", FIRE, "screen")));
	}

	[Fact]
	public void ContinuingFromASlotNeverSavedStartsFromTheBeginning() => Start(nameof(ContinuesUnsaved));

	static void ContinuesUnsaved()
	{
		Park();
		// Two DOWN steps and FIRE pick 続きから, then one DOWN and FIRE pick slot 1, which was never
		// saved, so the scenario starts over.
		Assert.Equal(new[] { "カルナの世界へようこそ。", "長いメッセージは十二文字", "ずつに分けて、何行かで表", "示されます。" }, Texts(Run(MENU, DOWN, DOWN, FIRE, DOWN, FIRE, "screen")));
	}
}
