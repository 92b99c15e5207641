// The start: a stand-in for the host that Unity's player would be. It sets up a scene as Unity's scene file would,
// runs its frames, and reads one command a line from standard input (README.md lists them); at the end the player quits.
// `screen` prints what the last frame shows, as no renderer is here.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	// the engine scene's Main Camera: each component's Start relies on the ones before it
	public static Type[] ENGINE
	{
		get
		{
			return new Type[] { typeof(ScriptObject), typeof(ScriptText), typeof(ScriptMsgWindow), typeof(ScriptCGLayer), typeof(ScriptLight),
				typeof(ScriptAudioSource), typeof(ScriptModelData), typeof(ScriptPlane), typeof(ScriptController), typeof(ScriptSaveData), typeof(ScriptHisyo) };
		}
	}

	static void Main(string[] args)
	{
		Scene(args.Length > 0 ? args[0] : string.Empty);
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null)
		{
			Console.Write(Command(line));
		}
		Quit();
	}

	// the gamesample scene by its name, else the engine scene
	public static void Scene(string name)
	{
		Scene(name == "gamesample" ? new Type[] { typeof(gamesample) } : ENGINE);
	}

	public static void Scene(Type[] components)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GameObject camera = new GameObject();
		camera.name = "Main Camera";
		camera.tag = "MainCamera";
		camera.AddComponent(typeof(Camera));
		foreach (Type t in components)
		{
			camera.AddComponent(t);
		}
	}

	public static void Quit()
	{
		PlayerPrefs.Save();
	}

	// one frame: Start before a script's first Update, then every Update, then OnGUI to repaint
	static void Frame()
	{
		foreach (MonoBehaviour b in Live().Where(b => !b.started))
		{
			b.started = true;
			b.Message("Start");
		}
		foreach (MonoBehaviour b in Live().Where(b => b.started))
		{
			b.Message("Update");
		}
		GUI.drawn.Clear();
		Event.current = new Event { type = EventType.Repaint };
		foreach (MonoBehaviour b in Live().Where(b => b.started))
		{
			b.Message("OnGUI");
		}
		Input.EndFrame();
	}

	static MonoBehaviour[] Live()
	{
		return MonoBehaviour.all.Where(b => b.gameObject.activeInHierarchy).ToArray();
	}

	public static string Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = string.Join(" ", w.Skip(1));
		switch (w.Length == 0 ? string.Empty : w[0])
		{
			case "":
				break;
			case "frames":
				for (int i = int.Parse(w[1]); 0 < i; i--)
				{
					Frame();
				}
				break;
			case "press":
				// The input is held for one frame and released in the next, so two frames pass.
				Input.held.Add(rest);
				Frame();
				Input.held.Remove(rest);
				Frame();
				break;
			case "hold":
				Input.held.Add(rest);
				break;
			case "release":
				Input.held.Remove(rest);
				break;
			case "axis":
				Input.axes[string.Join(" ", w.Skip(1).Take(w.Length - 2))] = float.Parse(w[w.Length - 1]);
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f);
				break;
			case "touch":
				if (w.Length == 1)
				{
					Input.touches.Clear();
				}
				else
				{
					Input.touches.Add(new Touch { position = new Vector2(float.Parse(w[1]), float.Parse(w[2])), phase = Enum.Parse<TouchPhase>(w[3]) });
				}
				break;
			case "pad":
				Input.pads.Add(rest);
				break;
			case "screen":
				return Print();
			default:
				return "unknown command: " + line + "\n";
		}
		return string.Empty;
	}

	// what the last frame shows, one line each, its kind first
	static string Print()
	{
		StringBuilder s = new StringBuilder();
		GameObject[] shown = GameObject.all.Where(g => g.activeInHierarchy).ToArray();
		foreach (GameObject g in shown)
		{
			MeshFilter f = g.Get<MeshFilter>();
			MeshRenderer r = g.Get<MeshRenderer>();
			if (f != null && f.sharedMesh != null && r != null)
			{
				s.Append("quad " + g.name + " pos=" + Vec(g.transform.position) + " scale=" + Vec(g.transform.lossyScale) + " color=" + Col(r.drawn.color) + "\n");
			}
		}
		foreach (GameObject g in shown)
		{
			TextMesh t = g.Get<TextMesh>();
			if (t != null && t.text != string.Empty)
			{
				s.Append("text \"" + t.text + "\" pos=" + Vec(g.transform.position) + " color=" + Col(g.Get<MeshRenderer>().drawn.color) + "\n");
			}
		}
		foreach (string d in GUI.drawn)
		{
			s.Append(d + "\n");
		}
		foreach (GameObject g in shown)
		{
			AudioSource a = g.Get<AudioSource>();
			if (a != null && a.clip != null)
			{
				s.Append("sound " + a.clip.name + " loop=" + (a.loop ? "true" : "false") + " volume=" + a.volume.ToString("0.00") + "\n");
			}
		}
		return s.ToString();
	}

	static string Vec(Vector3 v)
	{
		return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
	}

	static string Col(Color c)
	{
		return string.Format("({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", c.r, c.g, c.b, c.a);
	}
}
