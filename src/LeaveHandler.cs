/*
 * A UI hook that asks the client to leave the current table and passes null.
 */
using UnityEngine;

public class LeaveHandler : MonoBehaviour
{
    public void LeaveFromTable()
    {
        Client.Leave(null);
    }
}
