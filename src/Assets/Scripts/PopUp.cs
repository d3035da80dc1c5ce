/*
 * Holds a message box. setPopUp must run first, filling the three texts and the type. buttonAction
 * unpauses gameplay for "sens", or opens this app's market URL and records the review for
 * "review", then destroys the box.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour {

    public Text TitleTxt, MessageTxt, ButtonTxt;
    string type;

    public void setPopUp(string title, string message, string buttonText, string type)
    {
        TitleTxt.text = title;
        MessageTxt.text = message;
        ButtonTxt.text = buttonText;
        this.type = type;
    }

    public void buttonAction()
    {
        if (type.Equals("sens"))
        {
            FindObjectOfType<GamePlayController>().setPauseStatus(false);
        }
        else if (type.Equals("review"))
        {
            Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
            PlayerPrefs.SetString("Review", "Done");
        }
        Destroy(gameObject);
    }
}
