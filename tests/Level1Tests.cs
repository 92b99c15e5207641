/*
 * Plays the engine scene through Session.Play, which waits 60 frames and then makes the given
 * number of Fire1 presses, each followed by 300 frames. Each test checks a ScriptLevel1 effect by
 * what the screen prints. Timing is tested by taking screens a set number of frames apart: partial
 * text, alpha or volume midway, then the settled value.
 */
using System.Linq;
using Xunit;

// ScriptLevel1 playing the shipped scenario/scenario through the start
public class Level1Tests : Session
{
	[Fact]
	public void MessageTypesOutAndWrapsInItsWindow() => Start(nameof(TypesOutAndWraps));

	static void TypesOutAndWraps()
	{
		Play(0);
		// At 20 frames in, the text is a prefix of fewer than 10 characters; 200 more frames let
		// it finish and wrap.
		string typing = Run("press Fire1", "frames 20", "screen");
		string whole = Run("frames 200", "screen");
		string message = "二番目のメッセージです。長い文章は、メッセージウィンドウの幅で折り返して次の行に続きます。";
		Assert.Single(Texts(typing));
		Assert.StartsWith(Texts(typing)[0], message);
		Assert.True(Texts(typing)[0].Length < 10);
		string[] lines = Texts(whole);
		Assert.Equal(2, lines.Length);
		Assert.Equal(message, lines[0] + lines[1]);
		// the msgtext row is 1120 pixels wide: 56 half-width characters
		Assert.All(lines, l => Assert.True(ScriptUtility.getLengthHalf(l) <= 56));
		// The second line's y is lower than the first's, so wrapped lines step downward.
		Assert.True(Field(Lines(whole, "text \"" + lines[1])[0], "pos")[1] < Field(Lines(whole, "text \"" + lines[0])[0], "pos")[1]);
	}

	[Fact]
	public void Fire1WhileTypingShowsWholeThenGoesOnWithAdd() => Start(nameof(Fire1ShowsWhole));

	static void Fire1ShowsWhole()
	{
		Play(0);
		Run("press Fire1", "frames 15");
		// A second Fire1 15 frames into typing shows the whole message at once, wrapped as in
		// TypesOutAndWraps.
		string whole = Run("press Fire1", "screen");
		Assert.Equal(new[] { "二番目のメッセージです。長い文章は、メッセージウィンドウ", "の幅で折り返して次の行に続きます。" }, Texts(whole));
		// A Fire1 once the message is whole adds the next line under it, and the earlier two lines
		// stay.
		string added = Run("frames 20", "press Fire1", "frames 100", "screen");
		Assert.Equal(new[] { "二番目のメッセージです。長い文章は、メッセージウィンドウ", "の幅で折り返して次の行に続きます。", "続けて、一行を書き足します。" }, Texts(added));
	}

	[Fact]
	public void IndicatorShowsAndPulsesAtMessageEnd() => Start(nameof(Indicator));

	static void Indicator()
	{
		Assert.Single(Lines(Play(0), "quad system/msgwait "));
		Assert.Empty(Lines(Run("press Fire1", "frames 10", "screen"), "quad system/msgwait "));
		// Two alphas taken 3 frames apart differ, so the indicator keeps pulsing; the check allows
		// 0.45 to 1.05.
		float a1 = Field(Lines(Run("frames 200", "screen"), "quad system/msgwait ")[0], "color")[3];
		float a2 = Field(Lines(Run("frames 3", "screen"), "quad system/msgwait ")[0], "color")[3];
		Assert.NotEqual(a1, a2);
		Assert.InRange(a2, 0.45f, 1.05f);
	}

	[Fact]
	public void CharacterShowsWithVoiceAndBlinks() => Start(nameof(Blinks));

	static void Blinks()
	{
		string screen = Play(3);
		Assert.Single(Lines(screen, "quad cg/chara_body "));
		Assert.Single(Lines(screen, "quad cg/chara_eye1 "));
		Assert.Single(Lines(screen, "quad cg/chara_mouth1 "));
		Assert.Empty(Lines(screen, "quad cg/chara_eye2 "));
		Assert.Single(Lines(screen, "sound voice/voice01 loop=false"));
		bool blinked = false;
		// Up to 300 frames are tried; a blink is a frame with eye1 gone and exactly one of eye2 or
		// eye3 drawn.
		for (int i = 0; i < 300 && !blinked; i++)
		{
			string frame = Run("frames 1", "screen");
			blinked = Lines(frame, "quad cg/chara_eye1 ").Length == 0 && Lines(frame, "quad cg/chara_eye2 ").Length + Lines(frame, "quad cg/chara_eye3 ").Length == 1;
		}
		Assert.True(blinked);
	}

	[Fact]
	public void FadeInShowsThenCrossFadesOverAPicture() => Start(nameof(FadeIn));

