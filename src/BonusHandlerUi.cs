using UnityEngine;

/// <summary>
/// Подсветка текущего дня в окне ежедневного бонуса
/// </summary>
public class BonusHandlerUi : MonoBehaviour
{
    /// <summary>
    /// Подсветки дней, 7 элементов
    /// </summary>
    [SerializeField]
    private GameObject[] _highlights = new GameObject[0];

    /// <summary>
    /// Включает подсветку дня dayIndex (0..6), остальные гасит
    /// </summary>
    public void SetDay(int dayIndex)
    {
        for (int i = 0; i < _highlights.Length; i++)
        {
            if (_highlights[i] != null)
            {
                _highlights[i].SetActive(i == dayIndex);
            }
        }
    }
}
