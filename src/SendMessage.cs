/*
 * On wake, sends the configured message through MessageSystem once, unless it is empty.
 */
using UnityEngine;
using AssetsCore;

public class SendMessage : MonoBehaviour {

    [SerializeField]
    private string _message;
    // Use this for initialization
    private void Awake () {
        if (string.IsNullOrEmpty(_message))
        {
            return;
        }

        MessageSystem.Send(_message);
    }
	
	
}
