// The new player's opening (bundle "opening"): plays its cuts in turn, or is skipped, then shows the lord choice.
using System.Collections;
using UnityEngine;

public class OpeningSequence : MonoBehaviour
{
    public GameObject[] cuts;
    public float cutTime = 3f;

    private long characterIdx;
    private bool finished;

    public void SetCharIdx(long nCharacterIdx)
    {
        characterIdx = nCharacterIdx;
    }

    void Start()
    {
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        for (int i = 0; i < cuts.Length; i++)
        {
            for (int n = 0; n < cuts.Length; n++)
            {
                cuts[n].SetActive(n == i);
            }

            yield return new WaitForSeconds(cutTime);
        }

        Finish();
    }

    public void OnSkipPressed()
    {
        Finish();
    }

    void Finish()
    {
        if (finished)
        {
            return;
        }

        finished = true;

        if (LoginStage.Instance != null)
        {
            LoginStage.Instance.ShowSelectLord(characterIdx);
        }

        Destroy(gameObject);
    }
}
