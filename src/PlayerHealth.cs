/*
 * Holds the player's health, crit and dodge stats and the active buff. Each frame, Update checks
 * for death and reapplies the current buff's stat override. Once lightningstruck is set, it also
 * raises crit and dodge to 50 and shows the outline. TakeDamage rolls a dodge against
 * baseDodgeChance before it subtracts health and updates the health bar fill. The Enable methods
 * choose which buff Update applies.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    public float currentHealth;
    public float maxHealth = 1000;
    public int critChance = 5;
    public int baseDodgeChance = 15;

    public Image healthBar;
    private Animator animator;
    private PlayerMovement playerMovement;
    public bool vampiric;

    public bool haveAthleteBuff;
    public bool haveRunnerBuff;
    public bool haveOutlawBuff;
    public bool haveAviatorBuff;
    public bool haveVampireBuff;

    public bool lightningstruck;

    public enum PlayerBuff
    {
        None,
        Athlete,
        Runner,
        Outlaw,
        Aviator,
        Vampire 
    }

    private Outline outline;

    public PlayerBuff currentBuff;

    private void Awake()
    {
        // Health starts at the default maxHealth; the Athlete buff later raises maxHealth to 1400
        // without changing currentHealth, so later fill ratios are taken against 1400.
        currentHealth = maxHealth;
        animator = GetComponent<Animator>();
        playerMovement = GetComponent<PlayerMovement>();
        outline = GetComponent<Outline>();
    }

    private void Update()
    {
        // While health is at or below zero, Die is called again every frame.
        if (currentHealth <= 0)
        {
            Die();
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            TakeDamage(500);
        }
        // Buffs set stats to fixed values rather than adding to them, so applying them every frame
        // does not stack. Values set by an earlier buff stay until something changes them.
        switch (currentBuff)
        {
            case PlayerBuff.Athlete:
                maxHealth = 1400;
            break;

            case PlayerBuff.Runner:
                playerMovement.walkSpeed = 10;
            break;
            
            case PlayerBuff.Outlaw:
                critChance = 20;
            break;

            case PlayerBuff.Aviator:
                baseDodgeChance = 30;
                break;

            case PlayerBuff.Vampire:
                vampiric = true;
                break;
        }
        
        // This runs after the buff switch, so its 50s override Outlaw's 20 crit and Aviator's 30
        // dodge each frame.
        if (lightningstruck == true)
        {
            outline.enabled = true;
            critChance = 50;
            baseDodgeChance = 50;
        }
        
    }

    public void TakeDamage(float damage)
    {
        // The roll is 1 to 100; with baseDodgeChance 15, rolls 1 to 15 dodge and 16 to 100 take
        // full damage. The two conditions are complementary, so exactly one branch runs.
        int dodgeChance = UnityEngine.Random.Range(1, 101);

        if (dodgeChance <= baseDodgeChance)
        {
            Dodge();
        }

        if (dodgeChance > baseDodgeChance)
        {
            currentHealth -= damage;
            // The fill is a ratio, for example 500 health of 1000 gives 0.5.
            healthBar.fillAmount = currentHealth / maxHealth;
            animator.Play("Hit");
        }
    }

    private void Die()
    {
        animator.Play("Die");
        playerMovement.canMove = false;
    }

    private void Dodge()
    {
        animator.Play("Dodge");
        Debug.Log("Игрок увернулся!");
    }

    public void HealPlayer(float heal)
    {
        // Health is not clamped here: 900 plus a 500 heal gives 1400 against a max of 1000.
        currentHealth += heal;
        healthBar.fillAmount = currentHealth / maxHealth;
    }

    /// <summary>
    /// Sets whatever bool is passed by reference, for example one of the have...Buff fields.
    /// </summary>
    public void EnableHeritage(ref bool heritage)
    {
        heritage = true;
    }

    /// <summary>
    /// Each Enable method marks its buff as owned and makes it the current one, replacing any
    /// earlier choice.
    /// </summary>
    public void EnableAthlete()
    {
        haveAthleteBuff = true;
        currentBuff = PlayerBuff.Athlete;
    }

    public void EnableRunner()
    {
        haveRunnerBuff = true;
        currentBuff = PlayerBuff.Runner;
    }

    public void EnableOutlaw()
    {
        haveOutlawBuff = true;
        currentBuff = PlayerBuff.Outlaw;
    }

    public void EnableAviator()
    {
        haveAviatorBuff = true;
        currentBuff = PlayerBuff.Aviator;
    }

    public void EnableVampire()
    {
        haveVampireBuff = true;
        currentBuff = PlayerBuff.Vampire;
    }
}
