/*
 * Sets the label to the round number, then fades the material's "_Blend" from 0 to 1 after a
 * one-second pause, with the effect object shown until the fade ends.
 */
using UnityEngine;
using System.Collections;

public class Round : MonoBehaviour
{

    public UILabel roundLabel;

    public float duration = 1f;
    public GameObject roundEff;

    public void DisplayRound(float round)
    {
        roundLabel.text = round.ToString();

        // The shared material is changed for every renderer using it, so OnDestroy puts it back to
        // 1.
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Blend", 0.0f);

        StartCoroutine(Blend_Coroutine());
    }

    void OnDestroy()
    {
        GetComponent<Renderer>().sharedMaterial.SetFloat("_Blend", 1f);
    }

    IEnumerator Blend_Coroutine()
    {
        roundEff.SetActive(true);
        yield return new WaitForSeconds(1f);

        float accumtime = 0f;

        // A duration of zero or less skips the fade and leaves the blend at 0.
        while (accumtime < duration && duration > 0)
        {
            accumtime += Time.deltaTime;

            float t = accumtime / duration;
            // Lerp clamps t, so an overshooting last frame still gives exactly 1.
            float currentBlend = Mathf.Lerp(0.0f, 1f, t);
            GetComponent<Renderer>().sharedMaterial.SetFloat("_Blend", currentBlend);

            yield return 0;
        }

        roundEff.SetActive(false);
    }

}
