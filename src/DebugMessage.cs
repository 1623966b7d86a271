/*
 * Public wrapper that writes one string through Debug.Log.
 */
using UnityEngine;

public class DebugMessage : MonoBehaviour {

	public void SendDebugMessage (string message) {
        Debug.Log(message);
	}
}
