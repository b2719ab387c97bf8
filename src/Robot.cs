/*
 * Runs the robot's turn and its special abilities in the battle. On its turn, Return faces and
 * stores the BattleManager's current target and plays the arm attack. Punch then deals 200 damage,
 * stuns the target and raises OnTurn two seconds later. The L key triggers the "Ability"
 * animation, and RobotAbility applies whichever ability an Apply method last chose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Robot : MonoBehaviour
{
    public bool robotsTurn;
    public BattleManager manager;
    private Enemy attackTarget;
    private Animator animator;
    public bool lightning = true;
    public ParticleSystem lightningVFX;
    public TMP_Text attackText;

    public RobotAbilities currentAbility;

    public enum RobotAbilities
    {
        None,
        Lightning,
        Poison,
        Freeze
    }

    private PlayerHealth playerHealth;

    private void Awake()
    {
        // Both tag lookups run in Awake, so tagged BattleManager and Player objects must already
        // exist when the robot loads.
        manager = GameObject.FindGameObjectWithTag("BattleManager").GetComponent<BattleManager>();
        animator = GetComponent<Animator>();
        playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
    }

    private void Start()
    {
        currentAbility = RobotAbilities.None;
    }

    private void Update()
    {
        if (robotsTurn)
        {
            attackText.text = "Ход робота";
        }

        if (robotsTurn && Input.GetKeyDown(KeyCode.Return))
        {
            // Gets the unit direction from the robot to the target so LookRotation can turn the
            // robot to face it before the attack.
            var direction = (manager.target.transform.position - transform.position).normalized;
            transform.rotation = Quaternion.LookRotation(direction);
            // Punch later reads attackTarget, so it depends on this line having run first.
            attackTarget = manager.target.GetComponent<Enemy>();
            animator.Play("Attack_Arm_1");
            robotsTurn = false;
        }

        // This check does not depend on robotsTurn, so any L press fires the ability trigger.
        if (Input.GetKeyDown(KeyCode.L))
        {
            animator.SetTrigger("Ability");
        }
    }

    public void Punch()
    {
        attackTarget.TakeDamage(200);
        attackTarget.GetStunned();
        StartCoroutine(WaitAfterAttack());
    }

    public event Action OnTurn;

    private IEnumerator WaitAfterAttack()
    {
        yield return new WaitForSeconds(2);

        OnTurn?.Invoke();
    }
    

    public void RobotAbility()
    {
        // Lightning goes through PlayerHealth.TakeDamage, so the player may dodge it. It also sets
        // lightningstruck, which PlayerHealth then applies every frame as 50 crit and dodge.
        if (currentAbility == RobotAbilities.Lightning)
        {
            lightningVFX.Play();
            playerHealth.TakeDamage(300);
            playerHealth.lightningstruck = true;
        }

        if (currentAbility == RobotAbilities.Poison)
        {
            // TryGetComponent skips any fighter without an Enemy component, so only enemies are
            // poisoned.
            foreach (var fighter in manager.fighters)
            {
                if (fighter.TryGetComponent<Enemy>(out Enemy enemy))
                {
                    enemy.GetPoisoned();
                }
            }
        }

        if (currentAbility == RobotAbilities.Freeze)
        {
            manager.target.GetComponent<Enemy>().GetFrozen();
        }
    }

    /// <summary>
    /// Raises OnTurn after three seconds, one second longer than the wait after an attack.
    /// </summary>
    public IEnumerator GiveTurn()
    {
        yield return new WaitForSeconds(3);

        OnTurn?.Invoke();
    }

    /// <summary>
    /// The Apply methods only choose the ability; nothing happens until RobotAbility runs, and
    /// Start resets the choice to None.
    /// </summary>
    public void ApplyPoso()
    {
        currentAbility = RobotAbilities.Poison;
    }

    public void ApplyLighto()
    {
        currentAbility = RobotAbilities.Lightning;
    }

    public void ApplyFreezo()
    {
        currentAbility = RobotAbilities.Freeze;
    }
}
