/*
 * Shows the sum of two dice for fPlayTime seconds. On doubles it also shows doubleDlg and plays
 * the double sound. The voice line gets the sum and the double flag each time, when each
 * controller exists.
 */
using UnityEngine;

public class DiceNumBhv : MonoBehaviour
{
	public GameObject doubleDlg;
	
	public UILabel diceNum;
	
	public void SetDiceNum(int nValue1, int nValue2, float fPlayTime)
	{
		base.gameObject.SetActive(true);
		
		// E.g. 3 and 3 show "6" and count as a double.
		this.diceNum.text = (nValue1 + nValue2).ToString();

        if (nValue1 == nValue2)
        {
            doubleDlg.SetActive(true);

            //남자가 주사위 2개 일때 보이스
            if (SceneSingleton<VoiceAudioController>.Instance != null)
            {
                SceneSingleton<VoiceAudioController>.Instance.DiceNumber(nValue1 + nValue2, true);
            }

            //여자 더블같은 사운드 진행 
            if (SceneSingleton<AudioController>.Instance != null)
            {
                SceneSingleton<AudioController>.Instance.DiceDouble();
            }
        }
        else
        {
            doubleDlg.SetActive(false);

            //남자가 주사위 2개 일때 보이스
            if (SceneSingleton<VoiceAudioController>.Instance != null)
            {
                SceneSingleton<VoiceAudioController>.Instance.DiceNumber(nValue1 + nValue2, false);
            }
        }
        
        // A new call does not cancel an earlier pending _Hide, so the earlier timer can hide the
        // newer roll early.
        base.Invoke("_Hide", fPlayTime);
	}
	
	private void _Hide()
	{
		base.gameObject.SetActive(false);
	}
}
