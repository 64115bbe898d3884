/*
 * Shows a troop stack at one level by choosing which child troop units are active, recolors them
 * for an owner, and toggles buff effects for that level. SetLevel stores the level in mLevel.
 * SetOwner, AdjustUvs and the buff activators read mLevel to pick a mesh, sprite or effect index,
 * so the level should be set first. SetLevel re-shows the arena and fascination effects when their
 * flags are on. PlayWithdraw reverses the appear tweens and destroys the object after half a
 * second.
 */
using UnityEngine;
using System.Collections.Generic;

public class TroopsBhv : MonoBehaviour
{
	public TroopUnitBhv[] troops;
	public GameObject[] effMoraleDown;
	public GameObject[] effMoraleUp;
	public GameObject[] effHeartUp;
	public string[] sprLevels;
	public enRaceType race;
	public bool isFortress;

	public MeshFilter[] meshFilters;

	/// <summary>
	/// Current level index, also used as the key into meshFilters, levDefaultUvs and the effect
	/// arrays.
	/// </summary>
	int mLevel;

	bool mArenaBuff;
	bool mArena2Buff;
	bool mFacinateBuff;

	void Start()
	{

	}

	public void SetLevel( int nLevel, bool bSyncGame ) {
		mLevel = nLevel;
		// Wei and Tribe stack units cumulatively below the top level. With four troops, level 2
		// turns on troops 0, 1 and 2, while level 3 shows only troop 3 and plays the max-level
		// effect.
		if (race == enRaceType.Wei || race == enRaceType.Tribe) {
			// Out-of-range levels return before any troop or buff is touched.
			if (mLevel < 0 || mLevel >= troops.Length)
					return;

			for(int i=0; i<troops.Length; ++i) {
				if(mLevel == 3) {
					if(i == mLevel) {
						troops[i].SetState(true, bSyncGame);
						PlayMaxLevel(troops[i].gameObject, bSyncGame);
					} else {
						troops[i].SetState(false, bSyncGame);
					}
				} else {
					if(i<=mLevel) troops[i].SetState(true, bSyncGame);
					else troops[i].SetState(false, bSyncGame);
				}
				
			}
		}
		else {
			// Other races show exactly one unit, the one at the level index.
			if (mLevel < 0 || mLevel >= troops.Length)
				return;
			for(int i=0; i<troops.Length; ++i){
				if(i == mLevel){
					troops[i].SetState(true, bSyncGame);
					if(mLevel == 3)
						PlayMaxLevel(troops[i].gameObject, bSyncGame);
				}
				else {
					troops[i].SetState(false, bSyncGame);
				}
			}
		}

		// Re-applies active buffs so the shown effect matches the new level.
		if (mArenaBuff){
			ActivateArenaBuff();
		}

		if (mFacinateBuff) {
			ActivateFacinationBuff();
		}
			
	}

	void PlayMaxLevel(GameObject obj, bool bSyncGame)
	{
		// Skipped while syncing, so restoring game state does not spawn the change effect.
		if(!bSyncGame)
			GameObject.Instantiate(Resources.Load("effect/troop_change") as GameObject, obj.transform.position, Quaternion.identity);
	}

	public void PlayWithdraw()
	{
		if(!isFortress) {
			for(int i=0; i<troops.Length; ++i) {
				// Only visible units get the withdraw effect and reversed appear and fade tweens.
				if(troops[i].gameObject.activeInHierarchy) {
					Util.PlayEffectOnce(troops[i].gameObject, "effect/troop_buff");
					TweenPosition twPos = troops[i].twAppear;
					if(twPos != null) twPos.PlayReverse();
					TweenAlpha twAlpha = troops[i].twAlpha;
					if(twAlpha != null) twAlpha.PlayReverse();
				}
			}
		}

		// The delay lets the reversed tweens play before the object is removed.
		Destroy(gameObject, 0.5f);

	}

