/*
 * Lets the user pick between the production and test servers, stored under the PlayerPrefs key
 * srvTest (0 for production, 1 for test). The selected button is drawn white and disabled.
 * BtnPress greys both buttons, highlights and stores the choice, then calls Exit and Close on the
 * parent MenuController.
 */
using UnityEngine;
using UnityEngine.UI;


public class SrvHandler : MonoBehaviour
{
    public Button prodBtn, testBtn;

    private void Awake()
    {
        // A missing key reads as 0, so production is selected by default.
        int srvTest = PlayerPrefs.GetInt("srvTest");
        if (srvTest == 0)
        {
            prodBtn.GetComponentInChildren<Image>().color = Color.white;
            prodBtn.GetComponentInChildren<Text>().color = Color.white;
            prodBtn.interactable = false;
        }
        else
        {
            testBtn.GetComponentInChildren<Image>().color = Color.white;
            testBtn.GetComponentInChildren<Text>().color = Color.white;
            testBtn.interactable = false;
        }
    }

    public void BtnPress(string name)
    {
        Color32 color = new Color32(130, 137, 158, 255);
        prodBtn.GetComponentInChildren<Image>().color = color;
        prodBtn.GetComponentInChildren<Text>().color = color;
        testBtn.GetComponentInChildren<Image>().color = color;
        testBtn.GetComponentInChildren<Text>().color = color;
        // An unrecognised name leaves both buttons grey and stores nothing, but still closes the
        // menu.
        switch (name)
        {
            case "prod":
                PlayerPrefs.SetInt("srvTest", 0);
                prodBtn.GetComponentInChildren<Image>().color = Color.white;
                prodBtn.GetComponentInChildren<Text>().color = Color.white;
                prodBtn.interactable = false;
                testBtn.interactable = true;
                break;
            case "test":
                PlayerPrefs.SetInt("srvTest", 1);
                testBtn.GetComponentInChildren<Image>().color = Color.white;
                testBtn.GetComponentInChildren<Text>().color = Color.white;
                testBtn.interactable = false;
                prodBtn.interactable = true;
                break;
        }
        MenuController mc = GetComponentInParent<MenuController>();
        mc.Exit();
        mc.Close();
    }
}
