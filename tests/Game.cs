// Runs the game as the console player joins it: the player's scene table, a fresh engine and game state per test,
// PlayerPrefs in a temporary file and the server stand-in in-process on loopback.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    public readonly GameServer Server;
    readonly string FPrefs = Path.GetTempFileName();

    public Game(string scene = "Title", bool server = true)
    {
        File.WriteAllText(FPrefs, "{}");
        Engine.Output = Console.WriteLine;
        Environment.SetEnvironmentVariable("UNITY_PREFS", FPrefs);
        int port = FreePort();
        Environment.SetEnvironmentVariable("UNITY_HOSTS", GameServer.PublicHost + "=127.0.0.1:" + port);
        Server = new GameServer(port);
        if (server) Server.Start();
        Restart();
        if (scene != null) Player.Start(scene);
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // A new start of the game process: no objects, the game's and the plug-ins' statics as at load, PlayerPrefs
    // read from the file. .NET runs a type's static initialiser once, so the first values are kept and restored.
    static List<(FieldInfo, object)> FStatics;

    public static void Restart()
    {
        Engine.Reset();
        Scenes.Install();
        PlayerPrefs.Reload();
        if (FStatics == null)
        {
            FStatics = new List<(FieldInfo, object)>();
            IEnumerable<Type> types = typeof(TTitle_Manger).Assembly.GetTypes()
                .Concat(typeof(Engine).Assembly.GetTypes().Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")))
                .Where(t => !t.IsGenericTypeDefinition);
            foreach (Type t in types)
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) FStatics.Add((f, f.GetValue(null)));
            }
        }
        foreach ((FieldInfo f, object first) in FStatics)
        {
            object v = first;
            if (first is Array a) v = a.Clone();
            else if (first is ICollection) v = Activator.CreateInstance(first.GetType());
            f.SetValue(null, v);
        }
    }

    // An object by name or path, without making a placeholder.
    public static GameObject Find(string name)
    {
        return Engine.AllObjects().FirstOrDefault(g => g.name == name || Engine.PathOf(g.transform) == name || Engine.PathOf(g.transform).EndsWith("/" + name));
    }
    public static bool Active(string name) { GameObject g = Find(name); return g != null && g.activeInHierarchy; }
    public static string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

    // Carries out a player command; a command that finds nothing to act on fails the test.
    public void Do(string command)
    {
        string result = Player.Command(command);
        Assert.True(result == null, result);
    }
    public string Screen { get { return Player.Show(); } }

    // Runs frames until the condition holds (at most the given simulated seconds).
    public bool Until(Func<bool> done, float seconds = 10)
    {
        for (int i = 0; i < seconds * 30 && !done(); i++) Engine.Step();
        return done();
    }

    // Every test also fails on an exception that the game's code threw in a frame.
    public void Dispose()
    {
        string[] errors = Engine.Errors.ToArray();
        Server.Stop();
        Engine.Reset();
        File.Delete(FPrefs);
        Assert.True(errors.Length == 0, string.Join("\n", errors));
    }
}
