/*
 * Drives the game from standard input by parsing each line into held keys, a mouse position and a
 * frame count. It then runs that many engine frames and prints one status line. Keys are replaced
 * on every line, so a line with no keys releases them all, while the mouse keeps its last position
 * unless a line moves it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Does the engine's part: loads the game scene, plays typed input frame by frame on the engine
// stand-in and prints what the screen shows after each line.
// A line is `N [KEY ...] [X,Y]`: hold those keys for N frames, with the mouse at screen pixel X,Y.
public static class Program
{
    private static readonly string[] templates = { "Fighter", "Bomber", "Bullet", "EnemyBullet", "LifePoint" };

    public static void Main()
    {
        // With the invariant culture, X,Y and the printed numbers use a dot as the decimal point,
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.buildScene = GameScene.Build;
        Engine.Load(1);
        // Camera and player both begin at the origin, which shows at screen centre.
        Input.mousePosition = new Vector3(960f, 540f, 0f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Read(line, out int frames))
            {
                Console.Error.WriteLine("Cannot read the line: " + line);
                continue;
            }
            // The loop stops early once a frame changes the scene, so no frames run after a return
            // to the menu.
            for (int i = 0; i < frames && Engine.scene == 1; i++)
            {
                Engine.Frame();
            }
            if (Engine.scene == 0)
            {
                Console.WriteLine("Scene 0 is the main menu, which is not part of this project.");
                return;
            }
            Console.WriteLine(Status());
        }
    }

    private static bool Read(string line, out int frames)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var keys = new HashSet<KeyCode>();
        Vector3 mouse = Input.mousePosition;
        if (words.Length == 0 || !int.TryParse(words[0], out frames) || frames < 0)
        {
            frames = 0;
            return false;
        }
        foreach (string word in words.Skip(1))
        {
            string[] xy = word.Split(',');
            // Any word that is not X,Y must be a KeyCode name, case-sensitive, such as Space or
            // Mouse0; IsDefined turns away numbers like 99 that parse but name no key.
            if (xy.Length == 2 && float.TryParse(xy[0], out mouse.x) && float.TryParse(xy[1], out mouse.y))
            {
                continue;
            }
            if (!Enum.TryParse(word, out KeyCode key) || !Enum.IsDefined(key))
            {
                return false;
            }
            keys.Add(key);
        }
        // Input changes only after every word has passed, so a rejected line leaves the keys and
        // mouse as they were.
        Input.keys = keys;
        Input.mousePosition = mouse;
        return true;
    }

    private static string Status()
    {
        // Looked up by name each time, because a restart rebuilds the scene and replaces these
        // objects.
        UIManager ui = GameObject.Find("UI Manager").GetComponent<UIManager>();
        Transform player = GameObject.Find("Player").transform;
        var menus = new[] { ui.pauseMenu, ui.winMenu, ui.loseMenu }.Where(m => m.activeSelf).Select(m => m.name.Replace(" Menu", ""));
        // Clones are counted by the name Instantiate gives them, such as "Bullet(Clone)", so the
        // templates themselves are not counted.
        var copies = templates.Select(t => t + " " + Engine.objects.Count(o => o.name == t + "(Clone)"));
        return string.Format("t={0:F2} | {1} | {2} | menus: {3} | speed {4:0.##} | player ({5:F2}, {6:F2}) facing ({7:F2}, {8:F2}) | {9}",
            Time.time, ui.hpText.text, ui.countText.text, menus.Any() ? string.Join(", ", menus) : "none", Time.timeScale,
            player.position.x, player.position.y, player.up.x, player.up.y, string.Join(", ", copies));
    }
}
