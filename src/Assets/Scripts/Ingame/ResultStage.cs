/*
 * Spawns the result UI under the Center object at start, restarts by loading NextSceneName
 * asynchronously, and destroys the spawned UI along with this component.
 */
using UnityEngine;

public class ResultStage : MonoBehaviour
{
    public string NextSceneName;
    GameObject mObjResult;
    // Use this for initialization
    void Start()
    {

        GameObject Center = GameObject.Find("Center");
        mObjResult = NGUITools.AddChild(Center, Resources.Load("IngameUI/GameResult") as GameObject);

        GameObject RestartObj = mObjResult.transform.Find("BtnRestart").gameObject;
        UIButtonMessage uiButtonMessage = RestartObj.GetComponent<UIButtonMessage>();
        // Points the restart button's message at this object so that a method here receives the
        // click.
        uiButtonMessage.target = gameObject;
    }

    void OnDestroy()
    {
        NGUITools.DestroyImmediate(mObjResult);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGameRestart()
    {
        Application.LoadLevelAsync(NextSceneName);
    }
}
