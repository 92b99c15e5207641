/*
 * Opens ScriptSystemMenu over a playing ScriptLevel1 scene and checks the cursor, the save and
 * load menus, and the data they keep. MENU, SAVE1 and Load build key sequences from Fire2, Fire1
 * and DOWN. CursorAt matches the ♥ cursor's y to an item label's y. Session keeps PlayerPrefs in
 * one file per test, so a save made in one Start can be loaded in the next.
 */
using System.Collections;
using System.Linq;
using Xunit;

// ScriptSystemMenu over ScriptLevel1: system/systemmenu's menus, saving and loading through ScriptSaveData
public class SystemMenuTests : Session
{
	const string MENU = "press Fire2\nframes 70";
	const string FIRE = "press Fire1\nframes 20";
	/// <summary>
	/// Opens the menu, moves to セーブ, opens it, and saves into the first slot under the cursor.
	/// </summary>
	static readonly string SAVE1 = MENU + "\n" + DOWN + "\n" + FIRE + "\n" + FIRE;

	static string Load(int slot)
	{
		// Two DOWN steps and FIRE open ロード; each slot after the first adds one DOWN, so slot 2
		// adds one and slot 1 none.
		string load = MENU + "\n" + DOWN + "\n" + DOWN + "\n" + FIRE;
		for (int i = 1; i < slot; i++)
		{
			load += "\n" + DOWN;
		}
		return Run(load, FIRE, "frames 200", "screen");
	}

	// the cursor ♥ stands at the height of the label of its item
	static void CursorAt(string screen, string label)
	{
		Assert.Equal(Field(Lines(screen, "text \"" + label + "\"")[0], "pos")[1], Field(Lines(screen, "text \"♥\"")[0], "pos")[1]);
	}

	[Fact]
	public void Fire2OpensTheMenuWithItsCursorOnTheFirstItem() => Start(nameof(Opens));

	static void Opens()
	{
		Play(0);
		string menu = Run(MENU, "screen");
		Assert.Single(Lines(menu, "quad 1280,720 "));
		Assert.Equal(new[] { "朝の部屋で目が覚めました。", "ゲームに戻る", "セーブ", "ロード", "データ初期化", "♥" }, Texts(menu));
		CursorAt(menu, "ゲームに戻る");
	}

	[Fact]
	public void CursorMovesSkippingEmptyItemsAndWrapping() => Start(nameof(Moves));

	static void Moves()
	{
		Play(0);
		Run(MENU);
		CursorAt(Run(DOWN, "screen"), "セーブ");
		// press [2] moves down like DOWN and [8] moves up; from データ初期化, DOWN wraps to the first
		// item and UP wraps back.
		CursorAt(Run("press [2]", "frames 20", "screen"), "ロード");
		CursorAt(Run("press [2]", "frames 20", "screen"), "データ初期化");
		CursorAt(Run(DOWN, "screen"), "ゲームに戻る");
		CursorAt(Run(UP, "screen"), "データ初期化");
		CursorAt(Run("press [8]", "frames 20", "screen"), "ロード");
	}

	[Fact]
	public void MouseOverAnItemMovesTheCursor() => Start(nameof(Mouse));

	static void Mouse()
	{
		Play(0);
		Run(MENU);
		// The pointer at 500,452 lies over the ロード label.
		CursorAt(Run("mouse 500 452", "frames 5", "screen"), "ロード");
	}

	[Fact]
	public void SavingReturnsToTheSaveMenuAndFire2GoesBackToTheGame() => Start(nameof(Saves));

	static void Saves()
	{
		Play(3);
		string saveMenu = Run(SAVE1, "frames 60", "screen");
		Assert.Contains("スロット1に保存", Texts(saveMenu));
		Assert.Contains("戻る", Texts(saveMenu));
		CursorAt(saveMenu, "スロット1に保存");
		string game = Run("press Fire2", "frames 30", "screen");
		Assert.Empty(Lines(game, "quad 1280,720 "));
		Assert.Equal(new[] { "こんにちは。今日はいい天気ですね。" }, Texts(game));
		Assert.Single(Lines(Run(FIRE, "screen"), "quad cg/ev_flash "));
	}

