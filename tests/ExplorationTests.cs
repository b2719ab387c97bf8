/*
 * Covers play outside battle: walking, pushing crates, the heritage panel, typed names, books,
 * weapon choice and player health. Each test calls Start(2), then drives input through Run command
 * strings or Type, and checks positions, player stats, active objects and UI text. Several tests
 * move the player next to a named book before pressing E, because reading depends on the player's
 * position.
 */
using TMPro;
using UnityEngine;
using Xunit;
using static Game;

public class ExplorationTests
{
    [Fact]
    public void Walking()
    {
        Start(2);
        var player = Find("Player").transform;
        // One unit of sideways axis held for 1 gives x close to 5, so walking speed is about 5 per
        // unit of wait, and the player turns to face +x.
        Run("axis 1 0", "wait 1");
        Assert.InRange(player.position.x, 4.9f, 5.1f);
        Assert.True(player.forward.x > 0.9f);

        Get<PlayerMovement>("Player").canMove = false;
        // With canMove off the position must not change at all.
        Run("wait 1");
        Assert.InRange(player.position.x, 4.9f, 5.1f);
    }

    [Fact]
    public void Pushing()
    {
        Start(2);
        // Walking backward into the crate pushes it along -z only, with no sideways or vertical
        // velocity.
        Run("axis 0 -1", "wait 1.5");
        var velocity = Get<Rigidbody>("Crate").velocity;
        Assert.True(velocity.z < 0);
        Assert.Equal(0, velocity.x);
        Assert.Equal(0, velocity.y);
    }

    /// <summary>
    /// Both conditions matter: a kinematic body on the crate layer and a dynamic body on layer 0
    /// each stay still.
    /// </summary>
    [Theory]
    [InlineData(true, Scenes.CrateLayer)]
    [InlineData(false, 0)]
    public void KinematicOrUnlayeredBodyIsNotPushed(bool kinematic, int layer)
    {
        Start(2);
        Get<Rigidbody>("Crate").isKinematic = kinematic;
        Find("Crate").layer = layer;
        Run("axis 0 -1", "wait 1.5");
        Assert.Equal(0, Get<Rigidbody>("Crate").velocity.z);
    }

    [Fact]
    public void HeritagePanel()
    {
        Start(2);
        Run("press Tab");
        Assert.True(Find("HeritagePanel").activeSelf);
        Assert.StartsWith("Узнавайте имена", Get<TMP_Text>("Info").text);
        Run("press Tab");
        Assert.False(Find("HeritagePanel").activeSelf);
    }

    [Fact]
    public void TypedNames()
    {
        Start(2);
        var weapons = Get<TMP_Dropdown>("WeaponsDropdown").options;
        var robot = Get<Robot>("Robot");
        // Weapon options are appended in typing order, so the first weapon name typed fills index
        // 0 and the second fills index 1.
        Type("КрисОнгер");
        Assert.Equal(1400, Player.maxHealth);
        Assert.True(Find("AthleteButton").activeSelf);
        Assert.Equal("Горлорез", weapons[0].text);
        Assert.True(Find("Dagger").activeSelf);
        Type("ГерманНовак");
        Assert.Equal(10, Get<PlayerMovement>("Player").walkSpeed);
        Assert.True(Find("RunnerButton").activeSelf);
        Type("ДжеймсПайпер");
        Assert.Equal(20, Player.critChance);
        Assert.Equal("Вспарыватель", weapons[1].text);
        Assert.True(Find("OutlawButton").activeSelf);
        Type("МаксимГальперов");
        Assert.Equal(30, Player.baseDodgeChance);
        Assert.True(Find("AviatorButton").activeSelf);
        Type("СтрадЗарович");
        Assert.True(Player.vampiric);
        Assert.True(Find("VampireButton").activeSelf);
        Type("Позо");
        Assert.Equal(Robot.RobotAbilities.Poison, robot.currentAbility);
        Type("Лайто");
        Assert.Equal(Robot.RobotAbilities.Lightning, robot.currentAbility);
        Type("Фризо");
        Assert.Equal(Robot.RobotAbilities.Freeze, robot.currentAbility);
    }

