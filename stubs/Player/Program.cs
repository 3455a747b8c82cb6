// Stand-in for the host's part of the Unity player: the start scene's GameApplication object, the frame loop,
// and the player's touches, clicks and keys read as commands from standard input. `--data DIR` sets the persistent data folder,
// `--platform NAME` the platform the player was built for (a RuntimePlatform name, e.g. IPhonePlayer).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    const float FrameTime = 1f / 30f;
    static readonly Stopwatch clock = Stopwatch.StartNew();

    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        int d = Array.IndexOf(args, "--data");
        if (d >= 0 && d + 1 < args.Length) Application.persistentDataPath = args[d + 1];
        int p = Array.IndexOf(args, "--platform");
        if (p >= 0 && p + 1 < args.Length) Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[p + 1]);
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        new GameObject("GameApplication").AddComponent<GameApplication>();

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (true)
        {
            Frame();
            string command;
            if (lines.TryTake(out command))
            {
                if (!Run(command.Trim())) break;
            }
            else if (lines.IsCompleted) break;
        }
        return 0;
    }

    static void Frame()
    {
        PlayerLoop.RunFrame(FrameTime);
        Thread.Sleep(Math.Max(0, (int)(FrameTime * 1000) - (int)(clock.ElapsedMilliseconds % 33)));
    }

    static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)(seconds / FrameTime)); i++) Frame();
    }

    static bool Run(string command)
    {
        if (command.Length == 0 || command.StartsWith("#")) return true;
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "wait": Wait(Number(words[1])); break;
                case "show": Show(); break;
                case "click": InFrame(command, () => Click(Find(words[1]))); break;
                case "type": InFrame(command, () => Type(Find(words[1]), command.Substring(command.IndexOf(words[1]) + words[1].Length).Trim())); break;
                case "tap": InFrame(command, () => Tap(words)); break;
                case "drag": Drag(Find(words[1]), Number(words[2]), Number(words[3])); break;
                case "key": Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words.Length > 2 ? Number(words[2]) : FrameTime); break;
                default: Console.WriteLine("? unknown command: " + words[0]); break;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("? " + command + ": " + ex.Message);
        }
        return true;
    }

    // Input arrives inside a frame, as the EventSystem and gestures deliver it: what it destroys goes at that frame's end.
    static void InFrame(string command, Action input)
    {
        PlayerLoop.Post(() => { try { input(); } catch (Exception ex) { Console.WriteLine("? " + command + ": " + ex.Message); } });
        Frame();
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // An active GameObject by name or by the end of its path (a/b/c), UI first; a leading / starts the path at a root (/a/b).
    static GameObject Find(string name)
    {
        bool rooted = name.StartsWith("/");
        string[] parts = name.TrimStart('/').Split('/');
        foreach (GameObject go in ActiveObjects(Canvases()).Concat(ActiveObjects(Roots())))
        {
            Transform t = go.transform;
            int i = parts.Length - 1;
            while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
            if (i < 0 && (!rooted || t == null)) return go;
        }
        throw new ArgumentException("no active object " + name);
    }

    static IEnumerable<GameObject> Canvases()
    {
        return UnityEngine.Object.FindObjectsOfType<Canvas>().Select(c => c.gameObject).Where(g => g.transform.parent == null || g.transform.parent.GetComponentInParent<Canvas>() == null);
    }

    static IEnumerable<GameObject> Roots()
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
    }

    static IEnumerable<GameObject> ActiveObjects(IEnumerable<GameObject> roots)
    {
        foreach (GameObject root in roots)
        {
            if (!root.activeSelf) continue;
            yield return root;
            foreach (Transform child in root.transform)
            {
                foreach (GameObject go in ActiveObjects(new[] { child.gameObject })) yield return go;
            }
        }
    }

    static string Path(GameObject go)
    {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }

    static string Text(GameObject go)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            PropertyInfo p = c.GetType().GetProperty("text", typeof(string));
            if (p != null) return (string)p.GetValue(c);
        }
        return null;
    }

    static void Show()
    {
        foreach (GameObject go in ActiveObjects(Canvases()))
        {
            string text = Text(go);
            var toggle = go.GetComponent<UnityEngine.UI.Toggle>();
            var slider = go.GetComponent<UnityEngine.UI.Slider>();
            string kind = go.GetComponent<UnityEngine.UI.Button>() != null ? " [button]" : toggle != null ? (toggle.isOn ? " [x]" : " [ ]")
                : slider != null ? string.Format(CultureInfo.InvariantCulture, " [{0:0.00}]", slider.value) : "";
            // What the world-space UI is drawn over (a name above an actor) is seen by where it is.
            Canvas canvas = go.GetComponentInParent<Canvas>();
            string at = canvas != null && canvas.renderMode == RenderMode.WorldSpace ? string.Format(CultureInfo.InvariantCulture, " at ({0:0.0}, {1:0.0}, {2:0.0})", go.transform.position.x, go.transform.position.y, go.transform.position.z) : "";
            // A model in a panel's preview is seen in the colours set on its material (a tinted garment).
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer != null && renderer.sharedMaterial != null)
                foreach (string name in renderer.sharedMaterial.GetPropertyNames(MaterialPropertyType.Vector))
                {
                    Color c = renderer.sharedMaterial.GetColor(name);
                    kind += string.Format(CultureInfo.InvariantCulture, " {0} ({1:0.00}, {2:0.00}, {3:0.00})", name, c.r, c.g, c.b);
                }
            if (text != null || kind.Length > 0) Console.WriteLine(Path(go) + kind + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"") + at);
        }
    }

    static void Click(GameObject go)
    {
        EventSystem.current.pointerOverGameObject = go;
        // The click reaches only this object's own pointer-click handlers, since
        // ExecuteEvents.Execute does not walk up to a parent. The Unity player's input module
        // sends a click to the nearest ancestor that handles it, so here the name given must be
        // the object that carries the handler (the button, not its label).
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        EventSystem.current.pointerOverGameObject = null;
    }

    static void Type(GameObject go, string text)
    {
        // A drop-down's option is chosen by its text.
        var dropdown = go.GetComponent<UnityEngine.UI.Dropdown>();
        if (dropdown != null)
        {
            dropdown.value = dropdown.options.IndexOf(dropdown.options.First(o => o.text == text));
            return;
        }
        var input = go.GetComponent<UnityEngine.UI.InputField>();
        if (input != null)
        {
            input.text = text;
            input.onEndEdit.Invoke(input.text);
            return;
        }
        var tmp = go.GetComponent<TMPro.TMP_InputField>();
        tmp.text = text;
        tmp.onEndEdit.Invoke(tmp.text);
    }

    static Vector2 ScreenPoint(GameObject go)
    {
        Camera camera = Camera.main;
        return camera != null && go.GetComponentInParent<Canvas>() == null ? (Vector2)camera.WorldToScreenPoint(go.transform.position) : new Vector2(Screen.width / 2, Screen.height / 2);
    }

    static void Tap(string[] words)
    {
        var tap = GameApplication.Instance.gestures.GetComponent<TapRecognizer>();
        if (words.Length > 2) tap.Raise(new Vector2(Number(words[1]), Number(words[2])));
        else
        {
            GameObject go = Find(words[1]);
            tap.Raise(ScreenPoint(go), go);
        }
    }

    static void Drag(GameObject go, float dx, float dy)
    {
        var drag = GameApplication.Instance.gestures.GetComponent<DragRecognizer>();
        Vector2 start = ScreenPoint(go);
        const int steps = 5;
        // The pointer follows the finger; it is over a UI object where the drag starts on one, then over the scene.
        Input.mousePosition = start;
        EventSystem.current.pointerOverGameObject = go.GetComponentInParent<Canvas>() != null ? go : null;
        drag.Raise(GestureRecognitionState.Started, start, go);
        EventSystem.current.pointerOverGameObject = null;
        // A UI object dragged gets the EventSystem's drag events too (a joystick).
        bool ui = go.GetComponentInParent<Canvas>() != null;
        if (ui) ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = start }, ExecuteEvents.beginDragHandler);
        for (int i = 1; i <= steps; i++)
        {
            Frame();
            Input.mousePosition = start + new Vector2(dx, dy) * i / steps;
            drag.Raise(i == steps ? GestureRecognitionState.Ended : GestureRecognitionState.InProgress, Input.mousePosition, go);
            if (ui) ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = Input.mousePosition, delta = new Vector2(dx, dy) / steps }, ExecuteEvents.dragHandler);
        }
        if (ui) ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = Input.mousePosition }, ExecuteEvents.endDragHandler);
    }
}
