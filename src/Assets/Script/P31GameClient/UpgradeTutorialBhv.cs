using UnityEngine;

public class UpgradeTutorialBhv : MonoBehaviour
{

    public GameObject objSelect;
    public GameObject[] objLevels;


    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }


}
