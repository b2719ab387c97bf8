/*
 * Abstract base for enemies. It holds the shared state the battle code reads and writes (distance,
 * movement lock, health, status flags, the canBeAdded registration flag) and two events: OnDeath,
 * which carries the dying object, and OnTurn, which hands the turn back.
 */
using System;
using TMPro;
using UnityEngine;

public abstract class Enemy : MonoBehaviour
{
    public float distanceToPlayer;

    public bool canMove = true;

    public float health;

    public float damage;

    public bool isPoisoned;

    public bool isFrozen;

    public int freezeGap = 4;

    public int freezeCounter = 0;

    public bool isEyed = false;

    public GameObject respectiveEye;

    public bool canBeAdded = true;

    public TMP_Text info;

    public Action<GameObject> OnDeath;

    public Action OnTurn;


    public abstract void Move();

    public abstract void InitiateBattle();

    public abstract void TakeDamage(float damage);

    public abstract void Die();

    public abstract void Attack();

    public abstract void GetStunned();

    public abstract void GetPoisoned();

    public abstract void GetFrozen();

    public abstract void GetEye();

    public abstract void ShowInfo();

    
}
