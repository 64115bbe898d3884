/*
 * Both buttons send CG_ForgiveDenyReq and close the popup: deny sends bankrupt false, cancel sends
 * bankrupt true.
 */
using UnityEngine;

public class ForgiveDenyPopup : BasePopup<ForgiveDenyPopup>
{
	public void OnDenyPressed()
    {
        CG_ForgiveDenyReq req = new CG_ForgiveDenyReq();
        req.bankrupt = false;
        req.SendPacket();
        ClosePopup();
    }

    public void OnCancelPressed()
    {
        CG_ForgiveDenyReq req = new CG_ForgiveDenyReq();
        req.bankrupt = true;
        req.SendPacket();
        ClosePopup();
    }

}
