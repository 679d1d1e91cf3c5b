// The host console program: plays Unity's part (scenes, prefabs, frames) and stands in for the player's touches and the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start: `dotnet run --project example [-- --save DIR] [--data DIR] [--screenshots]`, then type commands
/// (click NAME[#k], draw X,Y X,Y ..., key K, hold K S, wait S, send OBJECT METHOD [ARG], scene NAME, screen, where NAME, quit).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string output = AppContext.BaseDirectory;
        string save = Path.Combine(output, "save"), data = Path.Combine(output, "Assets");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--screenshots") Scenes.screenshots = true;
            // The device's settings: a notched screen, and dashes shown on every level.
            else if (args[i] == "--notch") StartScene.GlobalConfig.IS_IPHONEX = true;
            else if (args[i] == "--tutorial") StartScene.GlobalConfig.NEED_SHOW_TUTORRIAL = true;
            else { Console.WriteLine("usage: example [--save DIR] [--data DIR] [--screenshots] [--notch] [--tutorial]"); return; }
        }
        Directory.CreateDirectory(save);
        Application.persistentDataPath = Path.GetFullPath(save);
        Application.dataPath = Path.GetFullPath(data);

        Host.Build(Prefabs.Build);
        Host.RegisterScene("Start", Scenes.StartScene);
        Host.RegisterScene("game", Scenes.GameScene);
        Host.RegisterScene("Demo", Scenes.DemoScene);
        Host.LoadFirstScene("Start");
        // The first frame, as the player sees the scene only once it has run (like `scene`).
        Host.Frame();

        string line;
        while (Host.Running && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "click":
                GameObject go = Find(w[1]);
                if (go == null) Console.WriteLine("error: no active object " + w[1]);
                else Host.Click(go);
                break;
            case "draw":
                Vector2[] points = w.Skip(1).Select(p => p.Split(','))
                    .Select(p => new Vector2(float.Parse(p[0]), float.Parse(p[1]))).ToArray();
                for (int i = 0; i < points.Length; i++)
                {
                    Input.mousePosition = Camera.main.WorldToScreenPoint(points[i]);
                    if (i == 0) Input.SetMouseButton(0, true);
                    Host.Frame();
                }
                Input.SetMouseButton(0, false);
                Host.Frame();
                break;
            case "key":
                Key(w[1], true);
                Host.Frame();
                Key(w[1], false);
                Host.Frame();
                break;
            case "hold":
                Key(w[1], true);
                Host.Wait(float.Parse(w[2]));
                Key(w[1], false);
                Host.Frame();
                break;
            case "wait":
                Host.Wait(float.Parse(w[1]));
                break;
            case "send":
                GameObject target = GameObject.Find(w[1]);
                if (target == null) Console.WriteLine("error: no active object " + w[1]);
                else if (w.Length > 3) target.SendMessage(w[2], string.Join(" ", w.Skip(3)));
                else target.SendMessage(w[2]);
                break;
            case "scene":
                // The load happens at the end of the first frame; the second is the scene's first.
                SceneManager.LoadScene(w[1]);
                Host.Frame();
                Host.Frame();
                break;
            case "where":
                GameObject found = Find(w[1]);
                if (found == null) Console.WriteLine("error: no active object " + w[1]);
                else Console.WriteLine(found.name + " at " + Place(found) + " scale " + found.transform.lossyScale.x.ToString("0.00"));
                break;
            case "screen":
                ShowScreen();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("error: unknown command " + w[0]);
                break;
        }
    }

    /// <summary>
    /// NAME is the first active object of that name; NAME#k the k-th (1-based), for copies of one prefab.
    /// </summary>
    static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#');
        if (hash < 0) return Host.Find(name);
        int k = int.Parse(name.Substring(hash + 1));
        name = name.Substring(0, hash);
        return Host.Objects().Where(o => o.activeInHierarchy && o.name == name).Skip(k - 1).FirstOrDefault();
    }

    static void Key(string key, bool down)
    {
        // Mouse0/Mouse1 are mouse buttons 0/1, as in Unity's KeyCode.
        Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true), down);
    }

    static void ShowScreen()
    {
        foreach (GameObject go in Host.Objects())
        {
            if (!go.activeInHierarchy) continue;
            Text text = go.GetComponent<Text>();
            if (text != null) Console.WriteLine("text " + go.name + ": " + text.text);
            Image image = go.GetComponent<Image>();
            if (image != null) Console.WriteLine("image " + go.name + ": " + SpriteName(image.sprite) + Size(image.rectTransform));
            Slider slider = go.GetComponent<Slider>();
            if (slider != null) Console.WriteLine("slider " + go.name + ": " + slider.value.ToString("0.##"));
            if (go.GetComponent<Character>() != null) Console.WriteLine("character " + go.name + ": " + Place(go));
            else if (go.GetComponent<Target>() != null) Console.WriteLine("target " + go.name + ": " + Place(go));
            else if (go.GetComponent<SpriteRenderer>() != null)
                Console.WriteLine("sprite " + go.name + ": " + SpriteName(go.GetComponent<SpriteRenderer>().sprite) + " " + Place(go));
            LineRenderer line = go.GetComponent<LineRenderer>();
            if (line != null) Console.WriteLine("line " + go.name + ": " + line.positionCount + " points " + Place(go));
            MeshFilter mesh = go.GetComponent<MeshFilter>();
            if (mesh != null && mesh.mesh != null)
                Console.WriteLine("mesh " + go.name + ": " + mesh.mesh.triangles.Length / 3 + " triangles " + Place(go));
        }
    }

    /// <summary>
    /// A sprite's name; a picture made at run time (a screenshot) has none and shows its size.
    /// </summary>
    static string SpriteName(Sprite sprite)
    {
        if (sprite == null) return "-";
        return sprite.name != "" ? sprite.name : "picture " + sprite.texture.width + "x" + sprite.texture.height;
    }

    static string Size(RectTransform rect)
    {
        return rect.sizeDelta.x > 1 ? " " + rect.sizeDelta.x + "x" + rect.sizeDelta.y : "";
    }

    static string Place(GameObject go)
    {
        Vector3 p = go.transform.position;
        // Adding 0.0 turns a rounded -0 into 0.
        return "(" + (Math.Round(p.x, 2) + 0.0).ToString("0.00") + ", " + (Math.Round(p.y, 2) + 0.0).ToString("0.00") + ")";
    }
}