	#region TextureWork
	/// <summary>
	/// Indexed by owner sequence minus one, so nCharSeq runs from 1 to 6.
	/// </summary>
	public static Vector2[] weiTexOffsets = new Vector2[]
	{
		new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1),  new Vector2(1, 0), new Vector2(0, 0), new Vector2(0, 1)
	};

	public static Vector2[] ohTexOffsets = new Vector2[]
	{
		new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0)
	};

	void AdjustUvs(Vector2 offset)
	{
		// Base UVs are cached per level on first use. Offsets are added to that cached copy, not
		// to the current mesh UVs, so repeated owner changes do not accumulate.
		if(!levDefaultUvs.ContainsKey(mLevel)) {
			GetBaseUvs();
		}

		Vector2[] defaultUvs = levDefaultUvs[mLevel];

		Vector2[] adjUvs = new Vector2[defaultUvs.Length];
		for (int i = 0; i < adjUvs.Length; i++)
		{
			adjUvs[i] = new Vector2(defaultUvs[i].x + offset.x, defaultUvs[i].y + offset.y);
		}
		meshFilters[mLevel].mesh.uv = adjUvs;
	}


	void GetBaseUvs() {
		Vector3[] v = meshFilters[mLevel].mesh.vertices;
		 
		Vector2[] defaultUvs = new Vector2[v.Length];
		for (int i = 0; i < defaultUvs.Length; i++ ) {
			defaultUvs[i] = new Vector2(meshFilters[mLevel].mesh.uv[i].x, meshFilters[mLevel].mesh.uv[i].y);
		}

		levDefaultUvs.Add(mLevel, defaultUvs);
	}

	/// <summary>
	/// Maps each level to its mesh's original UVs, filled by GetBaseUvs.
	/// </summary>
	Dictionary<int, Vector2[]> levDefaultUvs = new Dictionary<int, Vector2[]>();

	#endregion

	public void SetOwner(int nCharSeq, string color) {
		if(isFortress) return;

		if(race == enRaceType.Wei) {
			// At Wei's top level the color comes from shifting mesh UVs. Lower levels set each
			// sprite name to the level prefix plus color, skipping index 3.
			if(mLevel == 3) {
				AdjustUvs(weiTexOffsets[nCharSeq-1]);
			} else {
				for(int i=0; i<troops.Length; ++i) {
					if(i != 3) 
						troops[i].sprOwner.spriteName = string.Format("{0}{1}", sprLevels[i], color);
				}
			}
		}
		else if(race == enRaceType.Choc) {
			for(int i=0; i<troops.Length; ++i) {
				troops[i].sprOwner.spriteName = string.Format("{0}{1}", sprLevels[i], color);
			}
		}
		else if(race == enRaceType.Oh) {
			AdjustUvs(ohTexOffsets[nCharSeq-1]);
		}
		else if(race == enRaceType.Tribe) {
			if(sprLevels.Length == 0) return;
			for(int i=0; i<troops.Length; ++i) {
				troops[i].sprOwner.spriteName = string.Format("{0}{1}", sprLevels[i], color);
			}
		}
	}

	public void ActivateArenaBuff()
	{
		mArenaBuff = true;
		if (effMoraleUp.Length == 0) return;

		for(int i=0; i<effMoraleUp.Length; ++i) {
			effMoraleUp[i].SetActive(false);
		}

		// Levels past the last effect clamp to it: with three effects, level 3 shows
		// effMoraleUp[2].
		if (mLevel >= effMoraleUp.Length) {
			effMoraleUp[effMoraleUp.Length-1].SetActive(true);
		} else {
			effMoraleUp[mLevel].SetActive(true);
		}
	}

	public void DeActivateArenaBuff()
	{
		mArenaBuff = false;

		if (effMoraleUp.Length == 0) return;

		for(int i=0; i<effMoraleUp.Length; ++i) {
			effMoraleUp[i].SetActive(false);
		}
	}

	public void ActivateArena2Buff()
	{
		mArena2Buff = true;

		if (effMoraleDown.Length == 0) return;

		for(int i=0; i<effMoraleDown.Length; ++i) {
			effMoraleDown[i].SetActive(false);
		}

		if (mLevel >= effMoraleDown.Length) {
			effMoraleDown[effMoraleDown.Length-1].SetActive(true);
		} else {
			effMoraleDown[mLevel].SetActive(true);
		}
	}

	public void DeActivateArena2Buff()
	{
		mArena2Buff = false;

		if (effMoraleDown.Length == 0) return;

		for(int i=0; i<effMoraleDown.Length; ++i) {
			effMoraleDown[i].SetActive(false);
		}
	}

	public void ActivateFacinationBuff()
	{
		mFacinateBuff = true;
		if (effHeartUp.Length == 0) return;

		for(int i=0; i<effHeartUp.Length; ++i) {
			effHeartUp[i].SetActive(false);
		}
		
		if (mLevel >= effHeartUp.Length) {
			effHeartUp[effHeartUp.Length-1].SetActive(true);
		} else {
			effHeartUp[mLevel].SetActive(true);
		}
	}

	public void DeActivateFacinationBuff()
	{
		mFacinateBuff = false;
		if (effHeartUp.Length == 0) return;

		for(int i=0; i<effHeartUp.Length; ++i) {
			effHeartUp[i].SetActive(false);
		}
	}
}
