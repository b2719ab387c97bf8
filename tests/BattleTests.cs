/*
 * Runs the turn-based battle end to end through the Game helpers. Each test first sets up with
 * Start(2) or Battle(...), drives input with Run command strings such as axis, press, click and
 * wait, then reads the state exposed by Manager, Player and scene objects. Positions, targeting,
 * damage numbers and the order and timing of turns are checked against fixed values, so a change
 * to spacing, damage or turn pacing in the game fails here. Manager and Player are reached through
 * static members, so every test builds its own battle before asserting.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Game;

public class BattleTests
{
    /// <summary>
    /// Sorted ascending so that line-up checks do not depend on the order of the contenders list.
    /// </summary>
    static float[] RowX() => Manager.contenders.Select(c => c.transform.position.x).OrderBy(x => x).ToArray();

    [Fact]
    public void BattleStart()
    {
        Start(2);
        // Checked halfway through the approach: after 1.5 of walking forward the Impaler is still
        // short of z 14, and only after the next 1.5 has the battle begun.
        Run("axis 0 1", "wait 1.5");
        Assert.True(Find("Impaler").transform.position.z < 14);
        Run("wait 1.5");
        Assert.Equal(4, Manager.contenders.Count);
        Assert.False(Get<PlayerMovement>("Player").canMove);
        Assert.Equal(60, Find("Player").transform.position.z);
        Assert.All(Manager.contenders, c => Assert.Equal(65, c.transform.position.z));
        Assert.Equal(-3, Find("Robot").transform.position.x);
        Assert.Equal(60, Find("Robot").transform.position.z);
        Assert.Equal(59, Find("Main Camera").transform.position.z);
        Assert.True(Find("BattlePanel").activeSelf);
        Assert.True(Get<PlayerBattleBehaviour>("Player").playersTurn);
        Assert.Equal("Ход человека", Get<TMP_Text>("AttackText").text);
    }

    [Fact]
    public void OddAndEvenCountsLineUpSymmetricallyFiveAhead()
    {
        Battle("Ghoul", "Impaler", "Lizard");
        // Spacing is 3 and the row is centred on x 0: three contenders give -3, 0, 3 and four give
        // ±1.5 and ±4.5.
        Assert.Equal(new float[] { -3, 0, 3 }, RowX());
        Battle("Impaler", "Lizard", "Sage", "Ghoul");
        Assert.Equal(new[] { -4.5f, -1.5f, 1.5f, 4.5f }, RowX());
        Assert.All(Manager.contenders, c => Assert.Equal(65, c.transform.position.z));
    }

    [Fact]
    public void Targeting()
    {
        Battle("Impaler", "Lizard");
        Run("press W", "wait 0.1");
        Assert.Equal(Manager.contenders[1], Manager.target);
        Assert.True(Get<Outline>("Lizard").enabled);
        Assert.False(Get<Outline>("Impaler").enabled);
        Assert.StartsWith("Звери", Get<TMP_Text>("Info").text);
    }

    [Fact]
    public void TargetStopsAtBothEnds()
    {
        Battle("Impaler", "Lizard", "Sage");
        // Four presses with three contenders must stop at the last index instead of wrapping, and
        // likewise at index 0 going back.
        Run("press W", "press W", "press W", "press W");
        Assert.Equal(Manager.contenders[2], Manager.target);
        Run("press S", "press S", "press S", "press S");
        Assert.Equal(Manager.contenders[0], Manager.target);
    }

    [Fact]
    public void PlayerAttackPassesTheTurnOnce()
    {
        Battle("Impaler");
        Player.critChance = 0;
        Player.vampiric = true;
        Player.currentHealth = 500;
        // Base hit is 300 (1000 to 700), and the vampiric player heals half of it, 150, taking 500
        // to 650.
        Run("press Return", "wait 0.1");
        Assert.Equal(700, Get<Enemy>("Impaler").health);
        Assert.Equal(650, Player.currentHealth);
        Run("wait 4");
        Assert.Equal(650 - 200, Player.currentHealth);
        // The index moves one step past the lone Impaler and no further, even after the Impaler's
        // 200 hit.
        Assert.Equal(2, Manager.attackIndex);
        Assert.False(Get<Robot>("Robot").robotsTurn);
    }

    [Fact]
    public void CritDealsTwoAndAHalfTimesBaseDamage()
    {
        Battle("Impaler");
        Player.critChance = 100;
        Run("press Return", "wait 0.1");
        // 750 is 2.5 times the base hit of 300.
        Assert.Equal(1000 - 750, Get<Enemy>("Impaler").health);
    }

    [Fact]
    public void BattlePanel()
    {
        Battle("Impaler");
        // The item heals to 1500 and spends the turn, so the Return that follows must leave the
        // Impaler at full 1000.
        Run("click ItemButton");
        Assert.Equal(1500, Player.currentHealth);
        Assert.Equal(2, Manager.attackIndex);
        Assert.False(Get<PlayerBattleBehaviour>("Player").playersTurn);
        Run("press Return", "wait 0.1");
        Assert.Equal(1000, Get<Enemy>("Impaler").health);
        Run("click AttackButton");
        Assert.Equal(BattleManager.PlayerBattleStates.Attack, Private(Manager, "currentBattleState"));
    }

    [Fact]
    public void TurnsRunPlayerContendersRobotAndWrap()
    {
        Battle("Impaler", "Lizard");
        var robot = Get<Robot>("Robot");
        Player.critChance = 0;
        // Timings trace the turn clock: the Impaler hits 200 within 2.1, index 2 still holds 6.9
        // after the attack and becomes 3 by 7.1, later the robot's turn shows with the index
        // wrapped to 0, and the robot's attack hands the turn back to the player at index 1.
        Run("press Return", "wait 2.1");
        Assert.Equal(1000 - 200, Player.currentHealth);
        Run("wait 4.8");
        Assert.Equal(2, Manager.attackIndex);
        Run("wait 0.2");
        Assert.Equal(3, Manager.attackIndex);
        Run("wait 10");
        Assert.True(robot.robotsTurn);
        Assert.Equal(0, Manager.attackIndex);
        Run("press Return", "wait 2.1");
        Assert.True(Get<PlayerBattleBehaviour>("Player").playersTurn);
        Assert.Equal(1, Manager.attackIndex);
    }
}
