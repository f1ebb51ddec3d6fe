/*
 * xUnit tests built on the Play base: every test loads a level by number, then drives it through
 * Do input scripts, teleports, direct manager calls and timer triggers. They check results by
 * scene object lookups, positions, PlayerPrefs and Saw counts of logged events such as sounds
 * started.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void CompletionEventsTakeOneBasedSlotsHalfWayEventsZeroBasedAndMissingSlotsAreSkipped()
    {
        Load(3);
        // The half-way trigger must leave Figure in the scene, while completion slot 1 removes it
        // and places Chair at (2, 6).
        MonsterManager.Instance.TriggerOnHalf();
        Assert.NotNull(GameObject.Find("Figure"));
        MonsterManager.Instance.TriggerOnComplete(1);
        Assert.Null(GameObject.Find("Figure"));
        Assert.Equal(new Vector2(2, 6), Position("Chair"));
        // Slots 3 and 6 are fired next, and after the wait exactly three flicker sounds and zero
        // errors are expected.
        MonsterManager.Instance.TriggerOnComplete(3);
        MonsterManager.Instance.TriggerOnComplete(6);
        Do("wait 480");
        Assert.Equal(3, Saw("sound Light flicker started"));
        Assert.Equal(0, Errors);
    }

    [Fact]
    public void ARepairIsReportedOnceAndItsHalfWayEventFiresOnce()
    {
        Load(3);
        RepairObject fuseBox = Get<RepairObject>("Fuse box");
        // Progress 1.2 then 0.1 crosses the half-way point again, yet Figure must be shown only
        // once; the two later full repairs must still count a single completion and one sound.
        fuseBox.Repair(1.2f);
        fuseBox.Repair(0.1f);
        Assert.Equal(1, Saw("shown Figure"));
        fuseBox.Repair(1);
        fuseBox.Repair(1);
        Assert.Equal(1, RepairManager.Instance.GetCurrentGoalCount());
        Assert.Equal(1, RepairManager.Instance.GetNumberCompleted());
        Assert.Equal(1, Saw("sound Repair complete started"));
    }

    [Fact]
    public void ARepairStartsOnlyAtTheCurrentGoalWithItsToolOrAnyToolForNone()
    {
        Load(2);
        Teleport(5);
        // Interacting at spot 5 and starting a repair from 7 to 5 must both leave the player free
        // to move.
        Do("interact");
        Assert.True(Movement.CanMove);
        StartRepair(7, 5);
        Assert.True(Movement.CanMove);
        Teleport(13);
        Do("interact");
        Assert.True(Movement.CanMove);
        Do("drop");
        // Two goal advances after dropping move the current goal, so interacting at 17 alone still
        // frees the player, but StartRepair(13, 17) locks movement.
        RepairManager.Instance.ProceedNextGoal();
        RepairManager.Instance.ProceedNextGoal();
        Teleport(17);
        Do("interact");
        Assert.True(Movement.CanMove);
        StartRepair(13, 17);
        Assert.False(Movement.CanMove);
    }

    [Fact]
    public void PressesOutsideTheZoneOrWhileItIsHiddenAddNothingAndDropKeepsTheProgress()
    {
        // A seed where the indicator passes through the moved zone while it is still hidden.
        Game.Boot(12);
        Load(2);
        StartRepair(3, 5);
        RepairObject door = Get<RepairObject>("Door");
        // A press while the indicator is outside the zone or hidden must return true but play no
        // hammer sound.
        Assert.True(PressWhen(false));
        Assert.Equal(0, Saw("sound Hammer hit started"));
        Assert.True(PressWhen(true));
        float progress = door.GetProgress();
        // The second in-zone press at 14 must add no sound and under 0.05 progress compared with
        // the first.
        Assert.True(PressWhen(true, 14));
        Assert.Equal(1, Saw("sound Hammer hit started"));
        Assert.True(door.GetProgress() - progress < 0.05f);
        // Dropping and waiting closes the minigame and frees the player, and the door keeps its
        // progress without being repaired.
        Do("drop", "wait 30");
        Assert.Null(GameObject.Find("Minigame"));
        Assert.True(Movement.CanMove);
        Assert.True(door.GetProgress() > progress);
        Assert.False(door.IsRepaired());
    }

    [Fact]
    public void SprintingIsIgnoredOutsideTheLastJobAndLocksAtEmptyUntilTheBarIsFull()
    {
        Load(2);
        Do("right+dash 31");
        // On level 2 the player's x must end at 3, within 0.01, after the dash-held run.
        Assert.Equal(1.5, Position("Player").x - 1.5, 0.01);
        Load(3);
        // Stamina starts just above zero, so sprinting locks; after the wait it must be back at
        // exactly 1 and usable.
        Movement.CurrentStamina = 0.001f;
        Do("dash 10");
        Assert.False(Movement.CanRun);
        Do("dash 600");
        Assert.False(Movement.IsRunning);
        Assert.False(Movement.CanRun);
        Do("wait 300");
        Assert.True(Movement.CanRun);
        Assert.Equal(1, Movement.CurrentStamina);
    }

    [Fact]
    public void JobCompleteKeepsAHigherUnlockAndDoesNothingAfterTheLastJob()
    {
        Load(2);
        // A stored unlock of 5 must survive closing job 2, which moves to scene 1.
        PlayerPrefs.SetInt("Level", 5);
        JobCompleteUI.Instance.Open();
        Do("wait 360");
        Assert.Equal(5, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, Scene);
        Load(3);
        // On level 3 the scene stays 3 and the stored 0 is left alone.
        PlayerPrefs.SetInt("Level", 0);
        JobCompleteUI.Instance.Open();
        Do("wait 400");
        Assert.Equal(3, Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void ObjectsMoveNearbyOnlyInRoomsThePlayerIsNotIn()
    {
        Load(3);
        NearbyRoomMovementTimer timer = Get<NearbyRoomMovementTimer>("Objects move nearby");
        // After thirty triggers, Chair, Boxes and Barrel are each asserted at the given positions.
        for (int i = 0; i < 30; i++)
        {
            timer.Trigger();
        }
        Assert.Equal(new Vector2(2, 6), Position("Chair"));
        Assert.Equal(new Vector2(14, 7), Position("Boxes"));
        Assert.Equal(new Vector2(26, 7), Position("Barrel"));
    }

    [Fact]
    public void FlickeringIsCertainButAtGoalCountFourItRollsItsChance()
    {
        Load(3);
        FlickerLightTimer timer = Get<FlickerLightTimer>("Flickering");
        // The first trigger flickers once; after four goal advances, the total over twenty more
        // triggers must be between 3 and 20 inclusive.
        timer.Trigger();
        Assert.Equal(1, Saw("sound Light flicker started"));
        for (int i = 0; i < 4; i++)
        {
            RepairManager.Instance.ProceedNextGoal();
        }
        for (int i = 0; i < 20; i++)
        {
            timer.Trigger();
        }
        Assert.InRange(Saw("sound Light flicker started"), 3, 20);
    }

    [Fact]
    public void ABlackoutSkipsTheGoalUnderRepairAndItsEndReleasesTheMonster()
    {
        Load(3);
        for (int i = 0; i < 3; i++)
        {
            RepairManager.Instance.ProceedNextGoal();
        }
        // With three goals advanced, a repair from 3 to 23 is open when the wait brings the
        // blackout.
        StartRepair(3, 23);
        Do("wait 300");
        Assert.True(MonsterManager.Instance.IsBlackout);
        Assert.Equal(1, Saw("sound Blackout sound started"));
        Assert.False(Get<AudioSource>("Main music").isPlaying);
        Assert.Null(GameObject.Find("Minigame"));
        Assert.True(Movement.CanMove);
        // The goal count stays 4, the breaker stays unrepaired and its progress object is removed.
        Assert.Equal(4, RepairManager.Instance.GetCurrentGoalCount());
        Assert.False(Get<RepairObject>("Breaker").IsRepaired());
        Assert.Null(GameObject.Find("Breaker progress"));
        // Triggering the monster release ends the blackout, starts evil and suspense music and
        // shows the run hint and the Monster.
        Get<MonsterBlackout>("Monster released").Trigger();
        Assert.False(MonsterManager.Instance.IsBlackout);
        Assert.True(Get<AudioSource>("Evil music").isPlaying);
        Assert.True(Get<AudioSource>("Suspense music").isPlaying);
        Assert.NotNull(GameObject.Find("Hold Dash to run!"));
        Assert.NotNull(GameObject.Find("Monster"));
    }
}
