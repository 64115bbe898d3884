using UnityEngine;

public class ResultBonusBoxBhv : MonoBehaviour
{
    public int index;

    public bool bEnabled;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
		if (!bEnabled)
			return;

        if (index == 1)
            ResultBonusController._instance.OpenReward1();
        else if (index == 2)
            ResultBonusController._instance.OpenReward2();
        else
            ResultBonusController._instance.OpenReward3();	
    }
}
