// Runs the game from its start in a fresh load of its assemblies (so every static starts anew), on a data
// root of its own, and drives it with the player's commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
	static readonly string binDir = Path.GetDirectoryName(typeof(GameRun).Assembly.Location);
	readonly AssemblyLoadContext context;
	readonly Assembly game, engine;
	readonly StringWriter output = new StringWriter();
	public readonly string Root;

	// Starts the game at scene 0 (or the named scene) on a new data root; prepare fills the root first.
	// The shipped projects (StreamingAssets/NewProjectSystem) are copied only when asked for.
	public GameRun(Action<string> prepare = null, string scene = null, bool shippedProjects = false)
	{
		Root = Path.Combine(Path.GetTempPath(), "gamerun-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(Root, "Assets"));
		CopyDir(Path.Combine(RepoDir(), "Assets"), Path.Combine(Root, "Assets"));
		if (!shippedProjects) Directory.Delete(Path.Combine(Root, "Assets/StreamingAssets/NewProjectSystem"), true);
		prepare?.Invoke(Root);
		context = new AssemblyLoadContext("game-" + Guid.NewGuid().ToString("N"), true);
		engine = context.LoadFromAssemblyPath(Path.Combine(binDir, "UnityEngine.dll"));
		game = context.LoadFromAssemblyPath(Path.Combine(binDir, "Game.dll"));
		Type app = engine.GetType("UnityEngine.Application");
		app.GetField("DataRoot").SetValue(null, Root);
		Player.GetField("Output").SetValue(null, output);
		game.GetType("Program").GetMethod("Setup").Invoke(null, null);
		int index = scene == null ? 0 : (int)Call(Player, "SceneIndex", scene);
		Call(Player, "LoadNow", index);
		Call(Player, "Run", 0.1f);
	}

	public Type Player { get { return engine.GetType("UnityEngine.Player"); } }
	public Type GameType(string name) { return game.GetType(name) ?? engine.GetType(name); }

	public object Instance(string type) { return GameType(type).GetField("instance").GetValue(null); }
	public object Get(object o, string field) { return o.GetType().GetField(field).GetValue(o); }

	public static object Call(Type type, string method, params object[] args)
	{
		MethodInfo m = type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.First(x => x.Name == method && x.GetParameters().Length == args.Length && x.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(b => b));
		try { return m.Invoke(null, args); }
		catch (TargetInvocationException ex) { throw ex.InnerException; }
	}

	// Runs a command; returns what it printed.
	public string Do(string command)
	{
		output.GetStringBuilder().Clear();
		Call(Player, "Execute", command);
		return output.ToString();
	}

	public string Look() { return Do("look"); }

	public string Errors { get { return string.Join("\n", (System.Collections.Generic.List<string>)Player.GetField("Errors").GetValue(null)); } }

	public string Data(string relative) { return Path.Combine(Root, "Assets", relative); }

	public static string RepoDir()
	{
		string dir = binDir;
		while (dir != null && !File.Exists(Path.Combine(dir, "README.md"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	public static void CopyDir(string from, string to)
	{
		if (!Directory.Exists(from)) return;
		foreach (string d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories)) Directory.CreateDirectory(d.Replace(from, to));
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) File.Copy(f, f.Replace(from, to), true);
	}

	// The shipped DefaultScene with a title written in (none when title is null).
	public static string Scene(string title, string dictNodes = "{}")
	{
		string json = File.ReadAllText(Path.Combine(RepoDir(), "Assets/Resources/DefaultScene.json")).Replace("\"dictNodes\": {}", "\"dictNodes\": " + dictNodes);
		return title == null ? json : json.Replace("\"name\": \"\"", "\"name\": \"\", \"title\": \"" + title + "\"");
	}

	// Writes a project folder with its info file and the scene files given as name, JSON, name, JSON...
	public static void WriteProject(string root, string folder, string title, string initial, string variables, params string[] scenes)
	{
		string dir = Path.Combine(root, "Assets/StreamingAssets/NewProjectSystem", folder);
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "00_" + folder.Substring(3) + ".json"),
			"{\"title\":\"" + title + "\",\"description\":\"\",\"initial_scene\":\"" + initial + "\",\"last_edit\":\"Never\",\"published\":\"false\"" +
			(variables == null ? "" : ",\"variables\":[" + variables + "]") + "}");
		for (int i = 0; i + 1 < scenes.Length; i += 2) File.WriteAllText(Path.Combine(dir, scenes[i] + ".json"), scenes[i + 1]);
	}

	public void Dispose()
	{
		try { Directory.Delete(Root, true); } catch (IOException) { }
	}
}
