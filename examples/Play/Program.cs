/*
 * Runs the game from standard input, one command per line: "wait s", "press key" or "move h v s".
 * Any other line is reported as unknown and prints nothing more. After each valid command it
 * prints the game time and then only what changed on screen. Each active Text, SpriteRenderer,
 * Image and CameraScript becomes one description keyed by its object and is compared with the last
 * snapshot. Objects no longer found print as hidden.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Does the engine's part: lists the scenes, loads the first, plays typed commands and prints what the screen shows.
SceneManager.scenesInBuild.Add(Scenes.Intro);
SceneManager.scenesInBuild.Add(Scenes.Game);
// A fixed seed makes every Random.Range draw repeat, so the same input gives the same run.
UnityEngine.Random.InitState(7);
SceneManager.LoadScene(0);
var shown = new Dictionary<Object, string>();
int scene = 0;
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Words after the first that don't parse become NaN, and any comparison with NaN is false. So
    // "wait x" or "move 1 x 2" falls through to unknown.
    var n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : float.NaN).ToArray();
    if (words.Length == 2 && words[0] == "wait" && n[0] >= 0)
        Engine.Run(n[0]);
    else if (words.Length == 2 && words[0] == "press" && Enum.TryParse(words[1], true, out KeyCode key))
    {
        Input.PressKey(key);
        // A pressed key is down only during the next frame, so one step is needed for scripts to
        // see it.
        Engine.Step();
    }
    else if (words.Length == 4 && words[0] == "move" && n[2] >= 0 && !float.IsNaN(n[0] + n[1]))
    {
        Input.SetAxis("Horizontal", n[0]);
        Input.SetAxis("Vertical", n[1]);
        Engine.Run(n[2]);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
    }
    else
    {
        Console.WriteLine("unknown command: " + line);
        continue;
    }

    Console.WriteLine($"-- {Time.time:0.00} s");
    // The handle grows on every load, so reloading the same build index also clears the snapshot
    // and reprints everything.
    if (SceneManager.GetActiveScene().handle != scene)
    {
        scene = SceneManager.GetActiveScene().handle;
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        shown.Clear();
    }
    var now = new Dictionary<Object, string>();
    foreach (var text in Object.FindObjectsOfType<Text>())
        now[text] = text.name + ": " + text.text;
    foreach (var sprite in Object.FindObjectsOfType<SpriteRenderer>())
        now[sprite] = $"{sprite.name} {sprite.transform.position} {sprite.sprite?.name} alpha {sprite.color.a:0.##}{(sprite.flipX ? " flipped" : "")}";
    foreach (var image in Object.FindObjectsOfType<Image>())
        now[image] = $"{image.name} {image.transform.position} {image.sprite?.name} alpha {image.color.a:0.##}";
    foreach (var camera in Object.FindObjectsOfType<CameraScript>())
        now[camera] = "camera " + camera.transform.position;
    foreach (var change in now.Where(c => !shown.TryGetValue(c.Key, out var before) || before != c.Value))
        Console.WriteLine(change.Value);
    foreach (var gone in shown.Keys.Except(now.Keys))
        Console.WriteLine(gone.name + " hidden");
    shown = now;
}
