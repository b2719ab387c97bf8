using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Melee enemy whose hits grow each turn: strengthCounter steps 1, 2, 3 across its first three
/// unstunned attacks and then stays at 3.
/// </summary>
public class EnemyImpaler : Enemy
{
    [SerializeField] private float moveSpeed = 3f; // Скорость перемещения врага
    public GameObject player;                       // Ссылка на объект игрока
    Vector3 direction;                              // Направление движения врага
    BattleManager manager;                          // Ссылка на менеджер сражений
    [SerializeField] int attackChance;              // Шанс атаки врага (позволит сделать ему более сильные или слабые атаки)
    Animator animator;                              // Аниматор врага
    public TMP_Text attackText;                     // Игровой текст, в котором проявляется имя атаки врага в рамках сражения
    bool isStunned;                                 // Состояние замешательства у врага

    int strengthCounter;                            // Счетчик для постоянного увеличения урона атаки врага (персональная механика сражения с Кровопусковым)

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");                              // Поиск объекта игрока по тегу Player
        manager = GameObject.FindGameObjectWithTag("BattleManager").GetComponent<BattleManager>(); // Поиск менеджера сражений по тегу

        health = 1000f;                                 // Инициализация базового значения здоровья врага
        animator = GetComponent<Animator>();            // Получение компоннента аниматор
        damage = 100f;                                  // Инициализация базового значения урона врага
        info = GameObject.FindGameObjectWithTag("Info").GetComponent<TMP_Text>();
    }
    private void Start()
    {

    }
    void Update()
    {
        distanceToPlayer = Vector3.Distance(transform.position, player.transform.position);  // Получение дистанции между игроком и врагом

        direction = (player.transform.position - transform.position).normalized;            // Получение направления для ориентирования врага в игровом пространстве

        // Movement is range-gated at 7 units and also needs canMove, so the enemy keeps walking
        // each frame until something clears canMove.
        if (distanceToPlayer <= 7 && canMove == true)                                      // Триггер движения врага
        {
            Move();
        }

        // Rotation eases toward the player each frame at a rate of 10 per second; if player and
        // enemy share a position, direction is zero and LookRotation gets a zero vector.
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, 10f * Time.deltaTime);  // Изменение направления врага при его движении

        // Only the death animation starts here; Die is not called from this method, so removal
        // depends on something else invoking Die.
        if (health <= 0)    // При смерти противника его аниматор включает смерть
        {
            animator.Play("die");
        }
    }

    public override void Move()
    {
        transform.position += direction * moveSpeed * Time.deltaTime;
        animator.SetTrigger("Run");     // Включает аниматор-анимацию бега
    }

    public override void InitiateBattle()
    {
        animator.SetTrigger("Battle");      // Включает аниматор-анимацию боевой стойки

        // Reset at each battle start so the attack sequence always opens with the weakest strike.
        strengthCounter = 1;                // Устанавливает начальное значения счетчика силы атаки врага
    }

    public override void TakeDamage(float damage)
    {
        health -= damage;                   // Вычитает урон игрока из здоровья врага
        animator.Play("hit");               // Включает аниматор-анимацию получения урона
    }

    public override void Die()
    {
        OnDeath?.Invoke(this.gameObject);   // Триггер запуска смерти врага, передает данный объект врага и отдаляет его от сражения
        Destroy(this.gameObject);           // Полное уничтожение объекта
    }

    private IEnumerator ReturnToIdle() // Сделал эту функцию чисто для себя, чтобы враг гарантированно завершал загрузку после Run перед любой атакой
    {
        yield return new WaitForSeconds(.1f);
    }

    public override void Attack()
    {
        // Poison costs a flat 100 health per enemy turn and is applied before the action, whether
        // or not the enemy is stunned or frozen.
        if (isPoisoned == true)                 // Триггер урона от яда
        {
            health -= 100;
        }

        if (isStunned == false && isFrozen == false)     // Если враг в полном пользовании своих сил, то он играет атаку по счетчику силы:
        {
            // Case 3 does not increment, so the counter stays at 3 and every later turn repeats
            // the strongest attack.
            switch (strengthCounter)
            {
                case 1:
                    StartCoroutine(ShowAttackText("Пронзание"));
                    animator.SetTrigger("Attack1");
                    strengthCounter += 1;
                    break;
                case 2:
                    StartCoroutine(ShowAttackText("Ужасное пронзание"));
                    animator.SetTrigger("Attack2");
                    strengthCounter += 1;
                    break;
                case 3:
                    StartCoroutine(ShowAttackText("Смертельное пронзание"));
                    animator.SetTrigger("Attack3");
                    break;
            }
        }
        // Stun is not cleared here; isStunned stays true until GetUnstunned is called, for example
        // from an animation event on Unstun.
        if (isStunned == true)      // Если враг замешательстве, то пропускает свой ход. Воспроизводится анимация приходить в себя
        {
            StartCoroutine(ShowAttackText("Придти в себя"));       // Отображение атаки врага в игровой текст боя
            animator.SetTrigger("Unstun");                      // Запуск анимации атаки врага
        }

        // Each frozen turn counts up and, once freezeCounter equals freezeGap, thaws; with
        // freezeGap 2 the enemy thaws on its second frozen turn.
        if (isFrozen == true)
        {
            freezeCounter += 1;
            StartCoroutine(FreezeCoroutine());

            if (freezeCounter == freezeGap)
            {
                UnFreeze();
            }
        }

        // The turn passes after a fixed 5 s, regardless of how long the attack animation really
        // lasts.
        StartCoroutine(GiveTurn());     // Вызывает интерфейс передачи хода атаковавшего врага
    }

    public void ChangeTurn()    // Функция, просто передающая ход
    {
        OnTurn?.Invoke();
    }

    /// <summary>
    /// Clears the text after 2 s even if a later call has since written a new name, so overlapping
    /// calls can blank each other's text early.
    /// </summary>
    public IEnumerator ShowAttackText(string attackName)   // Показывает игроку текущую атаку врага
    {
        attackText.text = attackName;
        yield return new WaitForSeconds(2);
        attackText.text = "";
    }

    public override void GetStunned()       // Интерфейс для изменения состояния врага по замешательству
    {
        isStunned = true;
    }

    public void GetUnstunned()          // Обычный триггер, который можно вызвать из анимацтора через ивент
    {
        isStunned = false;
    }

    public override void GetPoisoned()      // Интерфейс для изменения состояния врага по отравлению
    {
        isPoisoned = true;
    }
    /// <summary>
    /// Intended as an animation event, so it runs once per attack animation that fires it.
    /// </summary>
    public void DealDamage()        // Обычный метод, который можно вызвать из анимацтора через ивент
    {
        PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
        // The base damage is scaled by the counter and not stored back, so the hits grow with the
        // counter and stay once it stays at 3.
        float hit = damage * strengthCounter;      // Обновление урона атаки врага через значение счетчика силы
        playerHealth.TakeDamage(hit);    // В PlayerHealth вызываем урон
    }

    public override void GetFrozen()    // Триггер для изменения состяния замороженности
    {
        isFrozen = true;
        // Animator speed 0 freezes the pose; UnFreeze restores it to 1.
        animator.speed = 0;     // Аниматор врага ставим на 0
    }

    public IEnumerator FreezeCoroutine()    // Кросутина для показа сообщения, что заморозка отпустила, но враг еще замешкет
    {
        attackText.text = "Медленная разморозка";       // Атака типа пропуска хода
        yield return new WaitForSeconds(2);
        attackText.text = "";
    }

    public void UnFreeze()      // Враг отходит от заморозки
    {
        isFrozen = false;
        animator.speed = 1;             // Возвращение значения 1 для анимации
        StartCoroutine(ShowAttackText("Придти в себя"));
        animator.SetTrigger("Unstun");
        // Counter reset so the next freeze needs a full freezeGap turns again.
        freezeCounter = 0;
    }

    public override void GetEye()       // Триггер наложения глаза на врага
    {
        isEyed = true;
    }

    public IEnumerator GiveTurn()
    {
        yield return new WaitForSeconds(5);
        ChangeTurn();
    }

    public override void ShowInfo()
    {
        info.text = "Ужасное чудовище, которое повышает силу своей атаки с каждым раундом.";
    }
}
