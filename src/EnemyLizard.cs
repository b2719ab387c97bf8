using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Enemy with random weak or strong claws that can carry an eye, which splits the incoming damage
/// with it.
/// </summary>
public class EnemyLizard : Enemy
{
    [SerializeField] private float moveSpeed = 3f; // Скорость перемещения врага
    public GameObject player;                       // Ссылка на объект игрока
    Vector3 direction;                              // Направление движения врага
    BattleManager manager;                          // Ссылка на менеджер сражений
    [SerializeField] int attackChance;              // Шанс атаки врага (позволит сделать ему более сильные или слабые атаки)
    Animator animator;                              // Аниматор врага
    public TMP_Text attackText;                     // Игровой текст, в котором проявляется имя атаки врага в рамках сражения
    public bool isStunned;                          // Состояние замешательства у врага
    bool isDead;                                    // Триггер смерти врага. Полезен, чтобы убрать окно с именем атакм в конце сражения

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");                                        // Поиск объекта игрока по тегу Player
        manager = GameObject.FindGameObjectWithTag("BattleManager").GetComponent<BattleManager>();  // Поиск менеджера сражений по тегу

        health = 1000f;                                 // Инициализация базового значения здоровья врага
        animator = GetComponent<Animator>();            // Получение компоннента аниматор
        damage = 150f;                                  // Инициализация базового значения урона врага
        info = GameObject.FindGameObjectWithTag("Info").GetComponent<TMP_Text>();
    }
    private void Start()
    {

    }

    void Update()
    {
        distanceToPlayer = Vector3.Distance(transform.position, player.transform.position);     // Получение дистанции между игроком и врагом

        direction = (player.transform.position - transform.position).normalized;                // Получение направления для ориентирования врага в игровом пространстве

        // Same 7-unit movement gate as the other enemies; canMove has to be cleared elsewhere to
        // stop the walk.
        if (distanceToPlayer <= 7 && canMove == true)                                           // Триггер движения врага
        {
            Move();
        }

        Quaternion lookRotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, 10f * Time.deltaTime);  // Изменение направления врага при его движении

        if (health <= 0)                // При смерти противника его аниматор включает смерть
        {
            animator.Play("die");
        }

        // isDead is set in Die just before Destroy, so this branch runs at most on a frame that
        // starts before destruction completes.
        if (isDead == true)
        {
            attackText.gameObject.SetActive(false);         // Отключения текста имени атаки
            attackText.text = "";
        }

        // A destroyed eye compares equal to null under Unity's object equality, so the eyed state
        // clears on the next frame after the eye dies.
        if (respectiveEye == null)      // Если глаз уничтожен, то триггер наложения глаза переключается
        {
            isEyed = false;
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
    }

    public override void TakeDamage(float damage)
    {
        if (isEyed == false)                    // Если глаз не наложен, то визуал и урон минимальны
        {
            health -= damage;
            animator.Play("hit");               // Включает аниматор-анимацию получения урона
        }

        // With the eye on, a hit of 200 takes 100 from this enemy and passes the full 200 to the
        // eye.
        if (isEyed == true)                     // Если глаз наложен, то у самого врага увеличивается визуал и урон работает раздельно
        {
            float reducedDamage = damage / 2;   // А дальше: он вычисляет, сколько должен получить мы исходя из того, что осколок убил бы 100%
            health -= reducedDamage;
            animator.Play("hit");               
            // Assumes respectiveEye is set and has EnemyEye; TakeDamage within a frame of the
            // eye's destruction, before Update clears isEyed, reaches a destroyed object.
            respectiveEye.GetComponent<EnemyEye>().TakeDamage(damage);      // По сути, урон получают оба: враг - половину, глаз - полный
        }
    }

    public override void Die()
    {
        isDead = true;
        OnDeath?.Invoke(this.gameObject);       // Триггер запуска смерти врага, передает данный объект врага и отдаляет его от сражения
        Destroy(this.gameObject);               // Полное уничтожение объекта
    }

    private IEnumerator ReturnToIdle()              // Сделал эту функцию чисто для себя, чтобы враг гарантированно завершал загрузку после Run перед любой атакой
    {
        yield return new WaitForSeconds(.1f);
    }
    public override void Attack()
    {
        if (isPoisoned == true)                 // Триггер урона от яда
        {
            health -= 100;
        }

        if (isStunned == false && isDead == false && isFrozen == false)      // Если враг в полном пользовании своих сил, то он играет случайную атаку:
        {
            // Range(1, 101) returns 1..100 for ints, so values 1..20 give the strong attack, about
            // a 20% chance.
            attackChance = Random.Range(1, 101);        // Его шанс атаки (сильная атака - 20%), остальное - слабая атака

            if(attackChance <= 20)
            {
                StartCoroutine(ShowAttackText("Буйство когтей"));
                animator.SetTrigger("Attack1");
            }

            else if (attackChance > 20)
            {
                StartCoroutine(ShowAttackText("Коготь"));
                animator.SetTrigger("Attack2");
            }

            // The eye attacks in the same turn as its host, and only when the host is neither
            // frozen, stunned nor dead.
            if (isEyed == true)
            {
                respectiveEye.GetComponent<EnemyEye>().Attack();    // Если на него наложен глаз, то он инициирует атаку глаза
            }
        }

        if (isStunned == true)      // Если враг замешательстве, то пропускает свой ход. Воспроизводится анимация приходить в себя
        {
            StartCoroutine(ShowAttackText("Придти в себя"));        // Отображение атаки врага в игровой текст боя
            animator.SetTrigger("Unstun");                          // Запуск анимации атаки врага
        }

        // Each frozen turn increments freezeCounter; the enemy thaws when it reaches freezeGap.
        if (isFrozen == true)
        {
            freezeCounter += 1;         // Увеличивает счетчик заморозки на + 1 за каждый ход противника
            StartCoroutine(FreezeCoroutine());

            if (freezeCounter == freezeGap)
            {
                UnFreeze();             // Размораживает, если выполнено условие
            }
        }
        // This enemy waits 10 s before passing the turn, twice the delay of the Impaler and the
        // Sage.
        StartCoroutine(GiveTurn());     // Вызывает интерфейс передачи хода атаковавшего врага
    }

    public void ChangeTurn()            // Функция, просто передающая ход
    {
        OnTurn?.Invoke();
    }

    public IEnumerator ShowAttackText(string attackName)    // Показывает игроку текущую атаку врага
    {
        attackText.text = attackName;
        yield return new WaitForSeconds(2);
        attackText.text = "";

        // The text was already cleared two lines above, so this branch clears it a second time
        // after death.
        if (isDead == true)
        {
            attackText.text = "";       // Если враг умирает, то имя атаки не отображается
        }
    }

    public override void GetStunned()   // Интерфейс для изменения состояния врага по замешательству
    {
        isStunned = true;
    }

    public void GetUnstunned()          // Обычный триггер, который можно вызвать из анимацтора через ивент
    {
        isStunned = false;
    }

    public override void GetPoisoned()  // Интерфейс для изменения состояния врага по отравлению
    {
        isPoisoned = true;
    }
    public void DealDamage()            // Обычный метод, который можно вызвать из анимацтора через ивент
    {
        PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
        // Deals the flat base damage of 150; unlike the Impaler, there is no scaling.
        playerHealth.TakeDamage(damage);    // В PlayerHealth вызываем урон
    }

    public override void GetFrozen()    // Триггер для изменения состяния замороженности
    {
        isFrozen = true;
        animator.speed = 0;             // Аниматор врага ставим на 0
    }

    public IEnumerator FreezeCoroutine()    // Кросутина для показа сообщения, что заморозка отпустила, но враг еще замешкет
    {
        attackText.text = "Медленная разморозка";   // Атака типа пропуска хода
        yield return new WaitForSeconds(2);
        attackText.text = "";
    }

    public void UnFreeze()          // Враг отходит от заморозки
    {
        isFrozen = false;
        animator.speed = 1;         // Возвращение значения 1 для анимации
        StartCoroutine(ShowAttackText("Придти в себя"));
        animator.SetTrigger("Unstun");
        freezeCounter = 0;
    }

    public override void GetEye()    // Триггер наложения глаза на врага
    {
        isEyed = true;
    }

    public IEnumerator GiveTurn()
    {
        yield return new WaitForSeconds(10);
        ChangeTurn();
    }

    public override void ShowInfo()
    {
        info.text = "Звери, которых Ангор разводил из-за их быстрого роста для защиты архива. Атакуют острыми когтями. Иногда впадают в бешенство и наносят увеличенный урон.";
    }
}
