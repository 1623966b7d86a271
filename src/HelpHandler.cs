/*
 * On each enable, the Text is filled from the help data by matching the object's name against
 * element titles in the chosen section. For an element titled "Pot", an object named "PotTitle"
 * gets the header. "PotText" gets the body text, or example text 0 to 3 when _textIndex is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class HelpHandler : MonoBehaviour
{
    [Header("Value 0 for rules section; 1 for combinations section")]
    [Range(0, 1)]
    [SerializeField]
    private int _sectionIndex;

    [Header("Values 0-3 for ExampleText; -1 for other texts")]
    [Range(-1, 3)]
    [SerializeField]
    private int _textIndex = -1;

    private void OnEnable()
    {
        // At least two sections are needed because _sectionIndex may be 1. With fewer sections,
        // the text is left unchanged.
        if (Singleton<GameFactory>.Instance.Helps == null ||
            Singleton<GameFactory>.Instance.Helps.Count < 2)
        {
            return;
        }

        foreach (var element in Singleton<GameFactory>.Instance.Helps[_sectionIndex].elements)
        {
            if ((element.title + "Title") == name)
            {
                GetComponent<Text>().text = element.header;
                break;
            }
            else if ((element.title + "Text") == name)
            {
                if (_textIndex > -1)
                {
                    GetComponent<Text>().text = element.exampleTexts[_textIndex];
                    break;
                }
                else
                {
                    GetComponent<Text>().text = element.text;
                    break;
                }
            }
        }
    }
}