	static void FadeIn()
	{
		Play(3);
		// At 30 frames into the fade, ev_flash is partly see-through, between 0.05 and 0.6 alpha,
		// and it reaches 1 after 100 more frames.
		float rising = Field(Lines(Run("press Fire1", "frames 30", "screen"), "quad cg/ev_flash ")[0], "color")[3];
		Assert.InRange(rising, 0.05f, 0.6f);
		Assert.Equal(1f, Field(Lines(Run("frames 100", "screen"), "quad cg/ev_flash ")[0], "color")[3]);
		Run(NEXT);
		string fading = Run("press Fire1", "frames 30", "screen");
		// During the cross-fade the old bg_room fades over a fully drawn bg_park, which is the
		// only one left once the fade ends.
		Assert.InRange(Field(Lines(fading, "quad cg/bg_room ")[0], "color")[3], 0.4f, 0.95f);
		Assert.Equal(1f, Field(Lines(fading, "quad cg/bg_park ")[0], "color")[3]);
		string faded = Run("frames 100", "screen");
		Assert.Empty(Lines(faded, "quad cg/bg_room "));
		Assert.Single(Lines(faded, "quad cg/bg_park "));
	}

	[Fact]
	public void BgmLoopsAndSoundsFadeInAndOut() => Start(nameof(Sounds));

	static void Sounds()
	{
		Assert.Single(Lines(Play(6), "sound sound/bgm_main loop=true volume=1.00"));
		// The rain sound fades in: between 0.1 and 0.5 volume at 30 frames, then looping at 1
		// after 100 more.
		float rising = Field(Lines(Run("press Fire1", "frames 30", "screen"), "sound sound/se_rain ")[0], "volume")[0];
		Assert.InRange(rising, 0.1f, 0.5f);
		Assert.Single(Lines(Run("frames 100", "screen"), "sound sound/se_rain loop=true volume=1.00"));
		// The next press fades bgm_main out: 0.6 to 0.9 after 30 frames, lower after 60 more, and
		// gone 60 frames later.
		float falling = Field(Lines(Run("press Fire1", "frames 30", "screen"), "sound sound/bgm_main ")[0], "volume")[0];
		Assert.InRange(falling, 0.6f, 0.9f);
		Assert.True(Field(Lines(Run("frames 60", "screen"), "sound sound/bgm_main ")[0], "volume")[0] < falling);
		Assert.Empty(Lines(Run("frames 60", "screen"), "sound sound/bgm_main "));
	}

	[Fact]
	public void WaitHoldsThenGoesOnByItself() => Start(nameof(Wait));

	static void Wait()
	{
		Play(8);
		Assert.Equal("音楽が静かに消えていきます。", Texts(Run("press Fire1", "frames 100", "screen"))[0]);
		// No press is made here; the message after the wait shows within 40 more frames.
		Assert.StartsWith("二秒待", Texts(Run("frames 40", "screen"))[0]);
	}

	[Fact]
	public void MoveSkipsToItsAnchor() => Start(nameof(Move));

	static void Move()
	{
		Assert.Equal(new[] { "移動の先のアンカーに来ました。" }, Texts(Play(10)));
		Assert.Equal(new[] { "おしまい。" }, Texts(Run(NEXT, "screen")));
	}

	[Fact]
	public void JumpOrMouse2HidesAndShowsTheMessageWindow() => Start(nameof(HideWindow));

	static void HideWindow()
	{
		Play(0);
		string hidden = Run("press Jump", "frames 5", "screen");
		Assert.Empty(Lines(hidden, "quad system/msgwindow "));
		Assert.Empty(Lines(hidden, "quad system/msgwait "));
		Assert.Empty(Texts(hidden));
		// Mouse2 brings back the window with the same message.
		string shown = Run("frames 20", "press Mouse2", "frames 5", "screen");
		Assert.Single(Lines(shown, "quad system/msgwindow "));
		Assert.Equal(new[] { "朝の部屋で目が覚めました。" }, Texts(shown));
	}

	[Fact]
	public void ScrollWheelAdvances() => Start(nameof(ScrollWheel));

	static void ScrollWheel()
	{
		Play(0);
		// The wheel is held at -1 for 30 frames and then released; it reaches the second message
		// but not the one with the character.
		string screen = Run("axis Mouse ScrollWheel -1", "frames 30", "axis Mouse ScrollWheel 0", "frames 1", "screen");
		Assert.Equal("二番目のメッセージです。長い文章は、メッセージウィンドウ", Texts(screen)[0]);
		Assert.Empty(Lines(screen, "quad cg/chara_body "));
	}

	[Fact]
	public void LeftWhileReadingAdvancesFaster() => Start(nameof(FastForward));

	static void FastForward()
	{
		Play(0);
		// Holding Horizontal at -1 with the same wheel input goes past the second message to the
		// one that shows chara_body.
		string screen = Run("axis Mouse ScrollWheel -1", "axis Horizontal -1", "frames 30", "axis Mouse ScrollWheel 0", "frames 1", "screen");
		Assert.Single(Lines(screen, "quad cg/chara_body "));
		Assert.DoesNotContain("二番目のメッセージです。長い文章は、メッセージウィンドウ", Texts(screen));
	}

	[Fact]
	public void AFaultyLineIsSkippedAndTheScenarioGoesOn() => Start(nameof(FaultyLine));

	static void FaultyLine()
	{
		Play(0);
		// the tests' scenario/blankline has a blank line between its two messages
		ScriptLevel1.readScenario("scenario/blankline");
		ScriptLevel1.runScenario(string.Empty);
		Assert.Equal(new[] { "一行目です。" }, Texts(Run("frames 100", "screen")));
		// The second message needs two NEXT presses and still shows.
		Assert.Equal(new[] { "二行目です。" }, Texts(Run(NEXT, NEXT, "screen")));
	}
}
