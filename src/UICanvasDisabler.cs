/*
 * Change finds the GameUI(Clone) object and does nothing if it is absent. It forces the
 * MenuButton, GameCamera and EventSystem children active and BlindPanelLarge inactive, and flips
 * every other direct child's active state.
 */
using UnityEngine;

public class UICanvasDisabler : MonoBehaviour
{
    public void Change()
    {
        var gameUI = GameObject.Find("GameUI(Clone)");
        if (gameUI == null)
        {
            return;
        }

        foreach (Transform child in gameUI.transform)
        {
            if (child.gameObject.name == "MenuButton"
                || child.gameObject.name == "GameCamera"
                || child.gameObject.name == "EventSystem")
            {
                child.gameObject.SetActive(true);
            }
            else if (child.gameObject.name == "BlindPanelLarge")
            {
                child.gameObject.SetActive(false);
            }
            else
            {
                child.gameObject.SetActive(!child.gameObject.activeSelf);
            }
        }
    }
}
