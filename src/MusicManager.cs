using UnityEngine;

/// <summary>
/// A music player that survives scene loads; only the first instance is kept.
/// </summary>
public class MusicManager : MonoBehaviour
{
    private static MusicManager instance;    // Статичная переменная для реализации паттерна Singleton
    private AudioSource audioSource;         // Компонент AudioSource

    void Awake()
    {
        // Проверяем, если экземпляр еще не создан, то создаем новый
        if (instance == null)
        {
            // The first instance claims the static slot; later copies, such as a second one when a
            // scene reloads, destroy themselves.
            instance = this;

            // Предотвращаем уничтожение объекта при загрузке новой сцены
            DontDestroyOnLoad(gameObject);
            
            // Инициализируем AudioSource
            audioSource = GetComponent<AudioSource>();
        }
        else // Иначе уничтожаем дубликат объекта
        {
            // Destroy runs at the end of the frame, and the duplicate's audioSource stays null, so
            // its methods do nothing.
            Destroy(gameObject);
        }
    }

    // Метод для установки громкости музыки
    public void SetVolume(float volume)
    {
        if (audioSource != null)
        {
            audioSource.volume = volume;
        }
    }

    // Метод для начала проигрывания музыки
    public void PlayMusic()
    {
        // The isPlaying check stops a replay from restarting the track from the beginning.
        if (audioSource != null && !audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    // Метод для остановки проигрывания музыки
    public void StopMusic()
    {
        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }

    // Метод для паузы проигрывания музыки
    public void PauseMusic()
    {
        if (audioSource != null)
        {
            audioSource.Pause();
        }
    }

    // Метод для возобновления проигрывания музыки
    public void ResumeMusic()
    {
        if (audioSource != null)
        {
            audioSource.UnPause();
        }
    }
}
