/*
 * Shows the end-of-game result screen. Start finds the treasure result container and its three
 * deck slots, then plays the win or lose intro depending on Win. One SetReward overload fills rank
 * labels from game results and decides Win from the local character's entry. The other stores
 * reward types and values for ShowReward. ShowReward places the first reward in the chosen deck
 * and the rest in the remaining decks, then returns to the lobby after five seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectRewardBhv : MonoBehaviour
{
    public bool Win = false;
    private List<int> mRewardTypes = null;
    private List<int> mRewardValues = null;
    private int mGoNum = 0;
    
    public UISprite resultSprite;
    private Transform mTfResult;
    private List<Transform> mTfResultDecks = new List<Transform>();

    public GameObject winEff;
    public GameObject loseEff;
    public UIButton toLobbyBtn;
    
    public UILabel[] lbRanks;

    // Use this for initialization
    void Start()
    {
        // Start assumes a child named Treasure_Result that holds deck1, deck2 and deck3.
        mTfResult = this.transform.Find("Treasure_Result");
        mTfResultDecks.Add(mTfResult.Find("deck1"));
        mTfResultDecks.Add(mTfResult.Find("deck2"));
        mTfResultDecks.Add(mTfResult.Find("deck3"));

        if (Win)
        {
            this.GetComponent<Animation>().Play("selectReward_start_win_01");
            winEff.SetActive(true);
        }
        else
        {
            this.GetComponent<Animation>().Play("selectReward_start_lose_01");
            loseEff.SetActive(true);
        }

        mTfResult.gameObject.SetActive(false);
    }

    public void SetReward(List<GameResult> results)
    {
        bool bWin = false;
        for (int i = 0; i < results.Count; ++i)
        {
            // Win is true if any entry belongs to the local character and is marked as won.
            // lbRanks needs at least as many labels as there are results.
            if (results[i].charId == GameContext.localCharacter.Id  && results[i].win == true)
                bWin = true;
            
            lbRanks[i].text = results[i].DebugString();
        }
        
        Win = bWin;

        toLobbyBtn.gameObject.SetActive(true);
    }

    public void SetReward(bool bWin, List<int> types, List<int> values, int nGoNum, bool bAllClear)
    {
        Win = bWin;
        mRewardTypes = types;
        mRewardValues = values;
        mGoNum = nGoNum;
        
        resultSprite.spriteName = Win ? "result_win" : "result_lose";
        resultSprite.MakePixelPerfect();
    }

    void ShowReward(int index)
    {
        mTfResult.gameObject.SetActive(true);
        toLobbyBtn.gameObject.SetActive(true);

        // Reward type 0 is a card. Any other type is shown as money, which also receives mGoNum.
        if (mRewardTypes[0] == 0)
        {
            GameObject card = Util.AddChildWithLocalPosition(mTfResultDecks[index].gameObject, Resources.Load("card/Card") as GameObject);
            card.GetComponent<CardBehaviour>().SetCardId(mRewardValues[0], 0);
        }
        else
        {
            GameObject money = Util.AddChildWithLocalPosition(mTfResultDecks[index].gameObject, Resources.Load("IngameUI/ingame/Money") as GameObject);
            money.GetComponent<MoneyBhv>().SetReward(mRewardValues[0], mGoNum);
        }

        // The chosen deck is removed so later rewards fill the other decks in order. With index 1,
        // reward 0 goes to deck2, and rewards 1 and 2 go to deck1 and deck3. No more than three
        // rewards fit.
        mTfResultDecks.RemoveAt(index);
        int remainIndex = 0;

        for (int i = 1; i < mRewardTypes.Count; ++i)
        {
            if (mRewardTypes[i] == 0)
            {
                GameObject card = Util.AddChildWithLocalPosition(mTfResultDecks[remainIndex++].gameObject, Resources.Load("card/Card") as GameObject);
                card.GetComponent<CardBehaviour>().SetCardId(mRewardValues[i], 0);
            }
            else
            {
                GameObject money = Util.AddChildWithLocalPosition(mTfResultDecks[remainIndex++].gameObject, Resources.Load("IngameUI/ingame/Money") as GameObject);
                money.GetComponent<MoneyBhv>().SetReward(mRewardValues[i], mGoNum);
            }
        }

        Invoke("_ReturnLobby", 5.0f);
    }

    public void ButtonClicked1()
    {
    }

    public void ButtonClicked2()
    {
    }

    public void ButtonClicked3()
    {
    }

    public void ButtonClickedExit()
    {
        // Sends the leave-room request and then opens the lobby, the same as the timed
        // _ReturnLobby.
        CG_LeaveGameRoomReq kPacket = new CG_LeaveGameRoomReq();
        kPacket.sender = 0;
        kPacket.SendPacket();

        LoadScenePopup.OpenLobby();
    }

    void _ReturnLobby()
    {
        CG_LeaveGameRoomReq kPacket = new CG_LeaveGameRoomReq();
        kPacket.sender = 0;
        kPacket.SendPacket();

        LoadScenePopup.OpenLobby();
    }
}
