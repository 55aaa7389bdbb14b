using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Does the engine's part: loads the scenes, runs the frames, turns each typed line into what the
// player does and prints the screen after it.
Commands.Start();
Console.Write(Commands.Screen());
for (string line; !Player.Quit && (line = Console.ReadLine()) != null;)
{
    if (!Commands.Run(line))
    {
        Console.WriteLine($"no command '{line.Trim()}' in {Player.Scene}; see README.md");
    }
    Console.Write(Commands.Screen());
}

public static class Commands
{
    /// <summary>
    /// Loads scene 0 and runs its first frame.
    /// </summary>
    public static void Start()
    {
        Player.Begin(Scenes.BuildSettings);
        Player.Frame();
    }

    /// <summary>
    /// Runs one command, each in at least one frame; false, with nothing run, where the scene on
    /// screen has no such command.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0)
        {
            Player.Run(seconds);
            return true;
        }
        Action input = PlayerInput(string.Join(" ", words));
        // A new scene shows once its first frame has run.
        if (input != null && Player.Frame(input))
        {
            Player.Frame();
        }
        return input != null;
    }

    /// <summary>
    /// The scene's buttons, building clicks and keys.
    /// </summary>
    static Action PlayerInput(string command)
    {
        var menu = Object.FindObjectOfType<mainMenu>();
        var game = Object.FindObjectOfType<Game_Manager>();
        var sounds = Object.FindObjectOfType<soundManagerGameScene>();
        return (Player.Scene, command) switch
        {
            ("Main", "play") => Button(menu.loadGameScene),
            ("Main", "credits") => Button(menu.loadCreditScene),
            ("Main", "quit") => Button(menu.quitGame),
            ("Credits", "back") => Button(Object.FindObjectOfType<creditButton>().loadMenuScene),
            ("Game", "click city") => () => game.CityBuilding.gameObject.SendMessage("OnMouseDown"),
            ("Game", "click sound") => () => game.SoundBuilding.gameObject.SendMessage("OnMouseDown"),
            ("Game", "click seismic") => () => game.SeismicBuilding.gameObject.SendMessage("OnMouseDown"),
            ("Game", "click tidal") => () => game.TidalBuilding.gameObject.SendMessage("OnMouseDown"),
            ("Game", "build") => sounds.playBuildSound,
            ("Game", "repair") => sounds.playRepairSound,
            ("Game", "upgrade") => sounds.playUpgradeSound,
            ("Game", "esc") => () => Player.Release(KeyCode.Escape),
            ("Game", "q") => () => Player.Release(KeyCode.Q),
            ("Game", "mouse") => () => Player.Release(KeyCode.Mouse0),
            _ => null,
        };
    }

    static Action Button(Action onClick) => () =>
    {
        soundManager.instance.playButtonSound();
        onClick();
    };

    /// <summary>
    /// The scene's name, each text that shows, and the pause panel when it shows.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder($"[{Player.Scene}]\n");
        foreach (var text in Object.FindObjectsOfType<Text>().Where(t => t.canvasRenderer.GetAlpha() > 0))
        {
            screen.Append($"  {text.name}: {text.text}\n");
        }
        if (Object.FindObjectOfType<Game_Manager>()?.PausePanel.activeSelf == true)
        {
            screen.Append("  PausePanel: esc resumes, q quits\n");
        }
        return screen.ToString();
    }
}
