using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game as the example starts it, in a load context of its own, so that each is
/// a new run of the program (every static fresh) that sees only what the last run saved in its
/// prefs file. Commands go in as the example reads them; stand-ins' lines and the screen come out.
/// </summary>
public sealed class Play {
    static readonly string dir = Path.GetDirectoryName(typeof(Play).Assembly.Location);
    readonly Assembly[] assemblies;
    readonly dynamic game;
    readonly StringWriter output = new StringWriter();
    public readonly string prefs;

    class Context : AssemblyLoadContext {
        public Context() : base(true) { }
        protected override Assembly Load(AssemblyName name) =>
            name.Name is "example" or "stubs" or "Assembly-CSharp" ? LoadFromAssemblyPath(Path.Combine(dir, name.Name + ".dll")) : null;
    }

    /// <summary>A saved state: "key=value" lines as PlayerPrefs keeps them.</summary>
    public static string Saved(params string[] lines) {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, lines);
        return path;
    }

    public Play(string prefs = null) {
        this.prefs = prefs ?? Saved();
        Context context = new Context();
        Assembly example = context.LoadFromAssemblyName(new AssemblyName("example"));
        assemblies = new[] { example, context.LoadFromAssemblyName(new AssemblyName("stubs")), context.LoadFromAssemblyName(new AssemblyName("Assembly-CSharp")) };
        Console.SetOut(output);
        game = Activator.CreateInstance(example.GetType("Game"), this.prefs);
    }

    Type Type(string name) => assemblies.Select(a => a.GetType(name)).First(t => t != null);

    /// <summary>What was printed since the last call, then the screen after the command.</summary>
    public string Do(string command) {
        Console.SetOut(output);
        string screen = game.Do(command);
        return Printed() + screen;
    }

    public string Printed() {
        string s = output.ToString();
        output.GetStringBuilder().Clear();
        return s;
    }

    public dynamic Data => Type("GameData").GetMethod("getInstance").Invoke(null, null);
    public dynamic Find(string name) => Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { name });
    public dynamic Balloon => Find("balloon");

    public dynamic[] All(string typeName) => ((Array)Type("UnityEngine.Object").GetMethod("FindObjectsOfType")
        .MakeGenericMethod(Type(typeName)).Invoke(null, null)).Cast<dynamic>().ToArray();

    /// <summary>The component of that type on the object.</summary>
    public dynamic Get(dynamic gameObject, string typeName) =>
        Type("UnityEngine.GameObject").GetMethod("GetComponent").MakeGenericMethod(Type(typeName)).Invoke(gameObject, null);

    public void SetStatic(string typeName, string field, object value) => Type(typeName).GetField(field).SetValue(null, value);
    public dynamic Vector(float x, float y, float z) => Activator.CreateInstance(Type("UnityEngine.Vector3"), x, y, z);

    /// <summary>One finger on the screen in that phase, X pixels across, halfway up.</summary>
    public void Touch(string phase, float x) {
        Type touch = Type("UnityEngine.Touch");
        object t = Activator.CreateInstance(touch);
        touch.GetField("phase").SetValue(t, Enum.Parse(Type("UnityEngine.TouchPhase"), phase));
        touch.GetField("position").SetValue(t, Activator.CreateInstance(Type("UnityEngine.Vector2"), x, 960f));
        Array touches = Array.CreateInstance(touch, 1);
        touches.SetValue(t, 0);
        SetStatic("UnityEngine.Input", "touches", touches);
    }

    public void Teleport(float x, float y) => Balloon.transform.position = Vector(x, y, 0);

    /// <summary>The obstacles' kinds and places, in the order they were laid.</summary>
    public string Layout() => string.Join(";", All("ObstacleScript").Select(o => $"{o.gameObject.name}@{o.transform.position}"));
}
