/*
 * Checks how enemies and the robot act in battle: stuns, spells, freezing, poison, the Sage's eyes
 * and the removal of dead enemies. Most tests use Battle(...) and Run with waits, while others
 * call enemy methods such as Attack directly and step the host with Host.Frame, so damage can be
 * counted without the turn clock. Attacks are read by comparing Player.currentHealth before and
 * after a set number of frames.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Game;

public class EnemyTests
{
    static string AttackText => Get<TMP_Text>("AttackText").text;

    /// <summary>
    /// Two frames are enough for a triggered hit to land in these tests, and three for the Sage's
    /// spawn or an eye's removal.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }

    /// <summary>
    /// Dodge is set to 0 so every hit lands and is counted, and health to 100000 so repeated hits
    /// never kill the player; InitiateBattle is called directly instead of walking into range.
    /// </summary>
    static EnemyImpaler Impaler()
    {
        Start(2);
        Player.baseDodgeChance = 0;
        Player.currentHealth = 100000;
        var impaler = Get<EnemyImpaler>("Impaler");
        impaler.InitiateBattle();
        return impaler;
    }

    [Fact]
    public void RobotPunchesAndStuns()
    {
        Battle("Impaler");
        Player.critChance = 0;
        var robot = Get<Robot>("Robot");
        var impaler = Find("Impaler");
        // The player's 300 hit comes first, so the robot's 200 punch leaves the Impaler at 500.
        Run("press Return", "wait 7.1");
        Assert.True(robot.robotsTurn);
        Assert.Equal("Ход робота", AttackText);
        Run("press Return", "wait 0.1");
        // A dot product above 0.99 means the robot faces the Impaler within about 8 degrees (acos
        // 0.99 ≈ 8.1°).
        Assert.True(Vector3.Dot(robot.transform.forward, (impaler.transform.position - robot.transform.position).normalized) > 0.99f);
        Assert.Equal(700 - 200, impaler.GetComponent<Enemy>().health);
        Assert.True((bool)Private(impaler.GetComponent<EnemyImpaler>(), "isStunned"));
        Run("wait 2");
        Assert.True(Get<PlayerBattleBehaviour>("Player").playersTurn);
    }

    [Fact]
    public void RobotSpells()
    {
        Battle("Impaler", "Lizard");
        var robot = Get<Robot>("Robot");
        robot.ApplyLighto();
        // Lighto costs the player 300 health and sets crit and dodge to 50; Poso poisons every
        // contender, while Freezo freezes only the first.
        Run("press L", "wait 0.1");
        Assert.Equal(700, Player.currentHealth);
        Assert.True(Get<Outline>("Player").enabled);
        Assert.Equal(50, Player.critChance);
        Assert.Equal(50, Player.baseDodgeChance);

        robot.ApplyPoso();
        Run("press L", "wait 0.1");
        Assert.All(Manager.contenders, c => Assert.True(c.GetComponent<Enemy>().isPoisoned));

        robot.ApplyFreezo();
        Run("press L", "wait 0.1");
        Assert.True(Manager.contenders[0].GetComponent<Enemy>().isFrozen);
        Assert.False(Manager.contenders[1].GetComponent<Enemy>().isFrozen);
    }

    [Fact]
    public void EnemiesTakeTheirTurnsInOrder()
    {
        Battle("Impaler", "Lizard", "Ghoul", "Sage");
        var log = new StringWriter();
        var output = Console.Out;
        Console.SetOut(log);
        try
        {
            Run("click ItemButton", "wait 22.5");
        }
        finally
        {
            // Restored in finally so a failing Run does not leave Console redirected for later
            // tests.
            Console.SetOut(output);
        }
        // After the item's 1500 only two hits land, 200 and 150; the Sage spends its turn on an
        // eye instead of hitting.
        Assert.Equal(1500 - 200 - 150, Player.currentHealth);
        Assert.Contains("3 атаковал!", log.ToString());
        Assert.Equal(1, Get<EnemySage>("Sage").eyeCounter);
        Assert.True(Get<Robot>("Robot").robotsTurn);
    }

    [Fact]
    public void ImpalerStrikesGrowAndStayAtTheThird()
    {
        var impaler = Impaler();
        var animator = Get<Animator>("Impaler");
        // The third strike is the last step: a fourth attack repeats Attack3 for 300 instead of
        // growing further.
        foreach (var (trigger, hit) in new[] { ("Attack1", 200f), ("Attack2", 300f), ("Attack3", 300f), ("Attack3", 300f) })
        {
            var before = Player.currentHealth;
            impaler.Attack();
            Assert.Equal(trigger, animator.state);
            Frames(2);
            Assert.Equal(hit, before - Player.currentHealth);
        }
    }

    [Fact]
    public void StunnedEnemyRecoversInsteadOfAttacking()
    {
        var impaler = Impaler();
        impaler.GetStunned();
        impaler.Attack();
        // A stunned enemy spends its attack recovering, clearing the stun and dealing no damage.
        Assert.Equal("Придти в себя", AttackText);
        Frames(2);
        Assert.False((bool)Private(impaler, "isStunned"));
        Assert.Equal(100000, Player.currentHealth);
    }

    [Fact]
    public void FrozenEnemiesSkipTheirAttacksAndThawOnFreezeGapTurn()
    {
        Battle("Impaler", "Lizard", "Sage");
        var enemies = Manager.contenders.Select(c => c.GetComponent<Enemy>()).ToArray();
        foreach (var enemy in enemies)
        {
            enemy.freezeGap = 2;
            enemy.GetFrozen();
        }
        // With freezeGap 2 the first round of attacks leaves everyone frozen and the second thaws
        // them; nobody hits, the animator runs at speed 1 again and the Sage makes no eye.
        foreach (var frozen in new[] { true, false })
        {
            foreach (var enemy in enemies)
            {
                enemy.Attack();
            }
            Frames(2);
            Assert.All(enemies, enemy => Assert.Equal(frozen, enemy.isFrozen));
        }
        Assert.Equal(1, Get<Animator>("Impaler").speed);
        Assert.Equal(1000, Player.currentHealth);
        Assert.Equal(0, Get<EnemySage>("Sage").eyeCounter);
    }

    [Fact]
    public void FrozenEnemiesHandTheirTurnOnOnce()
    {
        Battle("Impaler", "Lizard", "Sage");
        foreach (var contender in Manager.contenders)
        {
            contender.GetComponent<Enemy>().GetFrozen();
        }
        // Each frozen enemy passes its turn exactly once, so the index wraps to 0 on the robot's
        // turn instead of skipping past it.
        Run("click ItemButton", "wait 20.5");
        Assert.Equal(0, Manager.attackIndex);
        Assert.True(Get<Robot>("Robot").robotsTurn);
    }

    [Fact]
    public void PoisonCostsAHundredATurnAndTheGhoulAHundredAFrame()
    {
        var impaler = Impaler();
        // One poisoned attack costs the Impaler 100 (1000 to 900); the Ghoul needs only one frame
        // to reach 200.
        impaler.GetPoisoned();
        impaler.Attack();
        Assert.Equal(900, impaler.health);
        var ghoul = Get<EnemyGhoul>("Ghoul");
        ghoul.GetPoisoned();
        Host.Frame();
        Assert.Equal(200, ghoul.health);
    }

    [Fact]
    public void SageEyesEveryContender()
    {
        Battle("Lizard", "Sage");
        var sage = Get<EnemySage>("Sage");
        // Thirty calls are taken as enough for the eye choices to cover both contenders.
        for (int i = 0; i < 30; i++)
        {
            sage.CreateEye();
        }
        Assert.All(Manager.contenders, c => Assert.True(c.GetComponent<Enemy>().isEyed));
    }

    [Fact]
    public void SageEyesTwiceThenHitsForAHundred()
    {
        Battle("Lizard", "Sage");
        var sage = Get<EnemySage>("Sage");
        for (int turn = 0; turn < 2; turn++)
        {
            sage.Attack();
            Assert.Equal("Spawn", Get<Animator>("Sage").state);
            Frames(3);
        }
        Assert.Equal(2, Host.Objects.Count(o => o.name == "Eye(Clone)"));
        var before = Player.currentHealth;
        sage.Attack();
        Assert.Equal("attack2", Get<Animator>("Sage").state);
        Frames(2);
        // The third attack hits for 100, or 200 when the Sage itself carries an eye.
        Assert.Equal(sage.isEyed ? 200 : 100, before - Player.currentHealth);
    }

    [Fact]
    public void EyedLizardSharesHitsWithItsEyeUntilTheEyeDies()
    {
        Battle("Lizard", "Sage");
        var lizard = Get<EnemyLizard>("Lizard");
        // Capped at 50 tries so the loop ends even if the Lizard is never chosen.
        for (int i = 0; i < 50 && !lizard.isEyed; i++)
        {
            Get<EnemySage>("Sage").CreateEye();
        }
        var eye = lizard.respectiveEye.GetComponent<EnemyEye>();
        Host.Frame();
        lizard.Attack();
        Frames(2);
        // Two hits, 100 and 150, leave the player at 750.
        Assert.Equal(1000 - 100 - 150, Player.currentHealth);

        // Of 300, the Lizard keeps only 150 of damage and the eye takes the rest down to 0; three
        // frames later the eye is gone and the Lizard is no longer eyed.
        lizard.TakeDamage(300);
        Assert.Equal(850, lizard.health);
        Assert.Equal(0, eye.health);
        Frames(3);
        Assert.True(eye == null);
        Assert.False(lizard.isEyed);
    }

    [Fact]
    public void DeadEnemiesLeaveAndTheLastEndsTheBattle()
    {
        Battle("Ghoul", "Impaler");
        Get<Enemy>("Impaler").health = 0;
        // A dead enemy leaves contenders and fighters within one short wait, keeping the order
        // player, remaining contenders, robot.
        Run("wait 0.1");
        Assert.Null(Find("Impaler"));
        Assert.Equal(new[] { Find("Ghoul") }, Manager.contenders);
        Assert.Equal(new[] { Find("Player"), Find("Ghoul"), Find("Robot") }, Manager.fighters);

        Get<Enemy>("Ghoul").health = 0;
        // Killing the last contender ends the battle: camera back to z -8, player to its saved
        // position, movement on and the panel hidden.
        Run("wait 1.1");
        Assert.Null(Find("Ghoul"));
        Assert.Empty(Manager.contenders);
        Assert.Equal(-8, Find("Main Camera").transform.position.z);
        Assert.Equal(Manager.playerSavePosition.z, Find("Player").transform.position.z);
        Assert.True(Get<PlayerMovement>("Player").canMove);
        Assert.False(Find("BattlePanel").activeSelf);
    }
}
