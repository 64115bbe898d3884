/*
 * Styles one region badge on a result row when the badge starts. ResultItemBhv sets exclusive
 * beforehand. A held region gets the dark background, light text and the optional active effect;
 * the others get the plain background and gold text. Each badge also plays the monopoly sound as
 * it starts.
 */
using UnityEngine;

public class ResultExclusiveBhv : MonoBehaviour {

    /// <summary>
    /// Read only once, in Start, so it must be set before the badge starts.
    /// </summary>
    public bool exclusive;

    public UISprite sprBg;
    public UILabel lbTitle;
    public UILabel lbDesc;
    public GameObject objActiveEff;

    // Use this for initialization
    void Start()
    {
        if(SceneSingleton<AudioController>.Instance != null)
        {
            SceneSingleton<AudioController>.Instance.ResultMonopoly();
        }

        if (exclusive)
        {
            sprBg.spriteName = "result_minibg_a";
            lbTitle.color = new Color32(230, 230, 230, 255);
            lbDesc.color = new Color32(230, 230, 230, 255);
            if (objActiveEff != null)
            {
                objActiveEff.SetActive(true);
            }
        }
        else
        {
            sprBg.spriteName = "result_minibg";
            lbTitle.color = new Color32(217, 188, 103, 255);
            lbDesc.color = new Color32(217, 188, 103, 255);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
