using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

// the engine keeps its state in statics, as Unity scripts do: each start of the player runs in a new copy of the program
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Session : IDisposable
{
	/// <summary>
	/// A new file per test, so saved games never carry over from another test.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid() + ".json");

	public Session()
	{
		// Set before any start, so every start within this test uses the same file.
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
	}

	public void Dispose()
	{
		// Deleting a file that was never written does not throw.
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS", null);
	}

	// runs the static method body of this test class in a new start of the player; PlayerPrefs last between starts
	protected void Start(string body)
	{
		// A new load context per start gives new copies of Program and Tests, so their statics
		// begin again.
		Context context = new Context();
		try
		{
			// The method is taken from the copy of this class in the new context. It must be
			// static, non-public and take no arguments.
			context.LoadFromAssemblyName(GetType().Assembly.GetName()).GetType(GetType().FullName).GetMethod(body, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
		}
		catch (TargetInvocationException e)
		{
			// Rethrown with its own stack, so an assertion fails as itself and not as a
			// TargetInvocationException.
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}

	class Context : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string own = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			// Null lets the default context supply everything else, such as xUnit, so Assert stays
			// shared.
			return name.Name == "Program" || name.Name == "Tests" ? LoadFromAssemblyPath(own) : null;
		}
	}

	// the start's commands, as a user types them; what they print
	protected static string Run(params string[] commands)
	{
		string printed = string.Empty;
		// One argument may hold several commands split at '\n', as NEXT does.
		foreach (string c in commands.SelectMany(c => c.Split('\n')))
		{
			printed += Host.Command(c);
		}
		return printed;
	}

	// the lines of a screen that begin with kind and name, as "quad cg/bg_room" or "text \"おしまい"
	protected static string[] Lines(string screen, string start)
	{
		return screen.Split('\n').Where(l => l.StartsWith(start)).ToArray();
	}

	// the numbers of a field of a printed line, as pos=(x, y, z) or volume=V
	protected static float[] Field(string line, string name)
	{
		// The name's length plus 2 skips the space and '='. Everything up to the first ')' is
		// kept, so pos=(640, 360, 0) gives 640, 360, 0 and volume=0.5 gives 0.5.
		string v = line.Substring(line.IndexOf(" " + name + "=") + name.Length + 2).Split(')')[0].TrimStart('(');
		// The invariant culture reads '.' as the decimal point whatever the machine's locale.
		return v.Split(", ").Select(n => float.Parse(n.Split(' ')[0], CultureInfo.InvariantCulture)).ToArray();
	}

	// the strings of the texts shown, each once (a message's text also has its shadow)
	protected static string[] Texts(string screen)
	{
		return Lines(screen, "text ").Select(l => l.Split('"')[1]).Distinct().ToArray();
	}

	protected const string NEXT = "press Fire1\nframes 300";

	// the engine scene, played to the message of the given Fire1 press (0: the first message)
	protected static string Play(int presses)
	{
		Host.Scene(string.Empty);
		Run("frames 60");
		for (int i = 0; i < presses; i++)
		{
			Run(NEXT);
		}
		return Run("screen");
	}

	protected static string Axis(string name, int value)
	{
		// The axis is held for one frame and then set back to 0, so it counts as a single step.
		return "axis " + name + " " + value + "\nframes 1\naxis " + name + " 0\nframes 20";
	}

	// the cursor down and up in a menu or a choice
	protected static readonly string DOWN = Axis("Vertical", -1);
	protected static readonly string UP = Axis("Vertical", 1);
}
