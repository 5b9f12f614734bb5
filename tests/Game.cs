// Helpers: the event service stand-in on a loopback port, and the example's scenes and commands.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// Built on first use and then shared by every test in the run; port 0 leaves the choice of a
    /// free port to the system, and the address it got is read back once the app has started.
    /// </summary>
    static readonly Lazy<string> service = new Lazy<string>(() =>
    {
        var app = EventService.Build(new[] { "--urls", "http://127.0.0.1:0" });
        app.StartAsync().Wait();
        return app.Urls.First();
    });

    public static string Api => service.Value;

    /// <summary>Loads a scene of the example against the service stand-in, then runs the commands.</summary>
    public static void Load(string scene, params string[] commands)
    {
        Scenes.apiUrl = Api;
        Host.buildScene = Scenes.Build;
        // Cleared on each load so that a quit from an earlier test does not carry into this one.
        Host.quit = false;
        Host.Load(scene);
        Run(commands);
    }

    /// <summary>An empty scene for objects of the test's own.</summary>
    public static void Empty()
    {
        Host.buildScene = _ => { };
        Host.Load("test");
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    public static string Output(params string[] commands)
    {
        // The console is restored in finally, so a failing command does not leave later output
        // captured.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Until(Func<bool> done, int steps = 1000)
    {
        // done is checked before each step, so no step runs when it already holds; with steps =
        // 300 the check after the 300th step fails if done is still false.
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < steps, "not done after " + steps + " steps");
            Host.Step();
        }
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    public static Vector3 Position(string name) => Find(name).transform.position;

    public static JsonElement Participant(string id)
    {
        // Blocks on the request; the event code in the path is the one InEvent stores.
        string json = new HttpClient().GetStringAsync(Api + "/Game-Events/5J2019DiaInternacionalMedioAmbiente/Participants/" + id).Result;
        return JsonDocument.Parse(json).RootElement;
    }
}
