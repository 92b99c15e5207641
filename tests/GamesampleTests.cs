/*
 * Drives the gamesample scene through Session's commands and checks the printed screen. Each test
 * sets its input, runs one frame and matches the drawn textures and labels. Mouse and touch labels
 * turn the given y around within the 720-pixel-high picture. Pad buttons are mapped by the pad
 * name that is set.
 */
using Xunit;

// the gamesample scene: its pictures and the state of every input device
public class GamesampleTests : Session
{
	// what the scene shows with the input the commands set
	static string Sample(params string[] commands)
	{
		// The commands run before the frame, so that one frame picks up their input before the
		// screen is printed.
		Host.Scene("gamesample");
		Run(commands);
		return Run("frames 1", "screen");
	}

	[Fact]
	public void DrawsItsPicturesAndTheFrameRate() => Start(nameof(Pictures));

	static void Pictures()
	{
		string screen = Sample();
		Assert.Equal(new[] { "texture cggame/benchi rect=(0, 0, 1280, 720)", "texture cggame/twinmini_egao rect=(370, 0, 540, 720)" }, Lines(screen, "texture "));
		Assert.Single(Lines(screen, "label \"FPS = "));
	}

	[Fact]
	public void MouseButtonsShowTheirStateAndPosition() => Start(nameof(Mouse));

	static void Mouse()
	{
		// Mouse0, Mouse2 and Mouse1 show as L, C and R; the y shown is 720 minus the y given, so
		// 620 gives 100.
		string held = Sample("mouse 100 620", "hold Mouse0", "hold Mouse2");
		Assert.Single(Lines(held, "label \"MOUSE L:BEGAN x=100 y=100\""));
		Assert.Single(Lines(held, "label \"MOUSE R:NONE "));
		Assert.Single(Lines(held, "label \"MOUSE C:BEGAN x=100 y=100\""));
		string released = Run("release Mouse0", "hold Mouse1", "frames 1", "screen");
		Assert.Single(Lines(released, "label \"MOUSE L:NONE "));
		Assert.Single(Lines(released, "label \"MOUSE R:BEGAN x=100 y=100\""));
	}

	[Fact]
	public void TouchesShowTheirPhaseAndPosition() => Start(nameof(Touches));

	static void Touches()
	{
		// Two touches fill slots 0 and 1 in order, each y turned the same way: 20 gives 700 and 40
		// gives 680.
		string screen = Sample("touch 10 20 Began", "touch 30 40 Moved");
		Assert.Single(Lines(screen, "label \"TOUCH 0:BEGAN x=10 y=700\""));
		Assert.Single(Lines(screen, "label \"TOUCH 1:MOVED x=30 y=680\""));
		Assert.Single(Lines(screen, "label \"TOUCH 2:NONE "));
		// A touch command with no arguments leaves no touches, so slot 0 goes back to NONE.
		Assert.Single(Lines(Run("touch", "frames 1", "screen"), "label \"TOUCH 0:NONE "));
	}

	[Fact]
	public void DirectionsShowTheAxes() => Start(nameof(Directions));

	static void Directions()
	{
		Assert.Single(Lines(Sample("axis Horizontal -1"), "label \"↑:NONE ↓NONE ←BEGAN →NONE\""));
		Assert.Single(Lines(Run("axis Horizontal 0", "axis Vertical 1", "frames 1", "screen"), "label \"↑:BEGAN ↓NONE ←NONE →NONE\""));
	}

	[Fact]
	public void ButtonsAreMappedByThePadsName()
	{
		Start(nameof(HoriPad));
		Start(nameof(ElecomPad));
	}

	static void HoriPad()
	{
		// The same JoystickButton2 lights ○ under this pad name and × under the other one.
		string screen = Sample("pad HORI PAD 3 TURBO", "hold JoystickButton2");
		Assert.Single(Lines(screen, "label \"○(右の右側):BEGAN\""));
		Assert.Single(Lines(screen, "label \"×(右の下側):NONE\""));
	}

	static void ElecomPad()
	{
		string screen = Sample("pad JC-PS101U", "hold JoystickButton2");
		Assert.Single(Lines(screen, "label \"○(右の右側):NONE\""));
		Assert.Single(Lines(screen, "label \"×(右の下側):BEGAN\""));
	}

	[Fact]
	public void SticksShowTheirXAndY() => Start(nameof(Sticks));

	static void Sticks()
	{
		string screen = Sample("axis Horizontal -1", "axis Horizontal2 0.5", "axis Vertical2 -0.25");
		Assert.Single(Lines(screen, "label \"STICK L:BEGAN x=-1 y=0\""));
		Assert.Single(Lines(screen, "label \"STICK R:BEGAN x=0.5 y=-0.25\""));
	}
}
