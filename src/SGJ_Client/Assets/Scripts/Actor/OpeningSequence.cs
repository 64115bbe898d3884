/*
 * Shows the cuts one at a time, each alone for cutTime seconds. It then passes the stored
 * character index to LoginStage and destroys itself. SetCharIdx must run before the last cut ends.
 * With no cuts, it finishes inside Start.
 */
using System.Collections;
using UnityEngine;

public class OpeningSequence : MonoBehaviour
{
    public GameObject[] cuts;
    public float cutTime = 3f;

    private long characterIdx;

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

    void Finish()
    {
        if (LoginStage.Instance != null)
        {
            LoginStage.Instance.ShowSelectLord(characterIdx);
        }

        Destroy(gameObject);
    }
}
