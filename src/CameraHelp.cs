using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Добавляет обработку клика по объекту, который отображает подсказку для вида камеры
/// </summary>
public class CameraHelp : UIBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Реализует интерфейс. По клику запоминает, что подсказку видели, и скрывает её
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // The seen flag is keyed by the GameObject's name, so two hints with the same name share
        // one flag.
        PlayerPrefs.SetInt(name, 1);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Если подсказку уже видели, уничтожает её
    /// </summary>
    private void Start()
    {
        // Only the presence of the key is checked, not its value.
        if (PlayerPrefs.HasKey(name))
        {
            Destroy(gameObject);
        }
    }
}
