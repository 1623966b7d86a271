/*
 * Every fixed step, lays out up to four active child buttons in a two-by-two grid around the
 * group's centre, with _offset as the half spacing. Children are taken in hierarchy order and
 * re-anchored to the centre so that localPosition is measured from it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The action buttons group.
/// </summary>
public class ActionButtonsGroup : MonoBehaviour
{
    #region Private Fields

    /// <summary>
    /// The offset.
    /// </summary>
    [SerializeField]
    private Vector2 _offset = new Vector2(1f, 1f);
    #endregion

    #region Unity Lifecycle
    /// <summary>
    /// The fixed update.
    /// </summary>
    private void FixedUpdate()
    {
        // The list is rebuilt each step, so buttons that are switched on or off are laid out again
        // without any extra call.
        var activeButtons = new List<RectTransform>();

        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                var rect = child.GetComponent<RectTransform>();
                rect.anchorMax = new Vector2(0.5f, 0.5f);
                rect.anchorMin = new Vector2(0.5f, 0.5f);
                rect.pivot = new Vector2(0.5f, 0.5f);
                activeButtons.Add(rect);
            }
        }

        if (activeButtons.Count < 1)
        {
            return;
        }

        // One button sits centred on the top row; a second button splits the top row left and
        // right. For example, with the default offset (1,1), two buttons land at (-1,1) and (1,1).
        if (activeButtons.Count > 0)
        {
            activeButtons[0].localPosition = new Vector3(0f, _offset.y, 0.0f);
        }

        if (activeButtons.Count > 1)
        {
            activeButtons[0].localPosition = new Vector3(-_offset.x, _offset.y, 0f);
            activeButtons[1].localPosition = new Vector3(_offset.x, _offset.y, 0f);
        }

        // The third and fourth buttons fill the bottom row the same way. Buttons past the fourth
        // are re-anchored but not moved.
        if (activeButtons.Count > 2)
        {
            activeButtons[2].localPosition = new Vector3(0f, -_offset.y, 0.0f);
        }

        if (activeButtons.Count > 3)
        {
            activeButtons[2].localPosition = new Vector3(-_offset.x, -_offset.y, 0.0f);
            activeButtons[3].localPosition = new Vector3(_offset.x, -_offset.y, 0.0f);
        }
    }
    #endregion
}
