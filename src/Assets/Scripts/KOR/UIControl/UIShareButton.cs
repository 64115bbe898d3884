/*
 * Shares the localized text for localizationKey through LobbyStage when present, otherwise through
 * the scene's UIController, else does nothing.
 */
using UnityEngine;

public class UIShareButton : MonoBehaviour {
    public string localizationKey;

    public void OnSharePressed ()
    {

        if(LobbyStage.Instance != null)
        {
            LobbyStage.Instance.Share(Localization.Get(localizationKey, true));
        }
        else if(SceneSingleton<UIController>.Instance != null)
        {
            SceneSingleton<UIController>.Instance.Share(Localization.Get(localizationKey, true));
        }        
    }
}
