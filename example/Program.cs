// The host's part of the engine, which can't run here: loads a scene built by Scenes, then reads
// commands from standard input (key, wait, click, type, touch, show) until the input ends or the
// game quits.
// dotnet run --project example -- [0|1|2|wheel] [--api URL]
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        int api = Array.IndexOf(args, "--api");
        if (api >= 0)
        {
            Scenes.apiUrl = args[api + 1];
        }
        // Load calls buildScene, so it has to be set first.
        Host.buildScene = Scenes.Build;
        // The scene is the first argument that is neither a flag nor the --api value, so "-- 2
        // --api URL" loads "2"; with no such argument, "0" loads the menu.
        Host.Load(args.FirstOrDefault(a => !a.StartsWith("--") && a != Scenes.apiUrl) ?? "0");
        string line;
        // The loop ends at the end of input or once Application.Quit has set Host.quit.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // A failing command prints its exception's type and message, and the loop goes on
                // with the next line.
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    /// <summary>Runs one command line; the tests run them too.</summary>
    public static void Run(string line)
    {
        // The line splits into at most three words (command, target and the rest), so "click
        // Canvas Foo 3" keeps "Foo 3" together in w[2].
        string[] w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "key":
                // "key left,space 5" holds left and space for five steps; with no count it runs
                // one step.
                Steps(w.Length > 2 ? int.Parse(w[2]) : 1, w[1].Split(','));
                break;
            case "wait":
                Steps(int.Parse(w[1]));
                break;
            case "click":
                GameObject target = GameObject.Find(w[1]);
                string[] call = w[2].Split(' ', 2);
                // Only the first script on the object with a public method of that name is called;
                // call[1] is converted to each parameter's type, so a method without parameters
                // needs no argument.
                foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = script.GetType().GetMethod(call[0]);
                    if (m != null)
                    {
                        // DoNotWrapExceptions lets the script's own exception reach the catch in
                        // Main, instead of a TargetInvocationException.
                        m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Select(p => Convert.ChangeType(call[1], p.ParameterType)).ToArray(), null);
                        return;
                    }
                }
                throw new MissingMethodException(w[1] + " has no " + call[0]);
            case "type":
                GameObject.Find(w[1]).GetComponent<Text>().text = w.Length > 2 ? w[2] : "";
                break;
            case "touch":
                var kinds = new[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerEnter, EventTriggerType.PointerExit };
                // The number indexes triggersList, built as Left, Right, Jump, Attack, Dash, so
                // "touch 2 down" sends PointerDown to Jump; an unknown kind gives index -1 and
                // throws.
                GameObject.Find("Canvas").GetComponent<CanvasScript>().triggersList[int.Parse(w[1])].Execute(kinds[Array.IndexOf(new[] { "down", "up", "enter", "exit" }, w[2])], new BaseEventData());
                break;
            case "show":
                Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                foreach (GameObject o in Host.Active)
                {
                    // Each line adds the text in quotes, the sprite name in brackets, the material
                    // in braces and whether a button is interactable, wherever the object has
                    // these.
                    string text = o.GetComponent<Text>() is Text t ? " \"" + t.text + "\"" : "";
                    string sprite = o.GetComponent<Image>()?.sprite is Sprite s ? " [" + s.name + "]" : "";
                    string material = o.GetComponent<Renderer>()?.material is Material mat ? " {" + mat + "}" : "";
                    string button = o.GetComponent<Button>() is Button b ? (b.interactable ? " (interactable)" : " (not interactable)") : "";
                    Console.WriteLine("  " + o.name + " " + o.transform.position + text + sprite + material + button);
                }
                break;
        }
    }

    static void Steps(int count, params string[] keys)
    {
        // Stops early once the game quits, even in the middle of a count.
        for (int i = 0; i < count && !Host.quit; i++)
        {
            Host.Step(keys);
        }
    }
}
