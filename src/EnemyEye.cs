/*
 * Eye enemy with 300 health that deals 100 damage to the player on each Attack and plays hit and
 * die animations; it removes itself only when DestroyEnemy is called.
 */
using UnityEngine;

public class EnemyEye : MonoBehaviour
{
    GameObject player;

    PlayerHealth playerHealth;

    Animator animator;

    public float health = 300f;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<PlayerHealth>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Die runs on every frame while health stays at or below zero.
        if(health <= 0)
        {
            Die();
        }
    }

    public void Attack()
    {
        playerHealth.TakeDamage(100f);
    }

    public void TakeDamage(float damage) 
    {
        health -= damage;
        animator.Play("hit");
        
    }
    public void Die() 
    {
        animator.Play("die");
        
        
    }

    public void DestroyEnemy()
    {
        Destroy(gameObject);
    }
}
