using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exploration input panel where typed names give heritage buffs, weapons, and robot spells, plus
/// lore books and weapon switching.
/// </summary>
public class InputText : MonoBehaviour
{
    public GameObject heritagePanel;   // Панель наследия
    public TMP_InputField inputField;  // Поле ввода

    string inputWord; // Введенное слово

    private string correctWord = "Оружие"; // Правильное слово

    /// <summary>
    /// Keys 1–5 are people and give player buffs; keys 6–8 are magic schools and give robot spells.
    /// ApplyBuff switches on these numbers.
    /// </summary>
    Dictionary<string, int> Heritage = new Dictionary<string, int>();   // Словарь для хранения значений наследия. Ключом выступает имя/название школы, а % - номер наследия
    public int humanBuff;       // Номер наследия, воспринимаемый позже как баф
    GameObject player;          // Объект игрока
    PlayerHealth playerHealth;  // Здоровье игрока
    PlayerMovement playerMovement;  // Движение игрока

    [Header("Оружие игрока")]
    public Transform hand;          // Родитель для оружия (рука игрока)
    public GameObject dagger;       // Кинжал от Гешера - Оружие
    public GameObject knife;        // Нож Рэттлсена - Вспарыватель
    GameObject currentWeapon;       // Используемое оружие 
    /// <summary>
    /// Keys must match the dropdown option texts that ApplyBuff adds, since EquipWeapon looks
    /// weapons up by the visible text.
    /// </summary>
    public Dictionary<string, GameObject> weapons = new Dictionary<string, GameObject>(); // Словарь для хранения объектов оружия в рамках дропдауна

    [Header("Книга")]
    public GameObject book;                             // Группа объектов с книгами
    bool bookIsOpened;                                  // Триггер - открыта ли книга
    public TMP_Text bookText;                           // Текст книги
    Dictionary<string, int> MagicLegacy = new Dictionary<string, int>();    // Словарь для хранения типов наследия у магических школ

    [Header("Отображения культуры")]
    public Button athleteButton;        // Кнопка отображения атлетики
    public Button runnerButton;         // Кнопка отображения бегуна
    public Button outlawButton;         // Кнопка отображения головореза
    public Button aviatorButton;        // Кнопка отображения летчика
    public Button vampireButton;        // Кнопка отображения вампира

    [Header("Отображения атаки")]
    public Button posoButton;           // Кнопка отображения атаки роботом типа "Позо"
    public Button lightoButton;         // Кнопка отображения атаки роботом типа "Лайто"
    public Button freezoButton;         // Кнопка отображения атаки роботом типа "Фризо"

    [Header("Дропдаун")]
    public TMP_Dropdown weaponsDropdown;    // Дропдаун для переключения между оружием

    [Header("Информация")]
    public TMP_Text info;                   // Посказка для игрока об использовании ввода слов и книги

    // Перечисление типов наследия людей:
    public enum HumanBuffs
    {
        AthleteBuff,
        RunnerBuff,
        OutlawBuff
    }

    public Robot robot;         // Обращение к Роботу

    private void Awake()
    {
        // Awake requires objects tagged Robot, Player, and Info; if any is missing, the lookup
        // throws a NullReferenceException here.
        robot = GameObject.FindGameObjectWithTag("Robot").GetComponent<Robot>();                // Найти Робота по тегу

        Heritage.Add("КрисОнгер", 1);           // Словарь с именами: Крис Онгер со значением 1 - имендно такое наследие дает
        Heritage.Add("ГерманНовак", 2);         // Герман Новак - 2
        Heritage.Add("ДжеймсПайпер", 3);        // Джеймс Пайпер - 3
        Heritage.Add("МаксимГальперов", 4);     // Максим Гальперов - 4
        Heritage.Add("СтрадЗарович", 5);        // Страд Зарович - 5

        // Captures the dagger and knife references as they are at Awake; reassigning those fields
        // later does not update this dictionary.
        weapons.Add("Горлорез", dagger);        // Связь оружия (Горлорез = кинжал) -- Гешера
        weapons.Add("Вспарыватель", knife);     // Связь оружия (Вспарыватель = нож) -- Рэттлсена

        // Adding a key that already exists throws ArgumentException, so each name may appear only
        // once across both groups.
        Heritage.Add("Позо", 6);                // Словарь с типами атак: Позо, Лайто, Фризо
        Heritage.Add("Лайто", 7);
        Heritage.Add("Фризо", 8);

        player = GameObject.FindGameObjectWithTag("Player");            // Найти игрока по тегу Player
        playerHealth = player.GetComponent<PlayerHealth>();             // Получить здоровье игрока
        playerMovement = player.GetComponent<PlayerMovement>();         // Получить движение игрока

        info = GameObject.FindGameObjectWithTag("Info").GetComponent<TMP_Text>();       // Найти по тегу объект с Info - окно для подсказки игроку

        // Все вызовы через лисенеры для наследия:
        athleteButton.onClick.AddListener(playerHealth.EnableAthlete);
        runnerButton.onClick.AddListener(playerHealth.EnableRunner);
        outlawButton.onClick.AddListener(playerHealth.EnableOutlaw);
        aviatorButton.onClick.AddListener(playerHealth.EnableAviator);
        vampireButton.onClick.AddListener(playerHealth.EnableVampire);

        // Для атак:
        posoButton.onClick.AddListener(robot.ApplyPoso);
        lightoButton.onClick.AddListener(robot.ApplyLighto);
        freezoButton.onClick.AddListener(robot.ApplyFreezo);
    }
    void Start()
    {
        // onValueChanged fires only when the selection changes, so ApplyBuff equips the shown
        // weapon itself when it lists one.
        weaponsDropdown.onValueChanged.AddListener(SelectWeapon);
    }

