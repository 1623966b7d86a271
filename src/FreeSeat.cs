/*
 * A seat marker in world space shows either an available or a blocked image. When clicked, it asks
 * the server for the table's last stack and then opens the stack dialog for this seat. Update
 * copies the followed transform's position into WorldPosition before the base update runs, so the
 * label moves with its target.
 */
using UnityEngine;

public class FreeSeat : WorldPositonLabel
{
    [SerializeField]
    private GameObject _availableImage;
    [SerializeField]
    private GameObject _blockedImage;

    [HideInInspector]
    public Transform TargetTransform;

    private int _seatNumber;

    /// <summary>
    /// isDisplay sets the marker's visibility, and canSeat turns on exactly one of the two images.
    /// </summary>
    public void Show(bool isDisplay, bool canSeat)
    {
        _availableImage.SetActive(canSeat);
        _blockedImage.SetActive(!canSeat);

        gameObject.SetActive(isDisplay);
    }

    public int seatNumber
    {
        set
        {
            _seatNumber = value;
        }
    }

    public void Click()
    {
        // A non-null result from the advanced check makes the click do nothing.
        if (TableInfoHelper.AdvancedCheck(Client.CurrentTable) != null)
        {
            return;
        }
        else
        {
            Client.Send<Net.Protocol.GetLastStack>(new Net.Protocol.GetLastStack
            {
                TableId = Client.CurrentTable.TableId                
            });
            // The money dialog opens only from this result callback, and it uses the seat number
            // that was stored through the seatNumber setter.
            Client.CheckAdvanceResult(Net.Protocol.SystemConstants.REQUEST_GET_LAST_STACK, (r) =>
            {
                SetMoneyDialog.instance.ShowWindow("ORDER_ADD_STACK", SetMoneyDialog.EState.ROOM, Client.CurrentTable, _seatNumber);
            });
        }
    }

    private void Update()
    {
        // An unassigned or destroyed target tests false, which leaves the last WorldPosition in
        // place.
        if (TargetTransform)
        {
            WorldPosition = TargetTransform.position;
        }

        base.Update();
    }
}
