using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game from the start's own scenes and prefabs, on typed commands, and reads what happened.
/// </summary>
public abstract class Play
{
    readonly List<string> m_log = new List<string>();

    protected Play()
    {
        Engine.Output = m_log.Add;
        Game.Boot();
    }

    protected void Do(params string[] p_commands)
    {
        foreach (string command in p_commands)
        {
            Game.Command(command);
        }
    }

    protected int Saw(string p_text) => m_log.Count(l => l.EndsWith("] " + p_text));
    protected int Errors => m_log.Count(l => l.StartsWith("error"));
    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
    protected static GameObject Named(string p_name) => Engine.Objects.First(o => o.name == p_name);
    protected static T Get<T>(string p_name) => Named(p_name).GetComponent<T>();
    protected static PlayerMovement Movement => PlayerManager.Instance.Movement;
    protected static Vector2 Position(string p_name) => Named(p_name).transform.position;

    protected void Load(int p_scene)
    {
        SceneManager.LoadScene(p_scene);
        Do("wait 2");
    }

    protected void Teleport(float p_x, float p_y = 4)
    {
        Named("Player").transform.position = new Vector3(p_x, p_y);
        Do("wait");
    }

    /// <summary>
    /// Picks up the tool lying at p_toolX (dropping what is held) and starts the repair at p_goalX.
    /// </summary>
    protected void StartRepair(float p_toolX, float p_goalX, float p_goalY = 4)
    {
        Do("drop");
        Teleport(p_toolX);
        Do("interact");
        Teleport(p_goalX, p_goalY);
        Do("interact");
    }

    protected void Repair(float p_toolX, float p_goalX, float p_goalY = 4)
    {
        StartRepair(p_toolX, p_goalX, p_goalY);
        Do("wait 400");
    }

    /// <summary>
    /// Waits until the minigame's indicator stands well inside (or outside) the zone, then presses Interact.
    /// </summary>
    protected bool PressWhen(bool p_inside, int p_frames = 400)
    {
        for (int i = 0; i < p_frames; i++)
        {
            Do("wait");
            RectTransform zone = (RectTransform)Named("Minigame zone").transform;
            float x = ((RectTransform)Named("Minigame indicator").transform).anchoredPosition.x;
            bool inside = x > zone.anchoredPosition.x + 4 && x < zone.anchoredPosition.x + zone.sizeDelta.x - 4;
            bool outside = x < zone.anchoredPosition.x - 4 || x > zone.anchoredPosition.x + zone.sizeDelta.x + 4;
            if (p_inside ? inside : outside)
            {
                Do("interact");
                return true;
            }
        }
        return false;
    }
}
