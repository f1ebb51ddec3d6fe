/*
 * Xunit tests that each boot the game through Play, drive it with typed commands such as "wait
 * 40", "click Start" or "right+dash 31", and then check scene indices, object activity, component
 * values and counts of logged lines. Each test gets a new Play instance, so Saw counts only that
 * test's log, but the log keeps growing across reloads within a test. Frame counts turn straight
 * into seconds because the stub's frame is a fixed 1/60 second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test for each job of the game, played from the start.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void MainMenuResetsProgressPlaysMusicAndStartsOrQuits()
    {
        // Level is set to 1 first, so the menu has a value to reset back to 0.
        PlayerPrefs.SetInt("Level", 1);
        Load(0);
        Do("wait 40");
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
        Assert.Equal(0.2f, Get<AudioSource>("Main music").volume, 3);
        Do("click Start");
        Assert.Equal(1, Scene);
        Load(0);
        Do("click Exit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void JobBoardShowsUnlockedOffersAndAcceptOpensTheChosenJob()
    {
        Do("click Start", "wait");
        // With Level at 0 the second offer is not found; after Level is raised and the board is
        // reloaded it appears.
        Assert.Null(GameObject.Find("Job2"));
        PlayerPrefs.SetInt("Level", 1);
        Load(1);
        Assert.NotNull(GameObject.Find("Job2"));
        Assert.StartsWith("Night shift", Get<Text>("Description").text);
        Do("click Job1");
        Assert.StartsWith("Old house", Get<Text>("Description").text);
        // Scene is still 1 after 58 frames and is 2 after two more, so the job scene loads within
        // the last two of the 60 frames after Accept.
        Do("click Accept", "wait 58");
        // "Job board FadeOut" is the stub Animator's trigger message: the object name, then the
        // trigger name.
        Assert.Equal(1, Saw("Job board FadeOut"));
        Assert.Equal(1, Saw("sound Job accept started"));
        Assert.Equal(1, Scene);
        Do("wait 2");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void WalkingMovesAtSpeedFacesTheWayAndSteps()
    {
        Load(2);
        Do("right+up 31");
        // The check measures distance from the start (1.5, 4), not the end point, so it fixes the
        // pace along the diagonal whatever its exact direction; 1.5 is also 30 × 3 / 60, the base
        // of the sprint test's expected distance.
        Assert.Equal(1.5f, (Position("Player") - new Vector2(1.5f, 4)).magnitude, 2);
        Assert.True(Get<Animator>("Player").GetBool("Moving"));
        Assert.True(Saw("sound Footstep 1 started") + Saw("sound Footstep 2 started") + Saw("sound Footstep 3 started") > 0);
        Assert.True(Saw("effect Player played") > 0);
        Do("left 2");
        Assert.True(Get<SpriteRenderer>("Player").flipX);
        Do("wait 2");
        Assert.False(Get<Animator>("Player").GetBool("Moving"));
        Teleport(0.9f);
        Do("left 5");
        Assert.False(Get<Animator>("Player").GetBool("Moving"));
    }

    [Fact]
    public void SprintingInTheLastJobIsFasterAndDrainsStamina()
    {
        Load(3);
        Do("right+dash 31");
        // The expected gain is 30 × 3 × 1.75 / 60 = 2.625 past the start x of 1.5, and the 60
        // matches the stub's fixed 1/60-second frame.
        Assert.Equal(30 * 3 * 1.75 / 60, Position("Player").x - 1.5, 0.01);
        Assert.True(Movement.CurrentStamina < 1);
        Do("right 60");
        // Sixty frames without dash are expected to bring stamina back to exactly full.
        Assert.Equal(1, Movement.CurrentStamina, 3);
    }

    [Fact]
    public void ToolsArePickedUpAndDroppedOneAtATime()
    {
        Load(2);
        Do("right 20", "interact");
        Assert.Null(GameObject.Find("Hammer"));
        Assert.Equal("hammer", Get<SpriteRenderer>("Held tool").sprite.name);
        Assert.Equal(1, Saw("sound Tool grab started"));
        // Interacting near the wrench while the hammer is held leaves the wrench in the scene, so
        // only one tool is held at a time.
        Teleport(6.6f);
        Do("interact");
        Assert.NotNull(GameObject.Find("Wrench"));
        Do("drop");
        Assert.Equal(Position("Drop point"), Position("Hammer"));
        Assert.Null(Get<SpriteRenderer>("Held tool").sprite);
        Assert.Equal(1, Saw("sound Tool drop started"));
    }

    [Fact]
    public void RepairMinigameHitsAddRepairUntilTheGoalIsFixed()
    {
        Load(2);
        StartRepair(3, 5);
        Assert.False(Movement.CanMove);
        Assert.NotNull(GameObject.Find("Minigame"));
        RepairObject door = Get<RepairObject>("Door");
        Assert.True(PressWhen(true));
        Assert.Equal(1, Saw("sound Hammer hit started"));
        Assert.True(door.GetProgress() > 0.75f);
        // Find returns only active objects, so the zone is inactive right after the hit, while
        // Named still reaches it to read its width.
        Assert.Null(GameObject.Find("Minigame zone"));
        Assert.Equal(101.25f, ((RectTransform)Named("Minigame zone").transform).sizeDelta.x);
        Do("wait 16");
        Assert.NotNull(GameObject.Find("Minigame zone"));
        for (int i = 0; i < 200 && !door.IsRepaired(); i++)
        {
            Do("wait");
        }
        Assert.Equal("fixed door", Get<SpriteRenderer>("Door").sprite.name);
        Assert.Equal(1, Saw("sound Repair complete started"));
        // The minigame stays open for 29 more frames and closes on the 30th.
        Do("wait 29");
        Assert.NotNull(GameObject.Find("Minigame"));
        Do("wait");
        Assert.Null(GameObject.Find("Minigame"));
        Assert.True(Movement.CanMove);
    }

    [Fact]
    public void ObjectivesFollowTheGoalsAndTheJobCompletes()
    {
        Load(2);
        Repair(3, 5);
        Assert.Equal("Tighten the pipe", Get<TMPro.TextMeshProUGUI>("Objective").text);
        Assert.Contains("<s>Fix the door</s>", Get<TMPro.TextMeshProUGUI>("Done").text);
        Assert.NotNull(GameObject.Find("Pipe tool icon"));
        Repair(7, 13);
        Repair(4.9f, 17);
        Assert.Equal(1, Saw("shown Job complete"));
        Assert.Equal(1, Saw("sound Job complete sound started"));
        Assert.False(Movement.CanMove);
        // 360 frames, six seconds, after completion the board is back and Level has been raised to
        // 1.
        Do("wait 360");
        Assert.Equal(1, Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void RoomLightsFadeWithThePlayerFlickerAndGoOutInABlackout()
    {
        Load(2);
        Do("wait 31");
        Assert.Equal(2, Get<Light2D>("Hall light 1").intensity);
        Teleport(15);
        Do("wait 31");
        // After the move to x 15, within 31 frames the hall light has faded to 0 and the kitchen
        // light is up to 2.
        Assert.Equal(0, Get<Light2D>("Hall light 1").intensity);
        Assert.Equal(2, Get<Light2D>("Kitchen light 2").intensity);
        LevelRoomsManager.Instance.GetRoomPlayer().FlickerLights();
        // Flickering makes the light inactive at once, and it is active again within 18 frames.
        Assert.Null(GameObject.Find("Kitchen light 2"));
        Assert.Equal(1, Saw("sound Light flicker started"));
        Do("wait 18");
        Assert.NotNull(GameObject.Find("Kitchen light 2"));
        MonsterManager.Instance.IsBlackout = true;
        Do("wait");
        Assert.False(Get<Light2D>("Kitchen light 2").enabled);
        Assert.NotNull(GameObject.Find("Player light"));
    }

    [Fact]
    public void FinishedAndHalfDoneGoalsFireTheirMonsterEvents()
    {
        Load(3);
        StartRepair(3, 5);
        // The waits come in blocks: the figure shows within the first 200 frames and hides within
        // the next 200, and a third flicker follows within 480 more.
        Do("wait 200");
        Assert.Equal(1, Saw("shown Figure"));
        Do("wait 200");
        Assert.Equal(1, Saw("hidden Figure"));
        Assert.Equal(2, Saw("sound Light flicker started"));
        Do("wait 480");
        Assert.Equal(3, Saw("sound Light flicker started"));
    }

    [Fact]
    public void RoomObjectsMoveOnceWithASoundAndNewOrder()
    {
        Load(3);
        Get<MonsterMoveObjects>("Lobby objects move").Trigger();
        Assert.Equal(new Vector2(3, 7), Position("Chair"));
        Assert.Equal(2, Get<SpriteRenderer>("Chair").sortingOrder);
        Assert.Equal(new Vector2(7, 7), Position("Plant"));
        Assert.Equal(0, Get<SpriteRenderer>("Plant").sortingOrder);
        Assert.Equal(2, Saw("sound Object move 1 started") + Saw("sound Object move 2 started"));
        Named("Chair").transform.position = new Vector3(2, 6);
        // When the chair is put back and MoveObject is called again, it stays where it is, so the
        // objects move only once.
        LevelRoomsManager.Instance.GetAllRooms()[0].MoveObject();
        Assert.Equal(new Vector2(2, 6), Position("Chair"));
    }

    [Fact]
    public void TheReleasedMonsterChasesAndEachCatchIsGameOver()
    {
        // The log is not cleared between rounds, so the second round expects two game-over lines
        // in all.
        for (int round = 1; round <= 2; round++)
        {
            Load(3);
            Teleport(27, 7);
            Get<MonsterBlackout>("Monster released").Trigger();
            Do("wait 20");
            Assert.True(Get<SpriteRenderer>("Monster").flipX);
            Assert.True(Position("Monster").x < 29);
            Do("wait 60");
            Assert.Equal(round, Saw("shown Game over"));
            Do("wait 120");
            Assert.Equal(0, Scene);
        }
    }

    [Fact]
    public void OneMusicManagerFadesTracksAndPicksAmongClips()
    {
        AudioManager manager = AudioManager.Instance;
        // A second copy made from the manager prefab ends up destroyed or null, which the stub's
        // == treats as null, and the first Instance survives a scene load.
        Assert.True(Object.Instantiate(Resources.Load<AudioManager>("Manager/AudioManager")) == null);
        Load(2);
        Assert.Same(manager, AudioManager.Instance);
        Do("wait 31");
        Assert.Equal(0.2f, Get<AudioSource>("Main music").volume, 3);
        manager.PlayEvilBGM();
        Do("wait 31");
        Assert.Equal(0.4f, Get<AudioSource>("Evil music").volume, 3);
        manager.StopEvilBGM();
        Do("wait 10");
        manager.PlayEvilBGM();
        Do("wait 31");
        Assert.Equal(0.4f, Get<AudioSource>("Evil music").volume, 3);
        Assert.True(Get<AudioSource>("Evil music").isPlaying);
        manager.StopEvilBGM();
        Do("wait 31");
        Assert.False(Get<AudioSource>("Evil music").isPlaying);
        // Because the stub's seed is fixed, twenty draws of each kind reach every footstep and
        // object-move clip at least once.
        for (int i = 0; i < 20; i++)
        {
            manager.PlayFootstep();
            manager.PlayObjectMove();
        }
        Assert.True(new[] { 1, 2, 3 }.All(i => Saw($"sound Footstep {i} started") > 0));
        Assert.True(new[] { 1, 2 }.All(i => Saw($"sound Object move {i} started") > 0));
    }

    [Fact]
    public void TheGrowlPlaysOnlyAfterThreeGoals()
    {
        Load(3);
        Teleport(19);
        Do("right 20");
        Assert.Equal(0, Saw("sound Growl started"));
        // Four goals are advanced, then the player walks left and right again, and only then is
        // the growl heard.
        for (int i = 0; i < 4; i++)
        {
            RepairManager.Instance.ProceedNextGoal();
        }
        Do("left 20", "right 20");
        Assert.Equal(1, Saw("sound Growl started"));
    }

    [Fact]
    public void EscapeReturnsToTheMainMenu()
    {
        Load(2);
        Do("escape");
        Assert.Equal(0, Scene);
    }
}
