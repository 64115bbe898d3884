/*
 * Shows one effect for a given id. Start collects every child, and SetEffect hides each of them
 * before turning on the object mapped to ids 900 to 903; any other id leaves them all hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class RestZoneEffBhv : MonoBehaviour
{
	public GameObject bumperyear;
	public GameObject epidemic;
	public GameObject lightning;
	public GameObject orthoptera;

	List<GameObject> effs = new List<GameObject>();
	public int spellId;

	void Start()
	{
		for(int i=0; i<transform.childCount; i++)
		{
			effs.Add(transform.GetChild(i).gameObject);
		}
	}

	public void SetEffect(int id)
	{
		foreach(GameObject each in effs)
		{
			each.SetActive(false);
		}

		spellId = id;

		switch(id)
		{
		case 900:
			bumperyear.SetActive(true);
			break;
		case 901:
			orthoptera.SetActive(true);
			break;
		case 902:
			epidemic.SetActive(true);
			break;
		case 903:
			lightning.SetActive(true);
			break;
		}
	}
}
