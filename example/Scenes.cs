// The game's three scenes, built in code as the engine would load them, with every field wired as
// the Inspector would: 0 main menu, 1 intro, 2 exploration.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene by creating objects and components and assigning their references directly.
/// Register must run before Host.Start, which loads scene 0 through these builders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The player's push mask comes from this layer: 1 &lt;&lt; 8 = 256, so pushes reach only
    /// objects on layer 8.
    /// </summary>
    public const int CrateLayer = 8;

    public static void Register()
    {
        Host.Register(0, MainMenuScene);
        Host.Register(1, IntroScene);
        Host.Register(2, ExplorationScene);
    }

    /// <summary>
    /// Places an object on the ground plane at (x, 0, z). The parent is used so that hiding it
    /// hides the children, and hidden starts the object inactive so its scripts get no Awake or
    /// Update until it is activated.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0, GameObject parent = null, string tag = "Untagged", bool hidden = false)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, 0, z);
        o.transform.parent = parent?.transform;
        o.SetActive(!hidden);
        return o;
    }

    /// <summary>
    /// Like Make, but returns the new component, which stays at the origin, so the caller can keep
    /// a typed reference.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool hidden = false) where T : Component, new() =>
        Make(name, parent: parent, hidden: hidden).AddComponent<T>();

    // A private [SerializeField] field, set as the Inspector sets it.
    static void Wire(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// The names come in pairs, a state or trigger followed by the method its clip calls: "Slash",
    /// "Slash" makes the Slash trigger send Slash. An odd count throws IndexOutOfRangeException,
    /// and a repeated name keeps only its last method.
    /// </summary>
    static Animator Animate(GameObject o, params string[] events)
    {
        var animator = o.AddComponent<Animator>();
        for (int i = 0; i < events.Length; i += 2)
        {
            animator.events[events[i]] = new[] { events[i + 1] };
        }
        return animator;
    }

    static void MainMenuScene()
    {
        // These references are set while the scene is built, before the first frame runs Awake and
        // Start. The buttons are children of their panels, so switching a panel shows or hides
        // them.
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.mainMenuPanel = Make("MainMenuPanel");
        menu.settingsPanel = Make("SettingsPanel");
        menu.startButton = Make<Button>("StartButton", menu.mainMenuPanel);
        menu.settingsButton = Make<Button>("SettingsButton", menu.mainMenuPanel);
        menu.exitButton = Make<Button>("ExitButton", menu.mainMenuPanel);
        menu.backButton = Make<Button>("BackButton", menu.settingsPanel);
        menu.volumeSlider = Make<Slider>("VolumeSlider", menu.settingsPanel);
        menu.fullscreenToggle = Make<Toggle>("FullscreenToggle", menu.settingsPanel);
        menu.resolutionDropdown = Make<TMP_Dropdown>("ResolutionDropdown", menu.settingsPanel);

        // The AudioSource and MusicManager share one object.
        Make<AudioSource>("MusicManager").gameObject.AddComponent<MusicManager>();

        var skyboxDropdown = Make<Dropdown>("SkyboxDropdown");
        skyboxDropdown.AddOptions(new List<string> { "Day", "Night" });
        var skyboxChanger = skyboxDropdown.gameObject.AddComponent<SkyboxChanger>();
        // The materials are listed in the same order as the dropdown's options. The listener
        // ignores the new index and just calls ChangeSkybox on every change.
        skyboxChanger.Skyboxes = new[] { new Material("Day"), new Material("Night") };
        skyboxDropdown.onValueChanged.AddListener(_ => skyboxChanger.ChangeSkybox());

        var sample = Make("DropdownSample").AddComponent<DropdownSample>();
        var withoutPlaceholder = Make<TMP_Dropdown>("DropdownWithoutPlaceholder");
        withoutPlaceholder.AddOptions(new List<string> { "Option A", "Option B", "Option C" });
        var withPlaceholder = Make<TMP_Dropdown>("DropdownWithPlaceholder");
        withPlaceholder.AddOptions(new List<string> { "Option A", "Option B", "Option C" });
        // This dropdown starts at -1, which is not an option index.
        withPlaceholder.value = -1;
        // The field names must match exactly. Otherwise GetField gives null and SetValue throws
        // while the scene is being built.
        Wire(sample, "text", Make<TextMeshProUGUI>("SampleText"));
        Wire(sample, "dropdownWithoutPlaceholder", withoutPlaceholder);
        Wire(sample, "dropdownWithPlaceholder", withPlaceholder);
        Make<Button>("SampleButton").onClick.AddListener(sample.OnButtonClick);
    }

    static void IntroScene()
    {
        Make("Intro").AddComponent<Intro>();
        Make<TextMeshProUGUI>("IntroText").text = "Enter";
    }

    static void ExplorationScene()
    {
        // The camera sits 5 up and 8 behind the origin and is tilted 20 degrees about the x axis.
        var mainCamera = Make("Main Camera", tag: "MainCamera");
        mainCamera.transform.position = new Vector3(0, 5, -8);
        mainCamera.transform.rotation = Quaternion.Euler(new Vector3(20, 0, 0));
        var info = Make("Info", tag: "Info").AddComponent<TextMeshProUGUI>();
        // A single AttackText is shared by the player, the robot and the enemies.
        var attackText = Make<TextMeshProUGUI>("AttackText");

        var player = Make("Player", tag: "Player");
        player.AddComponent<CharacterController>();
        Animate(player, "Slash", "Slash");
        player.AddComponent<PlayerMovement>();
        player.AddComponent<PlayerHealth>().healthBar = Make<Image>("HealthBar");
        player.AddComponent<PlayerBattleBehaviour>().attackText = attackText;
        var push = player.AddComponent<BasicRigidBodyPush>();
        push.canPush = true;
        // The int 256 becomes a LayerMask through its implicit conversion.
        push.pushLayers = 1 << CrateLayer;
        player.AddComponent<Outline>().enabled = false;

        var robot = Make("Robot", -2, 0, tag: "Robot");
        Animate(robot, "Attack_Arm_1", "Punch", "Ability", "RobotAbility");
        var robotScript = robot.AddComponent<Robot>();
        robotScript.lightningVFX = robot.AddComponent<ParticleSystem>();
        robotScript.attackText = attackText;

        var manager = Make("BattleManager", tag: "BattleManager").AddComponent<BattleManager>();
        manager.battlePanel = Make("BattlePanel");
        manager.attackButton = Make<Button>("AttackButton", manager.battlePanel);
        manager.itemButton = Make<Button>("ItemButton", manager.battlePanel);
        // The arena position is at z = 60, apart from the rest of the scene.
        manager.arenaPlayerPosition = Make("ArenaPosition", 0, 60);
        manager.robot = robot;

        var legacy = Make("LegacyInterface", tag: "LegacyInterface").AddComponent<InputText>();
        // The panel, the weapons, the book and the trait buttons all start inactive until a script
        // activates them.
        legacy.heritagePanel = Make("HeritagePanel", hidden: true);
        legacy.inputField = Make<TMP_InputField>("InputField");
        // Hand is a child of Player, and the dagger and knife are children of Hand, so hiding the
        // player hides all of them.
        legacy.hand = Make("Hand", parent: player).transform;
        legacy.dagger = Make("Dagger", parent: legacy.hand.gameObject, hidden: true);
        legacy.knife = Make("Knife", parent: legacy.hand.gameObject, hidden: true);
        legacy.book = Make("Book", hidden: true);
        legacy.bookText = Make<TextMeshProUGUI>("BookText", legacy.book);
        legacy.athleteButton = Make<Button>("AthleteButton", hidden: true);
        legacy.runnerButton = Make<Button>("RunnerButton", hidden: true);
        legacy.outlawButton = Make<Button>("OutlawButton", hidden: true);
        legacy.aviatorButton = Make<Button>("AviatorButton", hidden: true);
        legacy.vampireButton = Make<Button>("VampireButton", hidden: true);
        legacy.posoButton = Make<Button>("PosoButton", hidden: true);
        legacy.lightoButton = Make<Button>("LightoButton", hidden: true);
        legacy.freezoButton = Make<Button>("FreezoButton", hidden: true);
        legacy.weaponsDropdown = Make<TMP_Dropdown>("WeaponsDropdown");

        var crate = Make("Crate", 0, -6);
        crate.layer = CrateLayer;
        crate.AddComponent<Collider>();
        crate.AddComponent<Rigidbody>();

        // There are eight names, and each one becomes an object called "Book" plus the name.
        string[] names = { "КрисОнгер", "ГерманНовак", "ДжеймсПайпер", "МаксимГальперов", "СтрадЗарович", "Позо", "Лайто", "Фризо" };
        for (int i = 0; i < names.Length; i++)
        {
            // The first book is at x = 2; book i (for i ≥ 1) is at x = -10·i, which gives -10 up
            // to -70, all at z = 0.
            Make("Book" + names[i], i == 0 ? 2 : -10 * i, 0).AddComponent<BookManager>().humanName = names[i];
        }

        // The enemies stand in a row at z = 14, at x = -1.5, -0.5, 0.5 and 1.5.
        var ghoul = Enemy("Ghoul", -1.5f);
        ghoul.AddComponent<Animation>();
        // The ghoul uses the legacy Animation, which has no events, so none of its methods are
        // called by clips.
        ghoul.AddComponent<EnemyGhoul>().info = info;

        var impaler = Enemy("Impaler", -0.5f);
        // All three attacks send DealDamage; Unstun sends GetUnstunned, and die sends Die.
        Animate(impaler, "Attack1", "DealDamage", "Attack2", "DealDamage", "Attack3", "DealDamage", "Unstun", "GetUnstunned", "die", "Die");
        impaler.AddComponent<EnemyImpaler>().attackText = attackText;

        var lizard = Enemy("Lizard", 0.5f);
        Animate(lizard, "Attack1", "DealDamage", "Attack2", "DealDamage", "Unstun", "GetUnstunned", "die", "Die");
        lizard.AddComponent<EnemyLizard>().attackText = attackText;

        // The eye is made with Make rather than Enemy, so it has no Collider or Outline, and it
        // starts hidden. The sage keeps it as eyeMonster, and the sage's Spawn clip sends
        // CreateEye.
        var eye = Make("Eye", hidden: true);
        Animate(eye, "die", "DestroyEnemy");
        eye.AddComponent<EnemyEye>();

        var sage = Enemy("Sage", 1.5f);
        Animate(sage, "attack2", "DealDamage", "Spawn", "CreateEye", "Unstun", "GetUnstunned", "die", "Die");
        var sageScript = sage.AddComponent<EnemySage>();
        sageScript.attackText = attackText;
        sageScript.eyeMonster = eye;
    }

    /// <summary>
    /// Every enemy gets a Collider and a disabled Outline at z = 14.
    /// </summary>
    static GameObject Enemy(string name, float x)
    {
        var enemy = Make(name, x, 14);
        enemy.AddComponent<Collider>();
        enemy.AddComponent<Outline>().enabled = false;
        return enemy;
    }
}
