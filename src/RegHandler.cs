/*
 * On wake, shows the registration panel exactly when the registration button object is itself
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegHandler : MonoBehaviour {
    [SerializeField]
    private GameObject _regBtn;
    [SerializeField]
    private GameObject _regPanel;

    private void Awake()
    {
        _regPanel.SetActive(_regBtn.activeSelf);
    }


}