    [Fact]
    public void WordThatIsNoNameChangesNothing()
    {
        Start(2);
        // A word that is no name and a near miss of a name both leave buff, health, weapons,
        // buttons and the robot's spell untouched.
        Type("Оружие");
        Type("кришонгер");
        Assert.Equal(PlayerHealth.PlayerBuff.None, Player.currentBuff);
        Assert.Equal(1000, Player.maxHealth);
        Assert.Empty(Get<TMP_Dropdown>("WeaponsDropdown").options);
        Assert.False(Find("AthleteButton").activeSelf);
        Assert.Equal(Robot.RobotAbilities.None, Get<Robot>("Robot").currentAbility);
    }

    [Fact]
    public void HeritageAndSpellButtons()
    {
        Start(2);
        Type("ГерманНовак");
        // The last heritage typed becomes current, and clicking an unlocked button switches back
        // to it.
        Type("КрисОнгер");
        Assert.Equal(PlayerHealth.PlayerBuff.Athlete, Player.currentBuff);
        Run("click RunnerButton");
        Assert.Equal(PlayerHealth.PlayerBuff.Runner, Player.currentBuff);

        Find("Player").transform.position = Find("BookЛайто").transform.position;
        // The short wait lets the player's new position register before E opens the book and the
        // spell button grants Lightning.
        Run("wait 0.1", "press E", "click LightoButton");
        Assert.Equal(Robot.RobotAbilities.Lightning, Get<Robot>("Robot").currentAbility);
    }

    [Fact]
    public void Weapons()
    {
        Start(2);
        Type("КрисОнгер");
        Type("ДжеймсПайпер");
        // Setting the dropdown index shows only the chosen weapon and hides the other.
        Run("set WeaponsDropdown 1");
        Assert.True(Find("Knife").activeSelf);
        Assert.False(Find("Dagger").activeSelf);
        Run("set WeaponsDropdown 0");
        Assert.True(Find("Dagger").activeSelf);
        Assert.False(Find("Knife").activeSelf);
    }

    [Fact]
    public void Books()
    {
        Start(2);
        Run("press E");
        Assert.True(Find("Book").activeSelf);
        Assert.StartsWith("В 1967 году Крис Онгер", Get<TMP_Text>("BookText").text);
        Assert.True(Find("AthleteButton").activeSelf);
        // The book that was read disappears from the scene after opening.
        Assert.Null(Find("BookКрисОнгер"));
        Run("press Escape");
        Assert.False(Find("Book").activeSelf);
    }

    [Fact]
    public void BookOpensOnlyWithinReachNotOncePassed()
    {
        Start(2);
        // At (-5, 0, 0) no book is within reach, so E opens nothing and both nearby books remain.
        Find("Player").transform.position = new Vector3(-5, 0, 0);
        Run("press E");
        Assert.False(Find("Book").activeSelf);
        Assert.NotNull(Find("BookКрисОнгер"));
        Assert.NotNull(Find("BookГерманНовак"));

        Find("Player").transform.position = Find("BookМаксимГальперов").transform.position;
        Run("wait 0.1", "press E");
        // Standing on a farther book reads only that one; books passed on the way stay unread.
        Assert.True(Find("AviatorButton").activeSelf);
        Assert.False(Find("AthleteButton").activeSelf);
        Assert.NotNull(Find("BookКрисОнгер"));
    }

    [Fact]
    public void PlayerHealthTakesHitsAndHeals()
    {
        Start(2);
        var bar = Get<UnityEngine.UI.Image>("HealthBar");
        Player.baseDodgeChance = 100;
        // With full dodge the P hit misses and plays Dodge; with none it costs 500, and the bar
        // reads current over max: 500/1000 = 0.5, then 750/1000 = 0.75.
        Run("press P");
        Assert.Equal(1000, Player.currentHealth);
        Assert.Equal(1, bar.fillAmount);
        Assert.Equal("Dodge", Get<Animator>("Player").state);

        Player.baseDodgeChance = 0;
        Run("press P");
        Assert.Equal(500, Player.currentHealth);
        Assert.Equal(0.5f, bar.fillAmount);
        Player.HealPlayer(250);
        Assert.Equal(750, Player.currentHealth);
        Assert.Equal(0.75f, bar.fillAmount);
    }

    [Fact]
    public void PlayerAtZeroHealthDiesAndStopsWalking()
    {
        Start(2);
        Player.currentHealth = 0;
        // One frame at zero health is enough to play Die, after which axis input no longer moves
        // the player.
        Host.Frame();
        Assert.Equal("Die", Get<Animator>("Player").state);
        Run("axis 1 0", "wait 0.5");
        Assert.Equal(0, Find("Player").transform.position.x);
    }
}
