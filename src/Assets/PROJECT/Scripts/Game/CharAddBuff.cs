/*
 * Shows one buff on a character. Apply looks the buff type up in BuffTable, plays the hit effect
 * and sound unless bSync is set, and keeps the lasting buff effect object; UnApply destroys that
 * object and plays the end effect.
 */
using UnityEngine;

public class CharAddBuff
{
	public int nId;
	public enBuffType type;
	public int nOwner;
	public int nValue;
	public int nRemainTurn;
	public int nTargetChar;
	public int nSpellId;
	public bool bSync;

	private Character mCharacter = null;
	private GameObject mEffect = null;

	public CharAddBuff(int id, enBuffType bufftype, int sender, int targetvalue, int remainturn, int targetchar, int spellId, bool sync)
	{
		nId = id;
		type = bufftype;
		nOwner = sender;
		nValue = targetvalue;
		nRemainTurn = remainturn;
		nTargetChar = targetchar;
		nSpellId = spellId;
		bSync = sync;
	}

	public void SetCharacter(Character chr)
	{
		mCharacter = chr;
	}

	public void Apply()
	{
		BuffInfo info = BuffTable.Get((int)type);
		// Without SetCharacter or a BuffTable entry, Apply shows nothing.
		if (info == null || mCharacter == null)
		{
			return;
		}

		if (!bSync)
		{
			mCharacter.Add3DEffect(info.hiteffect, enZoneHitSound.SoundNone);
			if (info.sound != string.Empty)
			{
				Util.PlaySound(info.sound, mCharacter.transform.position);
			}
		}

		mEffect = mCharacter.Add3DBuffEffect(info.buffeffect);
	}

	public void UnApply()
	{
		if (mEffect != null)
		{
			GameObject.Destroy(mEffect);
			// Cleared so a second UnApply does not destroy it again.
			mEffect = null;
		}

		BuffInfo info = BuffTable.Get((int)type);
		if (info != null && mCharacter != null)
		{
			mCharacter.Add3DEffect(info.endeffect, enZoneHitSound.SoundNone);
		}
	}
}
