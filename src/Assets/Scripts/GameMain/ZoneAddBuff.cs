/*
 * Represents one buff placed on a board zone and drives its visual effects and its share of the
 * zone's toll rate. SetZoneInfo must come before Apply; without a zone, Apply does nothing and
 * UnApply only destroys a held effect. Apply looks up the buff's BuffTable row, recomputes the
 * toll rate and attaches effects, while UnApply reverses this and plays the end effect. Buffs
 * whose owner is RANDOM_BUFF_OWNER take a separate path through the zone's random-buff effect.
 * BuffDesc turns a type and value into display data for GetDesc and other callers.
 */
using UnityEngine;

public class ZoneAddBuff
{
	/// <summary>
	/// Owner id that sends Apply to AddRandomBuff and UnApply to Remove2DBuffEffect, skipping the
	/// hit, sound and end effects.
	/// </summary>
	public const int RANDOM_BUFF_OWNER = 300;

	public int nId;
	public enBuffType type;
	public int nOwner;
	public int nValue;
	public int nRemainTurn;
	public int nTargetZone;
	public bool bCreature;
	public int nSpellId;
	public bool bSync;

	private ZoneInfo mZoneInfo = null;
	private GameObject mEffect = null;

	public ZoneAddBuff( int id, enBuffType bufftype, int sender, int targetvalue, int remainturn, int targetzone, bool creature, int spellId, bool sync )
	{
		nId = id;
		type = bufftype;
		nOwner = sender;
		nValue = targetvalue;
		nRemainTurn = remainturn;
		nTargetZone = targetzone;
		bCreature = creature;
		nSpellId = spellId;
		bSync = sync;
	}

	public void SetZoneInfo( ZoneInfo zoneInfo )
	{
		mZoneInfo = zoneInfo;
	}

	enZoneEffectPos EffectPos
	{
		get { return bCreature ? enZoneEffectPos.Creature : enZoneEffectPos.Zone; }
	}

	public void Apply()
	{
		BuffInfo info = BuffTable.Get( (int)type );
		if ( info == null || mZoneInfo == null )
		{
			return;
		}

		// Runs before the random-owner branch, so toll buffs change the rate whoever owns them.
		SetTollRate( true );

		if ( nOwner == RANDOM_BUFF_OWNER )
		{
			mZoneInfo.AddRandomBuff( info.buffeffect, enZoneHitSound.SoundRandomEff );
			return;
		}

		// A synced buff skips the one-shot hit effect and sound but still gets the lasting buff
		// effect below.
		if ( !bSync )
		{
			mZoneInfo.Add3DEffect( info.hiteffect, enZoneHitSound.SoundNone, EffectPos );
			if ( info.sound != string.Empty )
			{
				Util.PlaySound( info.sound, mZoneInfo.TileGameObj.transform.position );
			}
		}

		// Kept so UnApply can destroy this buff's own effect object.
		mEffect = mZoneInfo.Add3DBuffEffect( info.buffeffect, EffectPos );
	}

	public void UnApply()
	{
		if ( mEffect != null )
		{
			GameObject.Destroy( mEffect );
			mEffect = null;
		}

		if ( mZoneInfo == null )
		{
			return;
		}

		SetTollRate( false );

		if ( nOwner == RANDOM_BUFF_OWNER )
		{
			mZoneInfo.mTile.Remove2DBuffEffect();
			return;
		}

		BuffInfo info = BuffTable.Get( (int)type );
		if ( info != null )
		{
			mZoneInfo.Add3DEffectInstantly( info.endeffect, EffectPos );
		}
	}

	// the zone's toll rate (percent) is the product of its toll buffs' rates, this one while applied
	void SetTollRate( bool applied )
	{
		if ( type != enBuffType.CharIncRateToll )
		{
			return;
		}

		// Example: this buff at 150 and one other toll buff at 120 give 150 * 120 / 100 = 180 on
		// apply; on removal the rate starts at 100 and ends at 120. Integer division truncates at
		// each step.
		int rate = applied ? nValue : 100;
		foreach ( ZoneAddBuff buff in mZoneInfo.GetBuffs() )
		{
			if ( buff != this && buff.type == enBuffType.CharIncRateToll )
			{
				rate = rate * buff.nValue / 100;
			}
		}

		mZoneInfo.mTollRate = rate;
		mZoneInfo.UpdatePrice();
	}

	public BuffStr GetDesc()
	{
		return BuffDesc( type, nValue );
	}

	// accumType is the buff table's value: 0 a rate in percent, 1 a number, 3 money
	public static BuffStr BuffDesc( enBuffType type, int value )
	{
		BuffInfo info = BuffTable.Get( (int)type );
		if ( info == null )
		{
			return null;
		}

		BuffStr str = new BuffStr();
		str.desc = info.desc;
		str.accumType = info.value;
		if ( str.accumType == 0 )
		{
			// Rate values are percents: 150 becomes 1.5 and counts as good, 80 becomes 0.8 and
			// does not.
			str.fval = value / 100f;
			str.good = ( str.fval >= 1f );
		}
		else
		{
			str.fval = value;
			// Non-rate values count as good when they are zero or above.
			str.good = ( value >= 0 );
		}
		return str;
	}
}
