/*
 * Shows which of the three regions the winner holds on the nation result clip. Index 0, 1 and 2 of
 * each array stand for Wei, Choc and Oh, matching the flag order ResultController passes. A held
 * region turns its map and on-marker on and its off-marker off, and the reverse otherwise.
 */
using UnityEngine;
using AssetBundles;

public class ResultPlayNationBhv : MonoBehaviour {

	/// <summary>
	/// All three arrays need at least three entries. A null entry is skipped, but a shorter array
	/// throws IndexOutOfRangeException.
	/// </summary>
	public GameObject[] objMaps;
	public GameObject[] objNationOns;
	public GameObject[] objNationOffs;

	public void SetResult(bool bWei, bool bChoc, bool bOh)
	{
		gameObject.SetActive(true);

		if(bWei)
		{
			if(objMaps[0] != null)
			{
				objMaps[0].SetActive(true);
			}
			if(objNationOns[0] != null)
			{
				objNationOns[0].SetActive(true);
			}
			if(objNationOffs[0] != null)
			{
				objNationOffs[0].SetActive(false);
			}
		}
		else
		{
			if(objMaps[0] != null)
			{
				objMaps[0].SetActive(false);
			}
			if(objNationOns[0] != null)
			{
				objNationOns[0].SetActive(false);
			}
			if(objNationOffs[0] != null)
			{
				objNationOffs[0].SetActive(true);
			}
		}

		if(bChoc)
		{
			if(objMaps[1] != null)
			{
				objMaps[1].SetActive(true);
			}
			if(objNationOns[1] != null)
			{
				objNationOns[1].SetActive(true);
			}
			if(objNationOffs[1] != null)
			{
				objNationOffs[1].SetActive(false);
			}
		}
		else
		{
			if(objMaps[1] != null)
			{
				objMaps[1].SetActive(false);
			}
			if(objNationOns[1] != null)
			{
				objNationOns[1].SetActive(false);
			}
			if(objNationOffs[1] != null)
			{
				objNationOffs[1].SetActive(true);
			}
		}

		if(bOh)
		{
			if(objMaps[2] != null)
			{
				objMaps[2].SetActive(true);
			}
			if(objNationOns[2] != null)
			{
				objNationOns[2].SetActive(true);
			}
			if(objNationOffs[2] != null)
			{
				objNationOffs[2].SetActive(false);
			}
		}
		else
		{
			if(objMaps[2] != null)
			{
				objMaps[2].SetActive(false);
			}
			if(objNationOns[2] != null)
			{
				objNationOns[2].SetActive(false);
			}
			if(objNationOffs[2] != null)
			{
				objNationOffs[2].SetActive(true);
			}
		}
	}
}
