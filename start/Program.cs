/*
 * The program's start: fills the engine's scene table (Scenes.cs), loads Main_Landing and runs the frame loop,
 * taking one typed action from standard input between frames:
 *   click <obj>              a button's click (a toggle without a button flips)
 *   type <obj> [text]        sets an input field's text and ends the edit
 *   toggle <obj> on|off      sets a toggle
 *   slide <obj> <value>      sets a slider
 *   wait <seconds> [obj]     runs frames for that long, or until the object is shown ("timeout <obj>" if not)
 *   show                     prints the scene, the mixer and the active objects with their texts, inputs, switches and
 *                            pictures ([image <width>x<height> #<mean colour RRGGBB>]; not the blank 1-pixel ones)
 *   quit                     ends, as does the end of input or Application.Quit
 * <obj> is an object's name or its path ("LoginPage/SignInDialog/OkButton"); "<obj>#n" is the n-th one shown. Settings,
 * from key=value arguments or the environment: host=<ServerHost name> (SOLVOZO_HOST, default Localhost), port=<n>
 * (SOLVOZO_PORT, default 9933), prefs=<folder for saved preferences> (UNITY_PERSISTENT_DATA_PATH).
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using NewCardGame;
using SolvoZo.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SolvoZo.Start
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string Setting(string key, string env) => args.Select(a => a.Split('=', 2)).Where(a => a[0] == key).Select(a => a[1]).FirstOrDefault() ?? Environment.GetEnvironmentVariable(env);
            var prefs = Setting("prefs", "UNITY_PERSISTENT_DATA_PATH");
            if (prefs != null)
                Application.persistentDataPath = prefs;
            Scenes.Host = Enum.Parse<NetworkManager.ServerHost>(Setting("host", "SOLVOZO_HOST") ?? "Localhost");
            Scenes.Port = int.Parse(Setting("port", "SOLVOZO_PORT") ?? "9933");
            Scenes.Add();

            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene " + scene.name);
            SceneManager.LoadScene(SceneName.Login);

            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string l;
                while ((l = Console.ReadLine()) != null)
                    lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            var clock = Stopwatch.StartNew();
            double last = 0, until = 0;
            string waitFor = null;
            while (!Engine.quit)
            {
                Thread.Sleep(10);
                var now = clock.Elapsed.TotalSeconds;
                Engine.Tick((float)(now - last));
                last = now;
                if (until > 0)
                {
                    var seen = waitFor != null && GameObject.Find(waitFor) != null;
                    if (!seen && now < until)
                        continue;
                    if (!seen && waitFor != null)
                        Console.WriteLine("timeout " + waitFor);
                    until = 0;
                }
                if (!lines.TryTake(out var line))
                {
                    if (lines.IsCompleted)
                        break;
                    continue;
                }
                var a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (a.Length == 0)
                    continue;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    if (a[0] == "quit")
                        break;
                    if (a[0] == "show")
                        Show();
                    else if (a[0] == "wait")
                    {
                        until = now + Math.Max(double.Parse(a[1], CultureInfo.InvariantCulture), 1e-3);
                        waitFor = a.Length > 2 ? a[2] : null;
                    }
                    else if (Find(a[1]) is GameObject go)
                        Act(a[0], go, a.Length > 2 ? a[2] : "");
                }
                catch (Exception e)
                {
                    Console.WriteLine("error " + e.GetBaseException().Message);
                }
            }
            Console.WriteLine("quit");
        }

        // "Name#2": the second of the shown objects of that name or path, as the rows of a list.
        static GameObject Find(string name)
        {
            var at = name.LastIndexOf('#');
            var go = at < 0 ? GameObject.Find(name) : Engine.objects.Where(g => g.activeInHierarchy && (g.name == name[..at] || g.path.EndsWith("/" + name[..at])))
                .ElementAtOrDefault(int.Parse(name[(at + 1)..]) - 1);
            if (go == null)
                Console.WriteLine("no " + name);
            return go;
        }

        static void Act(string action, GameObject go, string value)
        {
            switch (action)
            {
                case "click":
                    if (go.GetComponent<Button>() is Button b)
                        b.onClick.Invoke();
                    else
                        go.GetComponent<Toggle>().isOn ^= true;
                    break;
                case "type":
                    var field = go.GetComponent<InputField>();
                    field.text = value;
                    field.onEndEdit.Invoke(value);
                    break;
                case "toggle":
                    go.GetComponent<Toggle>().isOn = value == "on";
                    break;
                case "slide":
                    go.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    Console.WriteLine("unknown " + action);
                    break;
            }
        }

        // What a person would see: the texts, fields, buttons and switches of the active objects.
        static void Show()
        {
            Scenes.Mixer.GetFloat("SoundVolume", out var sound);
            Scenes.Mixer.GetFloat("MusicVolume", out var music);
            Console.WriteLine("[" + SceneManager.GetActiveScene().name + "] mixer SoundVolume=" + sound + " MusicVolume=" + music);
            foreach (var go in Engine.objects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToArray())
                Show(go.transform);
        }

        static string Picture(Texture2D t)
        {
            var p = t.GetPixels32();
            return t.width + "x" + t.height + " #" + ((int)p.Average(c => c.r)).ToString("X2") + ((int)p.Average(c => c.g)).ToString("X2") + ((int)p.Average(c => c.b)).ToString("X2");
        }

        static void Show(Transform t)
        {
            var go = t.gameObject;
            var shown = go.GetComponent<Text>() is Text text && text.text != "" && text.color.a > 0 ? "\"" + text.text + "\""
                : go.GetComponent<InputField>() is InputField field ? "[input \"" + field.text + "\"]"
                : go.GetComponent<Toggle>() is Toggle toggle ? "[toggle " + (toggle.isOn ? "on]" : "off]")
                : go.GetComponent<Slider>() is Slider slider ? "[slider " + slider.value.ToString(CultureInfo.InvariantCulture) + "]"
                : go.GetComponent<Image>() is Image image && image.sprite != null && image.sprite.texture.width > 1 ? "[image " + Picture(image.sprite.texture) + "]"
                : go.GetComponent<Button>() != null ? "[button]" : null;
            if (shown != null)
                Console.WriteLine(go.path + " " + shown);
            for (var i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeInHierarchy)
                    Show(t.GetChild(i));
        }
    }
}