	[Fact]
	public void LoadingBringsBackTheSavedMessageAndPictures() => Start(nameof(Loads));

	static void Loads()
	{
		Play(3);
		// The save is made at message 3 and two more messages pass before loading, so the load
		// must bring back the earlier screen.
		Run(SAVE1, "press Fire2", "frames 30", NEXT, NEXT);
		string loaded = Load(1);
		Assert.Equal(new[] { "こんにちは。今日はいい天気ですね。" }, Texts(loaded));
		Assert.Single(Lines(loaded, "quad cg/chara_body "));
		Assert.Single(Lines(loaded, "quad cg/bg_room "));
		Assert.Empty(Lines(loaded, "quad cg/ev_flash "));
		Assert.Empty(Lines(loaded, "quad 1280,720 "));
		Assert.Single(Lines(Run(NEXT, "screen"), "quad cg/ev_flash "));
	}

	[Fact]
	public void LoadingASaveMadeAfterAnAnchorComesBackToIt() => Start(nameof(LoadsAfterAnchor));

	static void LoadsAfterAnchor()
	{
		Play(10);
		Run(SAVE1, "press Fire2", "frames 30", NEXT);
		Assert.Equal(new[] { "移動の先のアンカーに来ました。" }, Texts(Load(1)));
		Assert.Equal(new[] { "おしまい。" }, Texts(Run(NEXT, "screen")));
	}

	[Fact]
	public void ASmallerSaveLeavesNoEntriesOfTheOneBefore() => Start(nameof(SmallerSave));

	static void SmallerSave()
	{
		Play(0);
		// Three entries are saved, then one; loading must give only the newer save's key.
		ScriptSaveData.setHashtable(0, new Hashtable { { "a", "1" }, { "b", "2" }, { "c", "3" } });
		ScriptSaveData.saveAll();
		ScriptSaveData.setHashtable(0, new Hashtable { { "a", "1" } });
		ScriptSaveData.saveAll();
		ScriptSaveData.loadAll();
		Assert.Equal(new object[] { "a" }, ScriptSaveData.getHashtable(0).Keys.Cast<object>().ToArray());
	}

	[Fact]
	public void ASavedGameLoadsAfterQuittingAndStartingAgain()
	{
		// Each Start is a new run of the program, and PlayerPrefs carry the save from the first to
		// the second.
		Start(nameof(SaveAndQuit));
		Start(nameof(LoadAfterRestart));
	}

	static void SaveAndQuit()
	{
		Play(3);
		Run(SAVE1);
		Host.Quit();
	}

	static void LoadAfterRestart()
	{
		Play(1);
		string loaded = Load(1);
		Assert.Equal(new[] { "こんにちは。今日はいい天気ですね。" }, Texts(loaded));
		Assert.Single(Lines(loaded, "quad cg/chara_body "));
	}

	[Fact]
	public void InitialisingDataThenLoadingStartsFromTheBeginning() => Start(nameof(Initialises));

	static void Initialises()
	{
		Play(3);
		// UP from the first item wraps to データ初期化, and FIRE initialises the data and closes the
		// menu.
		Run(SAVE1, "press Fire2", "frames 30", MENU, UP, FIRE, "frames 60");
		Assert.Empty(Lines(Run("screen"), "quad 1280,720 "));
		// a save into slot 2 keeps slot 1 initialised
		Run(MENU, DOWN, FIRE, DOWN, FIRE, "press Fire2", "frames 30");
		string loaded = Load(1);
		Assert.Equal(new[] { "朝の部屋で目が覚めました。" }, Texts(loaded));
		Assert.Empty(Lines(loaded, "quad cg/chara_body "));
	}

	[Fact]
	public void LoadingASlotNeverSavedStartsFromTheBeginning() => Start(nameof(LoadsUnsaved));

	static void LoadsUnsaved()
	{
		Play(3);
		// Slot 2 was never saved in this test's prefs, so loading it starts from the first
		// message.
		Assert.Equal(new[] { "朝の部屋で目が覚めました。" }, Texts(Load(2)));
	}
}
