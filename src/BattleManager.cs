/*
 * Detects nearby enemies and runs a turn-based battle against them. Each Update scans a sphere
 * around the player, registers new Enemy objects as contenders and subscribes to their death. Once
 * any enemy is within 5 units, all contenders and the player are frozen, and GoToArena moves the
 * player to the arena. StartBattle then lines up the enemies, places the camera and robot, and
 * builds the fighters turn order. Turns pass when a fighter's OnTurn event calls TakeTurn, while
 * W, S and Return pick and face a target; when the last contender dies, EndBattle restores the
 * camera, the player's saved position and movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BattleManager : MonoBehaviour
{
    // GameObjects
    GameObject player;
    GameObject mCamera;

    // Positions, Rotations
    Vector3 cameraPosition;

    // Values
    [SerializeField] float radius = 10f;

    // Bool
    bool battleStarted = false;
    bool canStartBattle = true;

    // Collections
    public List<GameObject> contenders = new List<GameObject>();
    /// <summary>
    /// Arena spots filled by StartBattle, one per contender, 3 units apart along the player's right
    /// axis.
    /// </summary>
    List<Vector3> positions = new List<Vector3>();
    /// <summary>
    /// Turn order built by AddFighter: the player, then the contenders in list order, then the
    /// robot; attackIndex walks through it.
    /// </summary>
    public List<GameObject> fighters = new List<GameObject>();

    // Targeting
    public GameObject target;
    /// <summary>
    /// Index into contenders of the highlighted target; newTargetIndex holds the clamped candidate
    /// computed from W/S.
    /// </summary>
    private int targetIndex = 0;
    private int newTargetIndex = 0;

    // Animators
    Animator playerAnimator;

    // Scripts
    PlayerMovement playerMovement;
    PlayerBattleBehaviour playerBattleBehaviour;

    // Enums
    public enum TurnStates { PlayerTurn, EnemyTurn }
    public TurnStates currentTurn;

    public enum PlayerBattleStates { None, Menu, Attack }

    // Ints 
    public int attackIndex;

    // Vector3s
    public Vector3 playerSavePosition;

    // Quaternions
    Quaternion cameraSaveRotation;

    // Buttons
    public Button attackButton;
    public Button itemButton;

    // Panels
    public GameObject battlePanel;

    /// <summary>
    /// Marker whose position and rotation the player takes on entering the arena.
    /// </summary>
    public GameObject arenaPlayerPosition;
    /// <summary>
    /// Placed 3 units to the player's left in the arena and given the last slot in the turn order.
    /// </summary>
    public GameObject robot;

    /// <summary>
    /// Drives the battle panel in Update: None hides it, Menu shows it, and Attack leaves it as it
    /// is.
    /// </summary>
    PlayerBattleStates currentBattleState;
    /// <summary>
    /// The camera position and rotation captured here are what EndBattle restores after every
    /// battle.
    /// </summary>
    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        mCamera = GameObject.FindGameObjectWithTag("MainCamera");
        cameraPosition = mCamera.transform.position;
        playerAnimator = player.GetComponent<Animator>();
        playerMovement = player.GetComponent<PlayerMovement>();
        playerBattleBehaviour = player.GetComponent<PlayerBattleBehaviour>();
        cameraSaveRotation = mCamera.transform.rotation;
    }

    private void Start()
    {
        // Subscribe to button events
        attackButton.onClick.AddListener(EnterAttackState);
        itemButton.onClick.AddListener(TakeHealPotion);
        currentBattleState = PlayerBattleStates.None;
    }

    private void Update()
    {
        if(currentBattleState == PlayerBattleStates.None)
        {
            battlePanel.SetActive(false);
        }

        if(currentBattleState == PlayerBattleStates.Menu)
        {
            battlePanel.SetActive(true);
        }
        
        // Enemies inside radius are registered once each: clearing canBeAdded on first sight stops
        // later frames from adding or subscribing them again.
        Collider[] colliders = Physics.OverlapSphere(player.transform.position, radius);
        foreach (Collider collider in colliders)
        {
            Enemy enemy = collider.GetComponent<Enemy>();
            if (enemy != null)
            {
                if (enemy.canBeAdded == true)
                {
                    contenders.Add(collider.gameObject);
                    enemy.canBeAdded = false;
                    enemy.OnDeath += OnEnemyDeath;
                }
                // Any enemy within 5 units triggers the battle, which pulls in every contender
                // seen so far, not just the close one.
                if (enemy.distanceToPlayer <= 5)
                {
                    if(canStartBattle == true)
                    {
                        foreach(GameObject contender in contenders)
                        {
                            Enemy c = contender.GetComponent<Enemy>();
                            if(c != null)
                            {
                                c.canMove = false;
                                c.InitiateBattle();
                            }
                        }
                        player.GetComponent<PlayerMovement>().canMove = false;
                        StartCoroutine(GoToArena());
                        // Cleared right after the coroutine starts, so later frames and other
                        // overlapping enemies do not start the sequence again.
                        canStartBattle = false;
                    }
                }
            }
        }
        // While battling, the current target is re-highlighted and its info shown on every frame.
        if (battleStarted == true)
        {
            newTargetIndex = targetIndex;
            target = contenders[targetIndex];
            target.GetComponent<Outline>().enabled = true;
            target.GetComponent<Enemy>().ShowInfo();
            


            // W moves to the next contender and S to the previous one, clamped at the ends rather
            // than wrapping; with 3 contenders, W at index 2 stays at 2. The old target's Outline
            // is turned off before the new one's is turned on.
            if (Input.GetKeyDown(KeyCode.W))
            {
                newTargetIndex++;
                if (newTargetIndex >= contenders.Count)
                {
                    newTargetIndex = contenders.Count - 1;
                }
                targetIndex = newTargetIndex;
                target.GetComponent<Outline>().enabled = false;
                target = contenders[targetIndex];
                target.GetComponent<Outline>().enabled = true;
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                newTargetIndex--;
                if (newTargetIndex < 0)
                {
                    newTargetIndex = 0;
                }
                targetIndex = newTargetIndex;
                target.GetComponent<Outline>().enabled = false;
                target = contenders[targetIndex];
                target.GetComponent<Outline>().enabled = true;
            }
            

            if(Input.GetKeyDown(KeyCode.Return))
            {
                // Quaternion.Slerp clamps t to 1, so at 60 fps the factor 100 × 0.0167 ≈ 1.7 turns
                // the player to face the target within a single frame.
                Vector3 direction = (target.transform.position - player.transform.position).normalized;
                playerMovement.rotation = Quaternion.LookRotation(direction);

                player.transform.rotation = Quaternion.Slerp(player.transform.rotation, playerMovement.rotation, 100 * Time.deltaTime);
            }
            if(contenders.Count == 0)
            {
                EndBattle();
            }
        }
    }

    /// <summary>
    /// Called by GoToArena once the player stands at the arena marker; it places the camera
    /// relative to the player, lines up the enemies, then builds the turn order and runs the first
    /// turn before targeting is enabled.
    /// </summary>
    void StartBattle()
    {
        int contendersCount = contenders.Count;
        currentTurn = TurnStates.PlayerTurn;
        playerAnimator.Play("CombatIdle");

        Vector3 cameraOffset = new Vector3(4f, 3f, -1f);
        Vector3 cameraRotationOffset = new Vector3(30f, -30f, 0f);

        mCamera.transform.position = player.transform.position + cameraOffset;
        mCamera.transform.rotation = player.transform.rotation * Quaternion.Euler(cameraRotationOffset);

        Vector3 offsetPosition;

        int i = 0;

        // Enemies stand 5 units ahead, 3 units apart and centred on the player's forward line.
        // With an odd count of 3 the first is at right×3, then 0 and −3. With an even count of 4,
        // the integer (4−1)/2 is 1, so the first is at right×4.5, then 1.5, −1.5 and −4.5.
        if (contendersCount % 2 != 0)
        {
            offsetPosition = player.transform.position + player.transform.forward * 5f + player.transform.right * (((contendersCount - 1) / 2) * 3);

            for (; i < contendersCount; i++)
            {
                positions.Add(offsetPosition);
                offsetPosition = offsetPosition - player.transform.right * 3;
            }
        }
        else if (contendersCount % 2 == 0)
        {
            offsetPosition = player.transform.position + player.transform.forward * 5f + player.transform.right * (1.5f + ((contendersCount - 1) / 2) * 3);

            for (; i < contendersCount; i++)
            {
                positions.Add(offsetPosition);
                offsetPosition = offsetPosition - player.transform.right * 3;
            }
        }
        i = 0;
        for (; i < contendersCount; i++)
        {
            contenders[i].transform.position = positions[i];
        }
        robot.transform.position = player.transform.position + player.transform.right * -3;
        currentBattleState = PlayerBattleStates.Menu;
        // AddFighter must run before TakeTurn, which indexes fighters with attackIndex.
        AddFighter();
        TakeTurn();
        battleStarted = true;
    }

    /// <summary>
    /// Subscribed to each contender's OnDeath; it removes the enemy from both lists and either ends
    /// the battle or retargets the first remaining contender.
    /// </summary>
    void OnEnemyDeath(GameObject enemy)
    {
        contenders.Remove(enemy);
        fighters.Remove(enemy);
        Debug.Log("Враг удален из списка");
        if(contenders.Count == 0)
        {
            EndBattle();
        }
        else
        {
            targetIndex = 0;
            target = contenders[targetIndex];
        }       
    }
    /// <summary>
    /// Returns the player to the position saved by GoToArena and the camera to its Awake transform;
    /// setting the state to None makes the next Update hide the battle panel.
    /// </summary>
    void EndBattle()
    {
        mCamera.transform.position = cameraPosition;
        playerMovement.canMove = true;
        playerAnimator.SetTrigger("Default");
        battleStarted = false;
        Debug.Log("Битва завершена!");
        player.transform.position = playerSavePosition;
        mCamera.transform.rotation = cameraSaveRotation;
        currentBattleState = PlayerBattleStates.None;
    }

    /// <summary>
    /// Subscribes TakeTurn to OnTurn on any Enemy, PlayerBattleBehaviour or Robot found on each
    /// fighter, so a fighter raising it hands the turn to the next one.
    /// </summary>
    void AddFighter()
    {
        fighters.Add(player);
        fighters.AddRange(contenders);
        fighters.Add(robot);

        foreach(GameObject fighter in fighters)
        {
            if (fighter.TryGetComponent(out Enemy enemy))
            {
                enemy.OnTurn += TakeTurn;
            }
            if(fighter.TryGetComponent(out PlayerBattleBehaviour player))
            {
                player.OnTurn += TakeTurn;
            }
            if(fighter.TryGetComponent(out Robot robot))
            {
                robot.OnTurn += TakeTurn;
            }
            

        }        
    }

    /// <summary>
    /// Starts the turn of fighters[attackIndex]: the player and robot get a flag set and an enemy's
    /// Attack is called; then attackIndex advances and wraps, so with 4 fighters index 3 is
    /// followed by 0.
    /// </summary>
    private void TakeTurn()
    {
       
        if (fighters[attackIndex].TryGetComponent(out PlayerBattleBehaviour player))
        {
            player.playersTurn = true;
        }
        if (fighters[attackIndex].TryGetComponent(out Enemy enemy))
        {
            enemy.Attack();
        }
        if (fighters[attackIndex].TryGetComponent(out Robot robot))
        {
            robot.robotsTurn = true;
        }

        attackIndex++;
        if (attackIndex > fighters.Count - 1)
        {
            attackIndex = 0;
        }
    }
    /// <summary>
    /// Saves the pre-battle position for EndBattle, then moves the player to the arena marker while
    /// its Animator is disabled, waiting a frame on each side before re-enabling it and calling
    /// StartBattle.
    /// </summary>
    IEnumerator GoToArena()
    {
        playerSavePosition = player.transform.position;


        if (playerAnimator != null)
        {
            playerAnimator.enabled = false;
        }
        yield return null;

        player.transform.position = arenaPlayerPosition.transform.position;
        player.transform.rotation = arenaPlayerPosition.transform.rotation;

        yield return null;

        if (playerAnimator != null)
        {
            playerAnimator.enabled = true;
        }

        StartBattle();
    }

    void HealPlayer()
    {
        player.GetComponent<PlayerHealth>().TakeDamage(-500f);
    }
    void TakeHealPotion()
    {
        playerBattleBehaviour.ApplyHeal();
    }
    /// <summary>
    /// Only changes the state; while it is Attack, Update neither shows nor hides the panel.
    /// </summary>
    void EnterAttackState()
    {
        currentBattleState = PlayerBattleStates.Attack;
    }
}
