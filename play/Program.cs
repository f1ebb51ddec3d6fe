// The start: reads typed commands and plays them at 60 frames a second, as the host would feed the
// keyboard and the menu buttons to the game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public static partial class Game
{
    static readonly Dictionary<string, string> s_keys = new Dictionary<string, string>
    {
        { "dash", "Dash" }, { "interact", "Interact" }, { "drop", "Drop" }, { "escape", "Escape" },
    };

    public static void Main()
    {
        Boot();
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Boot(int p_seed = 1)
    {
        Engine.Boot(new Action[] { MainMenu, JobBoard, FirstJob, SecondJob }, Prefabs, p_seed);
    }

    public static void Command(string p_line)
    {
        string[] words = p_line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        int frames = words.Length > 1 && int.TryParse(words[1], out int count) ? count : 1;
        switch (words[0])
        {
            case "look":
                Look();
                break;
            case "click":
                Click(words.Length > 1 ? words[1] : "");
                break;
            case "wait":
                Hold(new string[0], frames);
                break;
            default:
                Hold(words[0].Split('+'), frames);
                break;
        }
    }

    static void Hold(string[] p_keys, int p_frames)
    {
        string[] unknown = p_keys.Where(k => !s_keys.ContainsKey(k) && !new[] { "left", "right", "up", "down" }.Contains(k)).ToArray();
        if (unknown.Length > 0)
        {
            Console.WriteLine("unknown command: " + string.Join("+", unknown));
            return;
        }
        float horizontal = (p_keys.Contains("right") ? 1 : 0) - (p_keys.Contains("left") ? 1 : 0);
        float vertical = (p_keys.Contains("up") ? 1 : 0) - (p_keys.Contains("down") ? 1 : 0);
        Input.Set(p_keys.Where(s_keys.ContainsKey).Select(k => s_keys[k]), horizontal, vertical);
        for (int i = 0; i < p_frames && !Engine.Quitting; i++)
        {
            Engine.Frame();
        }
        Input.Set(new string[0], 0, 0);
    }

    /// <summary>
    /// A menu button: calls its script's method if it is shown, with the menu click sound.
    /// </summary>
    static void Click(string p_name)
    {
        if (!s_buttons.TryGetValue(p_name, out (GameObject button, Action onClick) entry) || entry.button == null || !entry.button.activeInHierarchy)
        {
            Console.WriteLine("no button " + p_name);
            return;
        }
        AudioManager.Instance.PlayMenuClick();
        entry.onClick();
        Hold(new string[0], 1);
    }

    static void Look()
    {
        foreach (GameObject gameObject in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            List<string> seen = new List<string> { gameObject.name + " at " + (Vector2)gameObject.transform.position };
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                switch (component)
                {
                    case SpriteRenderer renderer when renderer.enabled && renderer.sprite != null:
                        seen.Add("sprite " + renderer.sprite.name + (renderer.flipX ? " facing left" : ""));
                        break;
                    case Light2D light:
                        seen.Add($"light {light.intensity:0.##} " + (light.enabled ? "on" : "off"));
                        break;
                    case Text text:
                        seen.Add($"text \"{text.text}\"");
                        break;
                    case TextMeshProUGUI text:
                        seen.Add($"text \"{text.text}\"");
                        break;
                    case AudioSource source when source.isPlaying:
                        seen.Add($"playing at volume {source.volume:0.##}");
                        break;
                    case RectTransform rect:
                        seen.Add($"anchored at {rect.anchoredPosition}, size {rect.sizeDelta}, scale {(Vector2)rect.localScale}");
                        break;
                    case MonoBehaviour script:
                        seen.AddRange(script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                            .Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly)
                            .Select(f => $"{f.Name} = {f.GetValue(script)}"));
                        break;
                }
            }
            Console.WriteLine(string.Join(", ", seen).Replace("\n", "\\n"));
        }
    }
}
