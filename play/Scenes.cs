// The start: the build scenes (0 menu, 1 job board, 2 and 3 the jobs) and the Resources prefabs,
// made in code as the editor's scene and prefab files would hold them. Art is a named blank placeholder.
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
    const int WALLS = 8;
    static readonly Dictionary<string, (GameObject, Action)> s_buttons = new Dictionary<string, (GameObject, Action)>();

    /// <summary>
    /// Sets serialized fields, private ones included, as the editor's inspector does.
    /// </summary>
    static T Set<T>(T p_target, params object[] p_fields)
    {
        for (int i = 0; i < p_fields.Length; i += 2)
        {
            Type type = p_target.GetType();
            FieldInfo field;
            while ((field = type.GetField((string)p_fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null)
            {
                type = type.BaseType;
            }
            field.SetValue(p_target, p_fields[i + 1]);
        }
        return p_target;
    }

    static T Add<T>(GameObject p_gameObject, params object[] p_fields) where T : Component, new()
    {
        return Set(p_gameObject.AddComponent<T>(), p_fields);
    }

    static GameObject Make(string p_name, float p_x = 0, float p_y = 0, GameObject p_parent = null, bool p_active = true, bool p_rect = false)
    {
        GameObject gameObject = new GameObject(p_name, p_parent, p_rect);
        gameObject.transform.localPosition = new Vector3(p_x, p_y);
        gameObject.SetActive(p_active);
        return gameObject;
    }

    static GameObject Box(GameObject p_gameObject, float p_size, bool p_trigger, string p_tag = "Untagged", float p_height = 0)
    {
        Add<BoxCollider2D>(p_gameObject, "size", new Vector2(p_size, p_height > 0 ? p_height : p_size), "isTrigger", p_trigger);
        p_gameObject.tag = p_tag;
        return p_gameObject;
    }

    static SpriteRenderer Art(GameObject p_gameObject, string p_sprite)
    {
        return Add<SpriteRenderer>(p_gameObject, "sprite", new Sprite(p_sprite));
    }

    static GameObject Button(string p_name, GameObject p_parent, Action p_onClick)
    {
        GameObject button = Make(p_name, 0, 0, p_parent);
        s_buttons[p_name] = (button, p_onClick);
        return button;
    }

    static void MainMenu()
    {
        GameObject menu = Make("Main menu");
        LoadLevel load = Add<LoadLevel>(menu);
        Button("Start", menu, () => load.LoadByIndex(1));
        Button("Exit", menu, Add<OnClickExit>(menu).Exit);
    }

    static void JobBoard()
    {
        GameObject board = Make("Job board");
        LevelSelect select = null;
        GameObject[] offers = { Button("Job1", board, () => select.SelectLevel(0)), Button("Job2", board, () => select.SelectLevel(1)) };
        select = Add<LevelSelect>(board, "m_jobOffers", offers, "m_animator", Add<Animator>(board),
            "m_jobDescription", Add<Text>(Make("Description", 0, -2, board)),
            "m_jobDescriptions", new[] { "Old house: fix the door, the pipe and the lamp.", "Night shift at the plant: six repairs, and the lights are failing." });
        Button("Accept", board, select.AcceptLevel);
    }

    /// <summary>
    /// A room 10 wide and 8 high from p_left, with two lights that start dark.
    /// </summary>
    static RoomManager Room(string p_name, float p_left, params RoomObject[] p_objects)
    {
        GameObject lights = Make(p_name + " lights");
        RoomLight[] roomLights = new RoomLight[2];
        for (int i = 0; i < roomLights.Length; i++)
        {
            GameObject light = Make($"{p_name} light {i + 1}", p_left + 2.5f + 5 * i, 6, lights);
            roomLights[i] = Add<RoomLight>(light, "m_light", Add<Light2D>(light, "intensity", 0f));
        }
        GameObject room = Box(Make(p_name, p_left + 5, 4), 10, true, "Untagged", 8);
        return Add<RoomManager>(room, "m_roomLightController", Add<RoomLightController>(lights, "m_lights", roomLights),
            "m_roomObjectsController", Add<RoomObjectsController>(room, "m_roomObjects", p_objects));
    }

    static RoomObject Thing(string p_name, float p_x, float p_y, float p_toX, float p_toY, int p_newLayer = -1)
    {
        GameObject thing = Make(p_name, p_x, p_y);
        Art(thing, p_name.ToLower());
        return Add<RoomObject>(thing, "m_movePosition", Make(p_name + " spot", p_toX, p_toY).transform, "m_newLayer", p_newLayer);
    }

    static void Tool(string p_name, EquipmentType p_type, float p_x)
    {
        GameObject tool = Box(Make(p_name, p_x, 4), 0.6f, true, "Equipment");
        Art(tool, p_name.ToLower());
        Add<EquipmentObject>(tool, "m_equipment", p_type);
    }

    static RepairObject Goal(string p_name, string p_goal, EquipmentType p_tool, float p_x, float p_y, float p_time)
    {
        GameObject goal = Box(Make(p_name, p_x, p_y), 1, true, "Repair");
        GameObject bar = Make(p_name + " progress", 0, 1, goal, true, true);
        GameObject fill = Make(p_name + " progress fill", 0, 0, bar, true, true);
        GameObject icon = Make(p_name + " tool icon", 0, 1.5f, goal, false);
        Art(icon, p_tool + " icon");
        return Add<RepairObject>(goal, "m_goalName", p_goal, "m_equipmentNeeded", p_tool, "m_timeToRepair", p_time,
            "m_progressBar", Add<ProgressBarUI>(bar, "m_progressBar", fill.transform, "m_minimumSize", 0f, "m_maximumSize", 100f),
            "m_spriteRenderer", Art(goal, "broken " + p_name.ToLower()), "m_fixedSprite", new Sprite("fixed " + p_name.ToLower()), "m_toolIcon", icon);
    }

    static T Event<T>(string p_name, params object[] p_fields) where T : MonsterTimer, new()
    {
        return Add<T>(Make(p_name), p_fields);
    }

    /// <summary>
    /// What both jobs share: walls around rooms side by side with doorways between them, the
    /// player at the left, the goals in order, the monster events and the monster, not yet out.
    /// </summary>
    static void Job(RoomManager[] p_rooms, RepairObject[] p_goals, MonsterTimer[] p_onComplete, MonsterTimer[] p_onHalfComplete, MonsterTimer[] p_timers, GameObject p_monster)
    {
        float width = p_rooms.Length * 10;
        foreach (Vector3 wall in new[] { new Vector3(width / 2, -0.5f, width), new Vector3(width / 2, 8.5f, width), new Vector3(-0.5f, 4, 0), new Vector3(width + 0.5f, 4, 0) })
        {
            Box(Make("Wall", wall.x, wall.y), wall.z > 0 ? wall.z : 1, false, "Untagged", wall.z > 0 ? 1 : 8).layer = WALLS;
        }
        for (int i = 1; i < p_rooms.Length; i++)
        {
            Set(p_rooms[i - 1], "m_nearbyRooms", new[] { p_rooms[i] });
            Set(p_rooms[i], "m_nearbyRooms", new[] { p_rooms[i - 1] });
            Box(Make("Wall", i * 10, 1.5f), 0.4f, false, "Untagged", 3).layer = WALLS;
            Box(Make("Wall", i * 10, 6.5f), 0.4f, false, "Untagged", 3).layer = WALLS;
        }
        Add<LevelRoomsManager>(Make("Rooms"), "m_rooms", p_rooms);
        Add<RepairManager>(Make("Repairs"), "m_repairObjects", p_goals);
        Add<MonsterManager>(Make("Monster events"), "m_onComplete", p_onComplete, "m_onHalfComplete", p_onHalfComplete, "m_monsterTimers", p_timers);
        Add<TriggerSounds>(Box(Make("Growl spot", width - 10, 4), 0.5f, true, "Untagged", 2));
        Add<MonsterWalk>(p_monster, "m_speed", 2f, "m_spriteRenderer", Art(Box(p_monster, 0.8f, true, "Monster"), "monster"));
        p_monster.SetActive(false);

        GameObject player = Box(Make("Player", 1.5f, 4), 0.6f, false, "Player");
        Art(player, "worker");
        PlayerMovement movement = Add<PlayerMovement>(player, "m_rigid", Add<Rigidbody2D>(player));
        GameObject held = Make("Held tool", 0, 1.68f, player);
        PlayerRepair repair = Add<PlayerRepair>(player, "m_dropPosition", Make("Drop point", 0, -0.3f, player).transform,
            "m_equippedRenderer", Add<SpriteRenderer>(held), "equipPos", held.transform,
            "m_equippedsSprite", new[] { null, new Sprite("hammer"), new Sprite("wrench"), new Sprite("pliers") });
        Animator animator = Add<Animator>(player);
        animator.AddEvent("Moving", 0.4f, "DustStep");
        Add<PlayerAnimation>(player, "m_animator", animator, "m_spriteRenderer", player.GetComponent<SpriteRenderer>(),
            "wallLayer", (LayerMask)(1 << WALLS), "stepSystem", player.AddComponent<ParticleSystem>());
        GameObject light = Make("Player light", 0, 0, player, false);
        Add<Light2D>(light, "intensity", 1.5f);
        Add<PlayerManager>(player, "Movement", movement, "Repair", repair, "BlackoutLight", light);
    }

    static void FirstJob()
    {
        Tool("Hammer", EquipmentType.Hammer, 3);
        Tool("Wrench", EquipmentType.Wrench, 7);
        Tool("Pliers", EquipmentType.Pliers, 9);
        Job(new[] { Room("Hall", 0), Room("Kitchen", 10) },
            new[] { Goal("Door", "Fix the door", EquipmentType.Hammer, 5, 4, 2), Goal("Pipe", "Tighten the pipe", EquipmentType.Wrench, 13, 4, 2), Goal("Lamp", "Fix the lamp", EquipmentType.None, 17, 4, 2) },
            new MonsterTimer[] { null, null, Event<MonsterDisableMovement>("Worker stops") }, new MonsterTimer[0], new MonsterTimer[0], Make("Monster", 19, 7));
    }

    static void SecondJob()
    {
        Tool("Pliers", EquipmentType.Pliers, 3);
        Tool("Wrench", EquipmentType.Wrench, 8);
        Tool("Hammer", EquipmentType.Hammer, 14);
        RoomObject chair = Thing("Chair", 2, 6, 3, 7, 2), plant = Thing("Plant", 8, 6, 7, 7);
        GameObject figure = Make("Figure", 15, 7, null, false), monster = Make("Monster", 29, 7);
        Art(figure, "monster standing");
        Job(new[] { Room("Lobby", 0, chair, plant), Room("Office", 10, Thing("Boxes", 15, 6, 14, 7)), Room("Basement", 20, Thing("Barrel", 25, 6, 26, 7)) },
            new[]
            {
                Goal("Fuse box", "Fix the fuse box", EquipmentType.Pliers, 5, 4, 2), Goal("Shelf", "Bolt the shelf", EquipmentType.Wrench, 12, 4, 2),
                Goal("Board", "Nail the board", EquipmentType.Hammer, 16, 4, 2), Goal("Breaker", "Reset the breaker", EquipmentType.Pliers, 23, 4, 3),
                Goal("Generator", "Fix the generator", EquipmentType.Wrench, 27, 4, 2), Goal("Exit door", "Open the exit door", EquipmentType.Hammer, 18, 6, 1),
            },
            new MonsterTimer[] { Event<MonsterFlicker>("Figure hides", "m_monster", figure, "m_setActive", false), Event<MonsterMoveObjects>("Lobby objects move", "m_toMove", new[] { chair, plant }),
                null, null, Event<MonsterBlackout>("Monster released", "m_enableMonster", true, "m_monster", monster) },
            new MonsterTimer[] { Event<MonsterFlicker>("Figure shows", "m_monster", figure, "m_setActive", true), null, null, Event<MonsterBlackout>("Blackout", "m_setBlackout", true, "m_moveGoal", true) },
            new MonsterTimer[] { Event<FlickerLightTimer>("Flickering", "m_timer", 8f, "m_chance", 0.5f), Event<NearbyRoomMovementTimer>("Objects move nearby", "m_timer", 6f, "m_chance", 0.5f) },
            monster);
    }

    /// <summary>
    /// The Resources prefabs at the paths the scripts load; the screens start hidden.
    /// </summary>
    static void Prefabs()
    {
        GameObject audio = Make("AudioManager");
        AudioManager manager = Add<AudioManager>(audio);
        foreach (string sounds in new[] { "m_bgm:Main music", "m_evilbgm:Evil music", "m_suspensebgm:Suspense music", "m_footsteps:Footstep 1,Footstep 2,Footstep 3",
            "m_minigameTrigger:Minigame trigger", "m_toolGrab:Tool grab", "m_toolDrop:Tool drop", "m_jobComplete:Job complete sound", "m_repairComplete:Repair complete",
            "m_blackout:Blackout sound", "m_monsterGrowl:Growl", "m_onMinigame:Minigame music", "m_onHitPliers:Pliers hit", "m_onHitHammer:Hammer hit", "m_onHitWrench:Wrench hit",
            "m_onMenuClick:Menu click", "m_jobAccept:Job accept", "m_roomStart:Room start", "m_objectMove:Object move 1,Object move 2", "m_flickLight:Light flicker" })
        {
            string[] parts = sounds.Split(':');
            AudioSource[] sources = parts[1].Split(',').Select(n => Make(n, 0, 0, audio).AddComponent<AudioSource>()).ToArray();
            Set(manager, parts[0], sources.Length > 1 ? sources : (object)sources[0]);
        }
        Resources.Add("Manager/AudioManager", audio);
        Screen<GameOverUI>("Game over");
        Screen<HoldToRunUI>("Hold Dash to run!");
        Screen<JobCompleteUI>("Job complete");
        GameObject minigame = Make("Minigame", 0, 0, null, false, true);
        GameObject container = Make("Minigame panel", 0, 0, minigame, true, true);
        container.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        Set((RectTransform)Make("Minigame bar", 0, 0, container, true, true).transform, "sizeDelta", new Vector2(369, 29));
        Add<MinigameUI>(minigame, "m_ThresholdBar", Make("Minigame zone", 0, 0, container, true, true).transform, "m_indicator", Make("Minigame indicator", 0, 0, container, true, true).transform,
            "m_Container", container.transform, "m_indicatorStart", 28f, "m_indicatorEnd", 341f, "m_duration", 2f);
        Resources.Add("UI/MinigameUI", minigame);
        GameObject objectives = Make("Objectives", 0, 0, null, true, true);
        Set((RectTransform)objectives.transform, "anchoredPosition", new Vector2(20, -20));
        Add<ObjectiveUI>(objectives, "m_objTransform", objectives.transform, "m_objectiveText", Add<TextMeshProUGUI>(Make("Objective", 0, 0, objectives, true, true)),
            "doneText", Add<TextMeshProUGUI>(Make("Done", 0, -1, objectives, true, true)));
        Resources.Add("UI/ObjectiveUI", objectives);
    }

    static void Screen<T>(string p_text) where T : MonoBehaviour, new()
    {
        GameObject screen = Make(p_text, 0, 0, null, false);
        Add<T>(screen);
        Add<Text>(Make(p_text + " text", 0, 0, screen), "m_text", p_text);
        Resources.Add("UI/" + typeof(T).Name, screen);
    }
}
