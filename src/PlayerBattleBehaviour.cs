/*
 * Runs the player's side of a turn-based battle. On the player's turn, Return takes the
 * BattleManager's current target and triggers the "Slash" animation. Slash then deals damage from
 * baseDamage, a crit roll against PlayerHealth.critChance and optional vampiric healing. OnTurn is
 * raised two seconds after an attack, at once after a heal, or three seconds into GiveTurn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PlayerBattleBehaviour : MonoBehaviour
{
    public bool playersTurn;
    private Animator animator;
    private BattleManager manager;
    private Enemy attackTarget;
    private PlayerHealth playerHealth;
    public bool isCrit = false;
    private float damage;

    public float baseDamage = 300;

    public TMP_Text attackText;

    public event Action OnTurn;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        manager = GameObject.FindGameObjectWithTag("BattleManager").GetComponent<BattleManager>();
        playerHealth = GetComponent<PlayerHealth>();
    }

    private void Start()
    {

    }

    private void Update()
    {
        if (playersTurn)
        {
            attackText.text = "Ход человека";
        }
        if (playersTurn && Input.GetKeyDown(KeyCode.Return))
        {
            // attackTarget is stored here and read later by Slash, so Slash needs a Return press
            // to have set it first.
            attackTarget = manager.target.GetComponent<Enemy>();
            Debug.Log("Игрок атаковал!");
            Attack("Slash");
            // Clearing the flag at once stops a second Return press from attacking again in the
            // same turn.
            playersTurn = false;
        }
    }

    public void Attack(string attackName)
    {
        animator.SetTrigger(attackName);
    }
    
    public void Slash()
    {
        // CheckForCrit only ever sets isCrit to true, so it is reset at the end of Slash to let
        // the next attack roll fresh.
        CheckForCrit();
        if (isCrit == false)
        {
            damage = baseDamage;
        }

        if (isCrit == true)
        {
            // A crit multiplies damage by 2.5, so the default 300 becomes 750.
            damage = baseDamage * 2.5f;
        }

        if (playerHealth.vampiric)
        {
            // Vampiric healing gives back half the damage dealt, 150 on a normal 300 hit.
            var heal = damage / 2;
            playerHealth.HealPlayer(heal);
        }
        attackTarget.TakeDamage(damage);
        StartCoroutine(WaitAfterAttack());
        isCrit = false;
    }


    private IEnumerator WaitAfterAttack()
    {
        yield return new WaitForSeconds(2);

        OnTurn?.Invoke();
    }

    private void CheckForCrit()
    {
        // Integer Random.Range excludes the upper bound, giving 1 to 100, so a critChance of 5
        // crits on rolls 1 to 5.
        var critChance = UnityEngine.Random.Range(1, 101);
        if (critChance <= playerHealth.critChance)
        {
            isCrit = true;
        }
    }

    /// <summary>
    /// Heals a fixed 500 and passes the turn at once, without the delay used after attacks.
    /// </summary>
    public void ApplyHeal()
    {
        playerHealth.HealPlayer(500);
        playersTurn = false;
        OnTurn?.Invoke();
    }

    public IEnumerator GiveTurn()
    {
        yield return new WaitForSeconds(3);

        OnTurn?.Invoke();
    }
}
