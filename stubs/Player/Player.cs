// Stand-in for the Unity player: loads the scenes that Scenes.cs builds in code, takes one typed
// command a line and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Menu");
        string line;
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>
    /// Registers the scenes and prefabs, loads the scene and runs its first frame.
    /// </summary>
    public static void Start(string scene)
    {
        Scenes.Register();
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>
    /// Runs one command: click NAME, tap X Z, drag X Z DX DZ, key K, wait S, show or quit. False
    /// on quit.
    /// </summary>
    public static bool Run(string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        try
        {
            switch (a[0])
            {
                case "click":
                    var button = Engine.objects.FirstOrDefault(go => go.name == a[1] && go.activeInHierarchy && go.GetComponent<Button>() != null);
                    if (button == null)
                    {
                        Console.WriteLine("no active button " + a[1]);
                        return true;
                    }
                    button.GetComponent<Button>().onClick.Invoke();
                    Engine.Step();
                    break;
                case "tap":
                    Mouse(F(1), F(2), 0, 0, false);
                    break;
                case "drag":
                    Mouse(F(1), F(2), F(3), F(4), true);
                    break;
                case "key":
                    Input.SetFrame(false, false, false, Input.mousePosition, 0, 0, Enum.Parse<KeyCode>(a[1]));
                    Engine.Step();
                    break;
                case "wait":
                    for (int i = (int)Math.Round(F(1) / Time.fixedDeltaTime); i > 0; i--) Engine.Step();
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("commands: click NAME, tap X Z, drag X Z DX DZ, key K, wait S, show, quit");
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return true;
    }

    /// <summary>
    /// A press over the world point x, z, a move of dx, dz when dragging, and a release.
    /// </summary>
    static void Mouse(float x, float z, float dx, float dz, bool drag)
    {
        var p = Camera.main == null ? Vector3.zero : Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
        Input.SetFrame(true, true, false, p, 0, 0, KeyCode.None);
        Engine.Step();
        if (drag)
        {
            Input.SetFrame(false, true, false, p, dx, dz, KeyCode.None);
            Engine.Step();
        }
        Input.SetFrame(false, false, true, p, 0, 0, KeyCode.None);
        Engine.Step();
    }

    /// <summary>
    /// The scene's name, then every active button, every visible text and every object with a
    /// collider; colours that are not white are given.
    /// </summary>
    public static string Show()
    {
        var sb = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (var go in Engine.objects.Where(go => go.activeInHierarchy && Visible(go.transform)))
        {
            var image = go.GetComponent<Image>();
            string colour = image != null && !image.color.Equals(Color.white) ? " " + image.color : "";
            if (go.GetComponent<Button>() != null) sb.AppendLine("button " + go.name + colour);
            var text = go.GetComponent<Text>();
            if (text != null) sb.AppendLine(go.name + ": " + text.text + (text.color.Equals(Color.white) ? "" : " " + text.color));
            var collider = go.GetComponent<Collider>();
            if (collider != null && collider.enabled)
            {
                sb.AppendLine("object " + go.name + " (" + (go.tag != "Untagged" ? go.tag : "layer " + go.layer) + ") " + go.transform.position + colour);
            }
        }
        return sb.ToString();
    }

    static bool Visible(Transform t) => t == null || (t.localScale.x != 0 && Visible(t.parent));
}
