/*
 * Places a card in the pop-up's dock and lets the tutorial highlight it, with the latest awakened
 * pop-up reachable through the static Instance. SetCard gets the card object from UIController and
 * OnDestroy releases it. ShowTutorial adds a focus prefab under the same dock, which HideTutorial
 * destroys.
 */
using UnityEngine;

public class ZonePopUpBhv : MonoBehaviour, ITutorialHelp
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null once this pop-up is gone.
    /// </summary>
    private static ZonePopUpBhv _instance;
    
    public GameObject objCardDock;

    public UILabel lbZoneName;
    public UISprite sprNation;
    public UILabel lbPlayerName;
    public UILabel lbPriceWinValue;
    public UILabel lbPriceLoseValue;

    public static ZonePopUpBhv Instance { get { return _instance; } }

    GameObject mTutorialStuff;
    CardBehaviour _cardObj;
    #region method


    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        // Returns the card obtained in SetCard to UIController.
        SceneSingleton<UIController>.Instance.ReleaseCard(_cardObj);
        _instance = null;
    }

    public void SetCard(Card card, CardFocusType focusType = CardFocusType.None, CardFocusType visibleType = CardFocusType.None)
    {
        _cardObj = SceneSingleton<UIController>.Instance.AddCard(objCardDock);
        _cardObj.SetCard(card);

        // None skips the call and leaves the card as SetCard set it.
        if (CardFocusType.None != focusType)
        {
            _cardObj.SetFocusType(focusType);
        }

        if (CardFocusType.None != visibleType)
        {
            _cardObj.SetStatVisible(visibleType);
        }
    }

    public void ShowTutorial(int type)
    {
        Debug.Log("[ZonePopUpBhv]Show Tutorial : " + type);
        mTutorialStuff = Util.AddChildLocal(objCardDock, Resources.Load("IngameUI/tutorial/tutorial_focus") as GameObject);
        mTutorialStuff.transform.localPosition = new Vector3(63f, -28f, 0);

    }
    public void HideTutorial()
    {
        Debug.Log("[ZonePopUpBhv]Hide Tutorial");
        if (mTutorialStuff != null)
        {
            GameObject.Destroy(mTutorialStuff);
        }
    }
    #endregion

}
