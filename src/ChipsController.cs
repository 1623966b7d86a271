using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows amounts as chip stacks: an amount is split into denominations, largest first, and each
/// denomination becomes a column of chips at the given point. Every chip carries a disabled
/// CardController, which callers enable to fly it somewhere, and a Rigidbody.
/// </summary>
public class ChipsController : MonoBehaviour
{
    [SerializeField]
    private GameObject _chip;

    [SerializeField]
    private GameObject _dealerChip;

    /// <summary>
    /// Denominations in ascending order.
    /// </summary>
    [SerializeField]
    private long[] _values = { 1, 5, 25, 100, 500, 1000, 5000, 25000, 100000, 500000, 1000000, 5000000 };

    [SerializeField]
    private int _maxChips = 40;

    [SerializeField]
    private float _chipHeight = 0.005f;

    [SerializeField]
    private float _columnStep = 0.04f;

    /// <summary>
    /// The dealer button, hidden until the dealer places it.
    /// </summary>
    public Transform CreateDealerChip()
    {
        GameObject chip = Instantiate(_dealerChip, transform);
        chip.name = "dealer_chip";
        chip.SetActive(false);
        return chip.transform;
    }

    public int GetChipsNumber(long value)
    {
        return Split(value).Count;
    }

    /// <summary>
    /// Stacks value at origin, under parent (under this object when parent is null). Hidden chips
    /// left there from earlier stacks are removed first, so a value of 0 only clears.
    /// </summary>
    public List<Transform> SetStack(Transform origin, long value = 0, Transform parent = null)
    {
        return Stack(origin, value, parent, 0f, false);
    }

    /// <summary>
    /// Loose chips that physics moves, shown one after another every delay seconds.
    /// </summary>
    public List<Transform> SetStack(Transform origin, long value, Transform parent, float delay)
    {
        return Stack(origin, value, parent, delay, true);
    }

    List<Transform> Stack(Transform origin, long value, Transform parent, float delay, bool loose)
    {
        Transform holder = parent != null ? parent : transform;
        RemoveHidden(holder);

        var result = new List<Transform>();
        List<long> chips = Split(value);
        int column = -1;
        int row = 0;
        for (int i = 0; i < chips.Count; i++)
        {
            if (i == 0 || chips[i] != chips[i - 1])
            {
                column++;
                row = 0;
            }

            GameObject chip = Instantiate(_chip, holder);
            chip.name = "chip_" + chips[i];
            chip.transform.position = origin.position + origin.rotation * new Vector3(column * _columnStep, row * _chipHeight, 0f);
            chip.transform.rotation = origin.rotation;
            row++;

            CardController mover = chip.GetComponent<CardController>();
            if (mover == null)
            {
                mover = chip.AddComponent<CardController>();
            }
            mover.Chips = true;
            mover.enabled = false;

            Rigidbody body = chip.GetComponent<Rigidbody>();
            if (body == null)
            {
                body = chip.AddComponent<Rigidbody>();
            }
            body.isKinematic = !loose;

            if (delay > 0f)
            {
                chip.SetActive(false);
                StartCoroutine(ShowLater(chip, delay * i));
            }
            else
            {
                chip.SetActive(true);
            }
            result.Add(chip.transform);
        }
        return result;
    }

    List<long> Split(long value)
    {
        var chips = new List<long>();
        for (int i = _values.Length - 1; i >= 0 && value > 0 && chips.Count < _maxChips; i--)
        {
            while (value >= _values[i] && chips.Count < _maxChips)
            {
                chips.Add(_values[i]);
                value -= _values[i];
            }
        }
        return chips;
    }

    void RemoveHidden(Transform holder)
    {
        var hidden = new List<GameObject>();
        foreach (Transform child in holder)
        {
            if (!child.gameObject.activeSelf && child.name.StartsWith("chip_"))
            {
                hidden.Add(child.gameObject);
            }
        }
        foreach (GameObject chip in hidden)
        {
            chip.transform.SetParent(null);
            Destroy(chip);
        }
    }

    IEnumerator ShowLater(GameObject chip, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (chip != null)
        {
            chip.SetActive(true);
        }
    }
}
