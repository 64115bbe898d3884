/*
 * Popup that destroys its own object three seconds after it starts.
 */
using UnityEngine;

public class RandomBuffMessage : MonoBehaviour {

    public UILabel zoneLabel;
    public UILabel  descLabel;

    void Start()
    {
        Invoke("Close", 3f);
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
