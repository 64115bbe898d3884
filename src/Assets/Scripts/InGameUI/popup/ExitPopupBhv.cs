/*
 * Exit sends a leave-room request with sender 0; cancel only destroys the popup.
 */
using UnityEngine;

public class ExitPopupBhv : MonoBehaviour
{

	public void OnExitPressed()
    {
        CG_LeaveGameRoomReq req = new CG_LeaveGameRoomReq();
        req.sender = 0;
        req.SendPacket();
    }

    public void OnCancelPressed()
    {
        Destroy(gameObject);
    }
}