    void Update()
    {
        // Считывание нажатия кнопки Tab:
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // Если на личная панель была неактивна, то она становится активной, и меняется информация об InputText:
            if (heritagePanel.gameObject.activeSelf == false)
            {
                heritagePanel.gameObject.SetActive(true);       // Панель наследия становится активной

                info.text = "Узнавайте имена и названия школ магии, чтобы наследовать характеристики, предметы и магические атаки. В зависимости от объекта наследования персонаж получает характеристики и предметы, а робот - действующее заклинание.";
            }

            // Если на личная панель была активной, то она становится неактивной:
            else if (heritagePanel.gameObject.activeSelf == true)
            {
                heritagePanel.gameObject.SetActive(false);
            }
        }

        // Считывание нажатия клавиши Enter:
        if (Input.GetKeyDown(KeyCode.Return))
        {
            inputWord = inputField.text;           // Получить введенное слово игроком
            CheckWord(inputWord);                   // Проверка введенного слова в CheckWord
        }

        // Esc closes only a book opened by OpenBook; heritagePanel is toggled only by Tab.
        if (bookIsOpened == true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))   // При нажатии на клавишу Esc книга закрывается
            {
                book.SetActive(false);
                bookIsOpened = false;
            }
        }

    }

    // Функция проверки введенного слова:
    void CheckWord(string word)
    {
        // Only logs the match; this word is not in Heritage, so it unlocks nothing.
        if (word == correctWord)            // Если слово, введеное в поле == correctWord
        {
            Debug.Log("Правильное слово!");
        }

        // Matching is exact and case-sensitive; names are typed with no space, as in the keys.
        if (Heritage.ContainsKey(word))     // Если слово принадлежит ключу Heritage - значит его имя/имя_его_школы и оно определяет, какое наследие нужно
        {
            humanBuff = Heritage[word];     // Задать наследие на основе введенного слова
            ApplyBuff();                    // На основе заданного номера наследия - активировать параметры в зависимости от индекса
        }
    }

    // Применить наследие:
    void ApplyBuff()
    {
        switch (humanBuff)          // В зависимости от того, какой был получен индекс humanBuff, применяется определенное наследие
        {
            case 1:
                // Passed by ref so EnableHeritage can set the PlayerHealth field directly.
                playerHealth.EnableHeritage(ref playerHealth.haveAthleteBuff);          // Трансформации передается haveAthleteBuff (пытаемся достигнуть большей эффективности, сколько-то работает, все равно вызывается интрфейс)
                athleteButton.gameObject.SetActive(true);                               // Отображения атлетики становится активным
                playerHealth.currentBuff = PlayerHealth.PlayerBuff.Athlete;             // Текущий тип баффа в PlayerHealth становится Athlete

                // The weapon is listed only once, however often its name is typed.
                if (!weaponsDropdown.options.Exists(option => option.text == "Горлорез"))
                {
                    weaponsDropdown.options.Add(new TMP_Dropdown.OptionData("Горлорез"));    // В дропдауне добавляется вариант использования оружия
                }
                weaponsDropdown.RefreshShownValue();                                    // Обновление отображения в дропдауне
                SelectWeapon(weaponsDropdown.value);

                break;

            case 2:
                playerHealth.EnableHeritage(ref playerHealth.haveRunnerBuff);
                runnerButton.gameObject.SetActive(true);
                playerHealth.currentBuff = PlayerHealth.PlayerBuff.Runner;

                break;

            case 3:
                playerHealth.EnableHeritage(ref playerHealth.haveOutlawBuff);
                outlawButton.gameObject.SetActive(true);
                playerHealth.currentBuff = PlayerHealth.PlayerBuff.Outlaw;

                if (!weaponsDropdown.options.Exists(option => option.text == "Вспарыватель"))
                {
                    weaponsDropdown.options.Add(new TMP_Dropdown.OptionData("Вспарыватель"));
                }
                weaponsDropdown.RefreshShownValue();
                SelectWeapon(weaponsDropdown.value);

                break;

            case 4:
                playerHealth.EnableHeritage(ref playerHealth.haveAviatorBuff);
                aviatorButton.gameObject.SetActive(true);
                playerHealth.currentBuff = PlayerHealth.PlayerBuff.Aviator;

                break;

            case 5:
                playerHealth.EnableHeritage(ref playerHealth.haveVampireBuff);
                vampireButton.gameObject.SetActive(true);
                playerHealth.currentBuff = PlayerHealth.PlayerBuff.Vampire;

                break;

            case 6:
                // The spell is cast immediately, and its button is also revealed by OpenBook.
                robot.ApplyPoso();          // Для робота происходит применение заклинания напрямую из случая номера наследия, не через интерфейс
                break;

            case 7:
                robot.ApplyLighto();        // Для робота происходит применение заклинания напрямую из случая номера наследия, не через интерфейс
                break;

            case 8:
                robot.ApplyFreezo();        // Для робота происходит применение заклинания напрямую из случая номера наследия, не через интерфейс
                break;
        }
    }

    /// <summary>
    /// Opening a book reveals the button but does not apply a buff; names are matched exactly
    /// against the same keys as Heritage.
    /// </summary>
    public void OpenBook(string name)   // Метод для того, чтобы активировався нужные объекты книги и библиотеки
    {
        if (name == "КрисОнгер")        // При имени КрисОнгера: изменяется текст на нужный, книга становится активной, интерфейсная кнопка активируется
        {
            bookText.text = "В 1967 году Крис Онгер завоевал 3 золотых медали для США. Он вошел в историю как один из величайших атлетов своего века.";
            book.SetActive(true);
            bookIsOpened = true;
            athleteButton.gameObject.SetActive(true);
        }

        if (name == "ГерманНовак")      // Тоже самое для Герман Нового...
        {
            bookText.text = "Герман Новак был необычным человеком. Однажды он на спор пробежал 5км и у него даже не было отдышки!";
            book.SetActive(true);
            bookIsOpened = true;
            runnerButton.gameObject.SetActive(true);
        }

        if (name == "ДжеймсПайпер")     // ..Джеймса Пайпера...
        {
            bookText.text = "Один из опаснейших головорезов 20 века, от которого пострадало немалое количество корованов...";
            book.SetActive(true);
            bookIsOpened = true;
            outlawButton.gameObject.SetActive(true);
        }

        if (name == "МаксимГальперов")  // ..Максимо Гальперова...
        {
            bookText.text = "Летчик, который во время Второй мировой войны сбил наибольшее количество вражеских самолетов.";
            book.SetActive(true);
            bookIsOpened = true;
            aviatorButton.gameObject.SetActive(true);
        }

        if (name == "СтрадЗарович")     // ..Страда Зарович...
        {
            bookText.text = "Оккультист, который, как поговаривают, продолжает жить в своем замке даже спустя две сотни лет. В чем же секрет его долголетия?";
            book.SetActive(true);
            bookIsOpened = true;
            vampireButton.gameObject.SetActive(true);
        }

        if (name == "Лайто")        // ..Для школы Лайто...
        {
            bookText.text = "Учение Лайто позволяет ударить молнией по цели, но если цель выживает после такого удара, она становится невероятно сильной, пока удерживает эту энергию.";
            book.SetActive(true);
            bookIsOpened = true;
            lightoButton.gameObject.SetActive(true);
        }

        if (name == "Позо")         // ..Для школы Позо...
        {
            bookText.text = "Учение Позо позволяет магически отравить всех жертв в определенном радиусе. При этом, чудесным образом Ваши союзники не пострадают! На то она и магия, пожалуй...";
            book.SetActive(true);
            bookIsOpened = true;
            posoButton.gameObject.SetActive(true);
        }

        if (name == "Фризо")        // ..Для школы Фризо...
        {
            bookText.text = "Учение Фризо позволяет заморозить противника на длительное время. Причем ты не просто окутываешь его льдом, противник застревает во временном кармане! Жуткая вещь!";
            book.SetActive(true);
            bookIsOpened = true;
            freezoButton.gameObject.SetActive(true);
        }
    }

    void SelectWeapon(int i)            // Переключение выбранного оружия. Можно вызвать как для открытия, так и для переключения в дропдауне
    {
        // The index must be within options; the option text is used as the key into weapons.
        string weapon = weaponsDropdown.options[i].text;        // weapon для полученного индекса
        EquipWeapon(weapon);                                    // Вызов метода переключения оружия в соответствии с этим значением
    }

    void EquipWeapon(string weapon)                             // Метод, способный по получению значения weapon активировать определенный объект в руке, связанный с ним
    {
        if (weapons.ContainsKey(weapon))                        // Если weapons содержит полученное значение (weapon)
        {
            // Only one weapon is active at a time; the previous one is hidden before the new one
            // is shown.
            if(currentWeapon != null)                           // Если currentWeapon не null, то он отключается
            {
                currentWeapon.SetActive(false);                 // Отключение currentWeapon
            }
            weapons[weapon].SetActive(true);                    // Активация объекта нового оружия
            currentWeapon = weapons[weapon];                    // Задание текущего оружия (объекта оружия из словаря) в качестве currentWeapon
        }
    }
}
