using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main menu with settings panel. Settings are written to PlayerPrefs but are not read back here on
/// start.
/// </summary>
public class MainMenu : MonoBehaviour
{
    [Header("Panels")]
    public GameObject mainMenuPanel;        // Панель главного меню
    public GameObject settingsPanel;        // Панель настроек

    [Header("Buttons")]
    public Button startButton;              // Кнопка начала игры
    public Button settingsButton;           // Кнопка настроек
    public Button exitButton;               // Кнопка выхода
    public Button backButton;               // Кнопка возврата из настроек в основное меню

    [Header("Settings")]
    public Slider volumeSlider;             // Полоска громкости
    public Toggle fullscreenToggle;         // Переключатель полноэкранного режима
    public TMP_Dropdown resolutionDropdown; // Выпадающий список выбора разрешения экрана

    private Resolution[] resolutions;       // Массив доступных разрешений экрана

    void Start()
    {
        // Инициализация обработчиков нажатий на кнопки главного меню
        startButton.onClick.AddListener(StartGame);
        settingsButton.onClick.AddListener(OpenSettings);
        exitButton.onClick.AddListener(ExitGame);

        // Если настроен backButton, то для него назначается обработчик на окончание настроек
        if (backButton != null)
        {
            backButton.onClick.AddListener(CloseSettings);
        }

        // Устанавливаем значение громкости и добавляем обработчик на изменение громкости
        if (volumeSlider != null)
        {
            // The slider starts at the current AudioListener volume, not at the saved Volume key.
            volumeSlider.value = AudioListener.volume;
            volumeSlider.onValueChanged.AddListener(ChangeVolume);
        }

        // Устанавливаем начальное значение переключателя полноэкранного режима и добавляем обработчик на установку полноэкранного режима
        if (fullscreenToggle != null)
        {
            fullscreenToggle.isOn = Screen.fullScreen;
            fullscreenToggle.onValueChanged.AddListener(SetFullscreen);
        }

        // Настраиваем выпадающий список разрешения экрана
        SetupResolutionDropdown();

        // Показываем основное меню
        ShowMainMenu();
    }

    // Метод запуска игры
    void StartGame()
    {
        Debug.Log("Запуск игры...");
        // Build index 1 is the intro scene that Intro handles.
        SceneManager.LoadScene(1); // Загрузка сцены игры (в данном случае cцена вступления) по индексу
    }

    // Метод открытия настроек
    void OpenSettings()
    {
        Debug.Log("Открытие настроек");
        mainMenuPanel.SetActive(false);             // Скрываем основное меню
        settingsPanel.SetActive(true);              // Показываем панель настроек
    }

    // Метод закрытия настроек
    void CloseSettings()
    {
        Debug.Log("Закрытие настроек");
        settingsPanel.SetActive(false);     // Скрываем панель настроек
        mainMenuPanel.SetActive(true);      // Переходим обратно в основное меню
        // Save flushes the values set by the handlers to disk; until this or a normal quit, they
        // may be lost.
        PlayerPrefs.Save();                 // Сохраняем все настройки в PlayerPrefs
    }

    // Метод выхода из игры
    void ExitGame()
    {
        Debug.Log("Выход из игры");
        Application.Quit();
    }

    // Показ главного меню и скрытие панели настроек при загрузке
    void ShowMainMenu()
    {
        mainMenuPanel.SetActive(true);      // Панель главного меню активна
        // backButton, volumeSlider, fullscreenToggle, and resolutionDropdown are optional, while
        // mainMenuPanel is required.
        if (settingsPanel != null)
        {
            settingsPanel.SetActive(false); // ..А панель настроек не активна
        }
    }

    // Метод изменения громкости
    void ChangeVolume(float volume)
    {
        AudioListener.volume = volume;          // Применяем новое значение громкости
        PlayerPrefs.SetFloat("Volume", volume); // Сохраняем новое значение громкости в данных PlayerPrefs
    }

    // Метод установки полноэкранного режима
    void SetFullscreen(bool isFullscreen)
    {
        // Screen.fullScreen takes effect at the end of the frame, not immediately.
        Screen.fullScreen = isFullscreen;       // Применяем новый режим экрана
        PlayerPrefs.SetInt("Fullscreen", isFullscreen ? 1 : 0); // Сохраняем новый режим экрана в данных PlayerPrefs по ключу Fullscreen (0 или 1)
    }

    // Метод настройки списка разрешений экрана
    void SetupResolutionDropdown()
    {
        // Screen.resolutions can list the same width and height several times at different refresh
        // rates, so the dropdown may show duplicate labels.
        resolutions = Screen.resolutions;        // Получаем список всех возможных в текущей системе разрешений экрана

        if (resolutionDropdown != null)          // Если настроен выпадающий список (то есть у него не пустое значение)
        {
            resolutionDropdown.ClearOptions();   // Очищаем старые варианты в выпадающем списке

            List<string> options = new List<string>(); // Задаем пустой список, который мы будем заполнять из resolutions

            int currentResolutionIndex = 0;             // Определяем текущий индекс для разрешения

            // Проходим по каждому разрешению из массива resolutions
            for (int i = 0; i < resolutions.Length; i++)
            {
                // Формируем строку вида "ширина x высота" для каждого разрешения
                string option = resolutions[i].width + " x " + resolutions[i].height;
                options.Add(option); // Добавляем сформированную строку в список options

                // Проверяем, совпадает ли текущее разрешение со значением Screen.currentResolution
                // И если совпадает, задача меняет currentResolutionIndex на индекс разрешения из массива resolutions
                if (resolutions[i].width == Screen.currentResolution.width)
                {
                    if (resolutions[i].height == Screen.currentResolution.height)
                    {
                        currentResolutionIndex = i;
                    }
                }
            }

            resolutionDropdown.AddOptions(options);                                 // Добавляем все сформированные варианты разрешений в выпадающий список
            // This is set before the listener is added so the initial selection does not call
            // SetResolution.
            resolutionDropdown.value = currentResolutionIndex;                      // Устанавливаем начальное выбранное разрешение в соответствии с текущим
            resolutionDropdown.onValueChanged.AddListener(SetResolution);
        }
    }

    // Метод установки выбранного разрешения
    void SetResolution(int resolutionIndex)
    {
        // The index maps one-to-one to the resolutions array, because options were built in the
        // same order.
        Resolution resolution = resolutions[resolutionIndex];   // Получаем выбранное разрешение по индексу

        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);   // Применяем выбранное разрешение экрана

       PlayerPrefs.SetInt("ResolutionWidth", resolution.width);     // Сохраняем ширину етого разрешения в данных PlayerPrefs
       PlayerPrefs.SetInt("ResolutionHeight", resolution.height);   // Сохраняем высоту етого разрешения в данных PlayerPrefs
    }
}
