// Drives the game as example/ does: its scene builders, its commands, one frame at a time.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    /// <summary>
    /// Runs Scenes.Register once, before the first use of any Game member, so every test that goes
    /// through these helpers has it done first.
    /// </summary>
    static Game() => Scenes.Register();

    public static void Start(int scene)
    {
        Host.Start(scene);
        Host.Frame();
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Commands.Run(command);
        }
    }

    /// <summary>
    /// Takes the first object in Host.Objects with that exact name, or null when none matches; Get,
    /// Player and Manager then call GetComponent on that null.
    /// </summary>
    public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>
    /// Only fields declared on the script's own type are found, not private fields of its base
    /// classes; a missing field makes GetField return null and GetValue throw.
    /// </summary>
    public static object Private(object script, string field) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);

    public static PlayerHealth Player => Get<PlayerHealth>("Player");

    public static BattleManager Manager => Get<BattleManager>("BattleManager");

    /// <summary>The exploration scene with only these enemies, walked into until their battle starts.</summary>
    public static void Battle(params string[] enemies)
    {
        Start(2);
        // For example, Battle("Ghoul") deactivates Impaler, Lizard and Sage, so only the Ghoul can
        // join the fight.
        foreach (var other in new[] { "Ghoul", "Impaler", "Lizard", "Sage" }.Except(enemies))
        {
            Find(other).SetActive(false);
        }
        // With dodging at zero, the player's dodge chance can't change battle results between
        // runs.
        Player.baseDodgeChance = 0;
        // Holds the axis forward for the wait so the player walks into the enemies, then releases
        // it; the assert below requires every listed enemy to be a contender.
        Run("axis 0 1", "wait 3", "axis 0 0");
        Assert.Equal(enemies.Length, Manager.contenders.Count);
    }

    public static void Type(string word)
    {
        Run("set InputField " + word, "press Return");
        Host.Frame();
    }
}
