using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as a phone runs it: the host, the game and the engine stand-in loaded afresh (so no
// static state is left from another test), saved data in its own folder, then typed commands.
public sealed class Phone
{
    private sealed class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }

        protected override Assembly Load(AssemblyName name) =>
            name.Name is "example" or "Game" or "Stubs" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
    }

    // Every phone's saved data lies in one folder of this test run, removed when the run ends.
    private static readonly string runFolder = Path.Combine(Path.GetTempPath(), "phones-" + Environment.ProcessId);

    static Phone() => AppDomain.CurrentDomain.ProcessExit += (_, _) => { if (Directory.Exists(runFolder)) Directory.Delete(runFolder, true); };

    private readonly Context context = new Context();
    private readonly MethodInfo execute;
    public readonly string dataDir;

    // env: AD_LIST_URL, INSTALLED_APPS, RANDOM_SEED; dataDir: a folder kept from an earlier start;
    // levelString: what the LevelCreation scene is given to rebuild.
    public Phone(string scene = "Hads", string dataDir = null, string levelString = null, params (string name, string value)[] env)
    {
        this.dataDir = dataDir ?? Path.Combine(runFolder, Guid.NewGuid().ToString("N"));
        var vars = new Dictionary<string, string> { ["GAME_DATA"] = this.dataDir, ["AD_LIST_URL"] = null, ["INSTALLED_APPS"] = null, ["RANDOM_SEED"] = "7", ["LEVEL_STRING"] = null };
        foreach (var (name, value) in env) vars[name] = value;
        foreach (var v in vars) Environment.SetEnvironmentVariable(v.Key, v.Value);
        Type host = context.LoadFromAssemblyName(new AssemblyName("example")).GetType("Host");
        execute = host.GetMethod("Execute");
        Capture(() => host.GetMethod("Boot").Invoke(null, new object[] { scene, levelString }));
    }

    public string Output { get; private set; } = "";

    // Runs the commands and gives what the game printed meanwhile.
    public string Run(params string[] commands) =>
        Capture(() => { foreach (string c in commands) execute.Invoke(null, new object[] { c }); });

    private string Capture(Action action)
    {
        TextWriter console = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(console); }
        Output += writer.ToString();
        return writer.ToString();
    }

    private Type Type(string name) => context.LoadFromAssemblyName(new AssemblyName(name.StartsWith("UnityEngine") || name.StartsWith("CodeStage") ? "Stubs" : "Game")).GetType(name, true);

    // A test's own call into the phone: a static method of a game or stand-in type.
    public object Call(string type, string method, params object[] args) => Type(type).GetMethod(method, Array.ConvertAll(args, a => a.GetType())).Invoke(null, args);

    public void Set(string type, string field, object value) => Type(type).GetField(field).SetValue(null, value);

    public string Pref(string key) => (string)Call("CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs", "GetString", key, "");
    public int PrefInt(string key) => (int)Call("CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs", "GetInt", key, 0);
}
