/*
 * Collects a character name and sends it with the stored game code as a registration request. The
 * label clears on each enable, an empty label sends nothing, and the name is trimmed.
 */
using UnityEngine;

public class InputNameBhv : MonoBehaviour
{
    public UIInput input;

    private string gameCode;

    void OnEnable()
    {
        input.label.text = string.Empty;
    }

    public void SetGameCode(string gamecode)
    {
        gameCode = gamecode;
    }

    public void SubmitName()
    {
        if (input.label.text == string.Empty)
        {
            return;
        }

        CG_RegCrossPromotionStateCharNameReq req = new CG_RegCrossPromotionStateCharNameReq();
        req.game_code = gameCode;
        req.char_name = input.label.text.Trim();
        req.SendPacket();
    }
}
