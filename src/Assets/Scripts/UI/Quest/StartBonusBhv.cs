using UnityEngine;

public class StartBonusBhv : MonoBehaviour
{
    public GameObject honorObj;
    public UILabel moneyLabel;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
