using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Support enemy that spends its first two active turns placing eyes on contenders, then attacks on
/// its own.
/// </summary>
public class EnemySage : Enemy
{
    [SerializeField] private float moveSpeed = 3f; // Скорость перемещения врага
    public GameObject player;                       // Ссылка на объект игрока
    Vector3 direction;                              // Направление движения врага
    BattleManager manager;                          // Ссылка на менеджер сражений
    [SerializeField] int attackChance;              // Шанс атаки врага (позволит сделать ему более сильные или слабые атаки)
    Animator animator;                              // Аниматор врага
    public TMP_Text attackText;                     // Игровой текст, в котором проявляется имя атаки врага в рамках сражения
    bool isStunned;                                 // Состояние замешательства у врага
    int strengthCounter;                            // Счетчик силы атаки врага

    public GameObject eyeMonster;                   // Объект врага-глаза
    /// <summary>
    /// Incremented only in CreateEye, which is expected to run from the Spawn animation; if that
    /// event never fires, the Sage keeps casting.
    /// </summary>
    public int eyeCounter;                          // Триггер количества спавнов глаза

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
        distanceToPlayer = Vector3.Distance(transform.position, player.transform.position);      // Получение дистанции между игроком и врагом

        direction = (player.transform.position - transform.position).normalized;                // Получение направления для ориентирования врага в игровом пространстве

        if (distanceToPlayer <= 7 && canMove == true)                                           // Триггер движения врага
        {
            Move();
        }

        Quaternion lookRotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, 10f * Time.deltaTime);  // Изменение направления врага при его движении

        if (health <= 0)                    // При смерти противника его аниматор включает смерть
        {
            animator.Play("die");
        }
    }

    public override void Move()
    {
        transform.position += direction * moveSpeed * Time.deltaTime;
        animator.Play("Walking");           // Включает аниматор-анимацию бега
    }

    public override void InitiateBattle()
    {
        animator.Play("Battleidle");       // Включает аниматор-анимацию боевой стойки
        strengthCounter = 1;               // Устанавливает начальное значения счетчика силы атаки врага
    }

    public override void TakeDamage(float damage)
    {
        if (isEyed == false)                    // Если глаз не наложен, то визуал и урон минимальны
        {
            health -= damage;
            animator.Play("hit");              // Включает аниматор-анимацию получения урона
        }

        if (isEyed == true)                     // Если глаз наложен, то у самого врага увеличивается визуал и урон работает раздельно
        {
            float reducedDamage = damage / 2;   // А дальше: он вычисляет, сколько должен получить мы исходя из того, что осколок убил бы 100%
            health -= reducedDamage;
            animator.Play("hit");
            respectiveEye.GetComponent<EnemyEye>().TakeDamage(damage);      // По сути, урон получают оба: враг - половину, глаз - полный
        }
    }

    public override void Die()
    {
        OnDeath?.Invoke(this.gameObject);   // Триггер запуска смерти врага, передает данный объект врага и отдаляет его от сражения
        Destroy(this.gameObject);           // Полное уничтожение объекта
    }

    private IEnumerator ReturnToIdle()          // Сделал эту функцию чисто для себя, чтобы враг гарантированно завершал загрузку после Run перед любой атакой
    {
        yield return new WaitForSeconds(.1f);
    }

    public override void Attack()
    {
        if (isPoisoned == true)                 // Триггер урона от яда
        {
            health -= 100;
        }

        if (isStunned == false && isFrozen == false)
        {
            // The limit is checked here, but eyeCounter only rises when CreateEye actually runs.
            if (eyeCounter < 2)                 // Если глаза накладывались меньше 2-х раз, то Мудрец накладывает глаз на случайного бойца
            {
                StartCoroutine(ShowAttackText("Поделиться видением"));
                animator.SetTrigger("Spawn");   // Запускаем анимационное спавнирование монстра-глаза
            }
            else if (eyeCounter >= 2)           // Если накладывались два раза или больше, то Мудрец атакует сам
            {
                // Played directly rather than through a trigger, and without an attack name text.
                animator.Play("attack2");
            }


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

        if (isFrozen == true)
        {
            freezeCounter += 1;
            StartCoroutine(FreezeCoroutine());

            if (freezeCounter == freezeGap)
            {
                UnFreeze();
            }
        }

        StartCoroutine(GiveTurn());     // Вызывает интерфейс передачи хода атаковавшего врага
    }

    public void ChangeTurn()            // Функция, просто передающая ход
    {
        OnTurn?.Invoke();
    }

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

    public void GetUnstunned()              // Обычный триггер, который можно вызвать из анимацтора через ивент
    {
        isStunned = false;
    }

    public override void GetPoisoned()      // Интерфейс для изменения состояния врага по отравлению
    {
        isPoisoned = true;
    }
    public void DealDamage()                // Обычный метод, который можно вызвать из анимацтора через ивент
    {
        PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
        // Deals a fixed 100, ignoring the damage field.
        playerHealth.TakeDamage(100);       // В PlayerHealth вызываем урон
    }

    public override void GetFrozen()        // Триггер для изменения состяния замороженности
    {
        isFrozen = true;
        animator.speed = 0;                 // Аниматор врага ставим на 0
    }

    public IEnumerator FreezeCoroutine()    // Кросутина для показа сообщения, что заморозка отпустила, но враг еще замешкет
    {
        attackText.text = "Медленная разморозка";   // Атака типа пропуска хода
        yield return new WaitForSeconds(2);
        attackText.text = "";
    }

    public void UnFreeze()              // Враг отходит от заморозки
    {
        isFrozen = false;
        animator.speed = 1;             // Возвращение значения 1 для анимации
        StartCoroutine(ShowAttackText("Придти в себя"));
        animator.SetTrigger("Unstun");
        freezeCounter = 0;
    }



    /// <summary>
    /// Intended as an animation event from Spawn. The eye is placed 1 unit above its host and
    /// linked both ways.
    /// </summary>
    public void CreateEye()     // Метод для наложения глаза на бойца
    {
        int random = Random.Range(0, manager.contenders.Count);     // Случайный выбор бойцов
        GameObject enemyObject = manager.contenders[random];




        // The eye is created at that position but is not parented, so it will not follow the host
        // if the host moves.
        GameObject eye = Instantiate(eyeMonster, (enemyObject.transform.position + enemyObject.transform.up * 1), Quaternion.identity);    // Создание объекта глаза, привязанного к бойцу
        eyeCounter += 1;


        // A second eye on the same host overwrites this reference, and the earlier eye stays
        // without any link back to it.
        manager.contenders[random].GetComponent<Enemy>().respectiveEye = eye;           // Задать ссылку на объект этого глаза для того опонента, на которого его накладывают


        manager.contenders[random].GetComponent<Enemy>().GetEye();                      // Применить наложение глаза на врага. isEyed в значении true
    }

    public override void GetEye()               // Триггер наложения глаза на врага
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
        info.text = "Провидец, отправляющий свои глаза на помощь другим противникам. Эти глаза атакуют вместе с врагом и берут на себя часть получаемого урона.";
    }
}
