/*
 * One row in the match room's player list. It shows either a room member's name with their
 * lord-card sprite, or an empty seat whose invite controls appear only for the room host. Callers
 * fill the content with SetRoomUser or SetEmpty, then pick the background with SetTeamBg or
 * SetDefaultBg, which switch between the two slot objects.
 */
using UnityEngine;

public class MatchFriendListItem : MonoBehaviour
{
    public UILabel lbName;

    public UISprite sprLord;
    public UISprite sprStatus;

    [Header("[ Slot Type ]")]
    public GameObject objSlot;
    public GameObject objInvite;
    public UIButton btnInvite;

    public GameObject objSlot2;
    public GameObject objInvite2;
    public UIButton btnInvite2;

    [Header("[ Slot Misc ]")]
    public GameObject objStatus;    // 접속상태

    public GameObject objChat;      // 입력된 채팅
    public UILabel lbChat;

    public void SetInvisible()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// bLocal is not read, so both team sides get white name text and the second slot object.
    /// </summary>
    public void SetTeamBg( bool bLocal )
    {
        lbName.color = Color.white;

        objSlot.SetActive(false);
        objSlot2.SetActive(true);
    }

    public void SetDefaultBg()
    {
        // One-on-one layout uses grey name text (75,75,75) on the first slot object.
        lbName.color = new Color32( 75, 75, 75, 255 );

        objSlot.SetActive(true);
        objSlot2.SetActive(false);
    }

    /// <summary>
    /// Host is not read. Whenever a user occupies the row, both invite sets are hidden and their
    /// buttons disabled.
    /// </summary>
    public void SetRoomUser(RoomUserInfo roomUser, bool Host)
    {
        this.gameObject.SetActive(true);

        if (lbName != null)
            lbName.enabled = true;

        if (sprLord != null)
            sprLord.enabled = true;

        if (objInvite != null)
            objInvite.SetActive(false);
        if (btnInvite != null)
            btnInvite.enabled = false;

        if (objInvite2 != null)
            objInvite2.SetActive(false);
        if (btnInvite2 != null)
            btnInvite2.enabled = false;

        lbName.text = roomUser.szCharacterName;

        // The sprite only changes when the card id is valid and LordCardTable returns an entry;
        // otherwise the sprite keeps the name it already had.
        if (ItemInfo.IsValid(roomUser.nLordCard))
        {
            LordCardInfo info = LordCardTable.Get(roomUser.nLordCard);
            if (info != null)
                sprLord.spriteName = info.Spr;
        }
    }

    public void SetEmpty()
    {
        this.gameObject.SetActive(true);

        if (lbName != null)
            lbName.enabled = false;

        if (sprLord != null)
            sprLord.enabled = false;

        // Both invite sets follow IsMatchRoomHost the same way: a host sees an active, pressable
        // invite on an empty row, and any other player sees neither.
        if (objInvite != null)
            objInvite.SetActive(AccountSystem.Instance.IsMatchRoomHost);
        if (btnInvite != null)
        {
            if (AccountSystem.Instance.IsMatchRoomHost)
            {
                btnInvite.enabled = true;
            }
            else
            {
                btnInvite.enabled = false;
            }
               
        }

        if (objInvite2 != null)
            objInvite2.SetActive(AccountSystem.Instance.IsMatchRoomHost);
        if (btnInvite2 != null)
        {
            if (AccountSystem.Instance.IsMatchRoomHost)
            {
                btnInvite2.enabled = true;
            }
            else
            {
                btnInvite2.enabled = false;
            }

        }
    }
}
