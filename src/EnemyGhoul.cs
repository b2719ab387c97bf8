/*
 * Ghoul enemy. Each frame it tracks its distance and direction to the player, walks toward them
 * when within 7 units and allowed to move, and turns to face them. In battle, Attack logs, then
 * waits 2 seconds before raising OnTurn so BattleManager advances the turn. Death raises OnDeath
 * before the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGhoul : Enemy
{
    [SerializeField] float moveSpeed = 3f;
    public GameObject player;

    Vector3 direction;

    BattleManager manager;

    private Animation animationComponent;
    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        manager = GameObject.FindGameObjectWithTag("BattleManager").GetComponent<BattleManager>();
        animationComponent = GetComponent<Animation>();

        health = 300f;
    }
    void Start()
    {
        
    }

    void Update()
    {
        
        // distanceToPlayer is refreshed on every frame and read by BattleManager, which starts a
        // battle at 5 units or less.
        distanceToPlayer = Vector3.Distance(transform.position, player.transform.position);
        direction = (player.transform.position - transform.position).normalized;
        
        if (distanceToPlayer <= 7 && canMove == true)
        {
            Move();   
        }
        
        Quaternion rotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 10 * Time.deltaTime);

        // Once health reaches zero, Die runs after a one-second delay.
        if (health <= 0)
        {
            StartCoroutine(WaitToDestroy());
        }

        // While poisoned, the ghoul loses 100 health on every frame.
        if (isPoisoned == true)
        {
            health -= 100;
        }
    }

    public override void Move()
    {
        transform.position += direction * moveSpeed * Time.deltaTime;
    }

    public override void InitiateBattle()
    {
        animationComponent.Play("Idle");

    }

    /// <summary>
    /// Plays the hit clip and returns to Idle 0.1 seconds later.
    /// </summary>
    public override void TakeDamage(float damage)
    {
        health -= damage;
        animationComponent.Play("TakeDamage");
        StartCoroutine(ReturnToIdle());
    }

    /// <summary>
    /// OnDeath is raised before Destroy so BattleManager can drop this object from its lists.
    /// </summary>
    public override void Die()
    {
        OnDeath?.Invoke(gameObject);
        Destroy(gameObject);
    }

    IEnumerator WaitToDestroy()
    {
        yield return new WaitForSeconds(1f);
        Die();
    }

    IEnumerator ReturnToIdle()
    {
        yield return new WaitForSeconds(0.1f);
        animationComponent.Play("Idle");
    }

    public override void Attack()
    {
        StartCoroutine(showAttack());
    }
    /// <summary>
    /// The 2-second wait gives the attack time to show before OnTurn hands control to the next
    /// fighter.
    /// </summary>
    IEnumerator showAttack()
    {
        Debug.Log(string.Format("{0} атаковал!", manager.attackIndex));
        yield return new WaitForSeconds(2f);
        OnTurn?.Invoke();
    }

    public override void GetStunned()
    {

    }

    public override void GetPoisoned()
    {
        isPoisoned = true;
    }

    public override void GetFrozen()
    {
        isFrozen = true;
    }

    public override void GetEye()
    {
        isEyed = true;
    }

    public override void ShowInfo()
    {
        info.text = "Лучший";
    }
}
