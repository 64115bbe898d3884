/*
 * Shows a card returning to the remaining deck. Awake registers a static instance that OnDestroy
 * clears. SetReturnCard stores the card and plays at once when bInstant is set; otherwise Return
 * plays it later. PlayReturn shows the card under objCardReturn for one second, then releases it
 * and hides and rewinds the top object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RemainDecksBhv : MonoBehaviour 
{
	static RemainDecksBhv _instance = null;
	public GameObject objTop;
	public GameObject objCardReturn;
	public GameObject objCardTake;
    
	public static RemainDecksBhv Instance
	{
		get
		{
			return _instance;
		}
	}
    
	void Awake()
	{
		_instance = this;
	}
        
	void OnDestroy()
	{
		_instance = null;
	}

	// Use this for initialization
	void Start () 
	{
		objTop.SetActive (false);
	}
    
	CardBehaviour _cardObj = null;
	private Card cardReturn = null;

	public void SetReturnCard(bool bInstant, Card card)
	{
		cardReturn = card;
		if (bInstant) {
			Return();
		}
	}

	public void Return()
	{
		if (cardReturn == null)
			return;

		StartCoroutine (PlayReturn ());
	}

	IEnumerator PlayReturn()
	{
		if(cardReturn == null)
			yield return null;

		_cardObj = SceneSingleton<UIController>.Instance.AddCard(objCardReturn);
		_cardObj.SetCard(cardReturn);

		objTop.SetActive (true);
		objCardTake.SetActive (false);
		objCardReturn.SetActive (true);

		yield return new WaitForSeconds (1f);

		SceneSingleton<UIController>.Instance.ReleaseCard(_cardObj);		
		
		objTop.SetActive (false);
		objTop.GetComponent<Animation> ().Rewind();

		cardReturn = null;
	}
}
