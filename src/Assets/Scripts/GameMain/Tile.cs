/*
 * Drives one board tile's look: sprites for color, race and buff, overlays for states such as
 * highlight and disabled, anchor transforms where other objects and effects attach, and a queue of
 * timed effects. Effects added through the Add2D and Add3D effect calls wait in mEffects, and
 * Update plays them one at a time, starting the next only after the current one's duration;
 * Add3DEffectInstantly and the buff effects bypass the queue. State setters cancel any pending
 * timed highlight hide, and ZoomIn can hand the camera back after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tile : MonoBehaviour
{
	// Tag
	public GameObject nameObj;
	public GameObject nameOccupyObj;
	public GameObject priceObj;
	public UISprite sprBuff;
	public UISprite sprColor;
	public UISprite sprRace;

	// State
	public GameObject objRegion;
	public GameObject objHighLight;
	public GameObject objDisabled;
	public GameObject objEvent;
	public GameObject objRecommend;
	public GameObject objSpellOpen;
	public GameObject objFortSupport;
	public GameObject objActivate;

	// Anchor
	public GameObject touchObj;
	public GameObject objTroopsPos;
	public Transform tfOccupy;
	public Transform tfCreature;
	public Transform tfOtherBattle;
	public Transform tfCharMove;
	public Transform tfCharMoved;
	public Transform tfLinked2;
	public Transform tfLinked3;
	public Transform tfLeftEdge;

	/// <summary>
	/// Seconds SetRecommend keeps the recommend overlay on.
	/// </summary>
	public float recommendTime = 2.0f;

	private int mZoneId = ZoneInfo.INVALID_ID;
	private enZoneMainType mMainType = enZoneMainType.Normal;

	private List<ZoneEffectInfo> mEffects = new List<ZoneEffectInfo>();
	/// <summary>
	/// The effect Update is waiting on; null when none is playing.
	/// </summary>
	private ZoneEffectInfo mPlayingEffect = null;
	private GameObject mRandomBuffObj = null;

	void Awake()
	{
		// All overlays start hidden; SetEventZone, SetHighLight and the rest turn them on.
		objHighLight.SetActive( false );
		objDisabled.SetActive( false );
		objEvent.SetActive( false );
		objRecommend.SetActive( false );
		objSpellOpen.SetActive( false );
		objFortSupport.SetActive( false );
		objActivate.SetActive( false );
		objRegion.SetActive( false );
		sprBuff.gameObject.SetActive( false );
	}

	public void SetZoneId( int nZoneId, enZoneMainType mainType )
	{
		mZoneId = nZoneId;
		mMainType = mainType;
	}

	// Color
	public void SetColorSeq( int seq )
	{
		// seq 3 selects the sprite named zone_color_3.
		sprColor.spriteName = string.Format( "zone_color_{0}", seq );
	}

	public void SetYoseColorSeq( int seq )
	{
		sprColor.spriteName = string.Format( "zone_yose_color_{0}", seq );
	}

	public void SetRace( enRaceType race )
	{
		sprRace.spriteName = GameDefine.GetCreatureRaceName( race );
	}

	// Price
	public void SetPrice( string strMoney )
	{
		// Shown even when the object has no UILabel, in which case the text stays as it was.
		priceObj.SetActive( true );

		UILabel label = priceObj.GetComponent<UILabel>();
		if ( label != null )
		{
			label.text = strMoney;
		}
	}

	public void SetPriceNull()
	{
		UILabel label = priceObj.GetComponent<UILabel>();
		if ( label != null )
		{
			label.text = string.Empty;
		}

		priceObj.SetActive( false );
	}

	// State
	public void SetEventZone()
	{
		objEvent.SetActive( true );
	}

	public void SetHighLight()
	{
		// Stops a pending timed hide from SetTimerHighLight, so this highlight stays until
		// changed.
		CancelInvoke( "HideHighLight" );
		objDisabled.SetActive( false );
		objHighLight.SetActive( true );
	}

	public void SetTimerHighLight( float duration )
	{
		SetHighLight();
		// Calling it again within the time restarts the timer, since SetHighLight cancels the
		// earlier Invoke.
		Invoke( "HideHighLight", duration );
	}

	void HideHighLight()
	{
		objHighLight.SetActive( false );
	}

	public void SetDisabled()
	{
		CancelInvoke( "HideHighLight" );
		// Highlight and disabled overlays never show together through these setters; each clears
		// the other.
		objHighLight.SetActive( false );
		objDisabled.SetActive( true );
	}

	public void SetEnabled()
	{
		CancelInvoke( "HideHighLight" );
		objHighLight.SetActive( false );
		objDisabled.SetActive( false );
	}

	/// <summary>
	/// A coroutine, so it must run through StartCoroutine; calling it directly does nothing.
	/// </summary>
	public IEnumerator SetRecommend()
	{
		objRecommend.SetActive( true );

		yield return new WaitForSeconds( recommendTime );

		objRecommend.SetActive( false );
	}

	public void ZoomIn( float duration )
	{
		if ( GameContext.cameraController == null )
		{
			return;
		}

		GameContext.cameraController.SetTarget( gameObject, true );

		// With duration 0 or less the camera stays on the tile until something else retargets it.
		if ( duration > 0.0f )
		{
			Invoke( "ZoomOut", duration );
		}
	}

	void ZoomOut()
	{
		if ( GameContext.cameraController != null )
		{
			GameContext.cameraController.SetTarget( null, false );
		}
	}

	public void SpellOpen()
	{
		// Turned off then on so anything that starts on enable runs again, even if it was already
		// shown.
		objSpellOpen.SetActive( false );
		objSpellOpen.SetActive( true );
	}

	public void PlayFortSupportAni()
	{
		objFortSupport.SetActive( false );
		objFortSupport.SetActive( true );
	}

	// SendMessage from ZoneInfo.SetActivate
	void Activate()
	{
		objActivate.SetActive( true );
	}

	void Deactivate()
	{
		objActivate.SetActive( false );
	}

	// Anchor
	public Transform GetOccupyTF() { return tfOccupy; }
	public Transform GetCreatureTF() { return tfCreature; }
	public Transform GetOtherBattleTF() { return tfOtherBattle; }
	public Transform GetCharMoveTF() { return tfCharMove; }
	public Transform GetCharMovedTF() { return tfCharMoved; }
	public GameObject GetTroopsPosObj() { return objTroopsPos; }

	public Transform GetLinkedTF( int nCount )
	{
		// Any count other than 2 gets the three-way anchor.
		if ( nCount == 2 )
		{
			return tfLinked2;
		}

		return tfLinked3;
	}

	GameObject GetEffectParent( enZoneEffectPos posType )
	{
		switch ( posType )
		{
		case enZoneEffectPos.Creature:	return tfCreature.gameObject;
		case enZoneEffectPos.Troops:	return objTroopsPos;
		case enZoneEffectPos.SelectPos:	return touchObj;
		case enZoneEffectPos.LeftEdge:	return tfLeftEdge.gameObject;
		}

		// enZoneEffectPos.Zone and unlisted values fall back to the tile itself.
		return gameObject;
	}

	// Effect
	public void Add3DEffect( string strPath, enZoneHitSound soundType, enZoneEffectPos posType, float duration )
	{
		AddEffect( strPath, string.Empty, soundType, posType, duration, false );
	}

	public void Add2DEffect( string strPath, enZoneHitSound soundType, enZoneEffectPos posType, float duration )
	{
		AddEffect( strPath, string.Empty, soundType, posType, duration, true );
	}

	public void Add2DLabelEffect( string strPath, string strLabel, enZoneHitSound soundType, enZoneEffectPos posType, float duration )
	{
		AddEffect( strPath, strLabel, soundType, posType, duration, true );
	}

	void AddEffect( string strPath, string strLabel, enZoneHitSound soundType, enZoneEffectPos posType, float duration, bool bUI )
	{
		ZoneEffectInfo info = new ZoneEffectInfo();
		info.path = strPath;
		info.label = strLabel;
		info.soundType = soundType;
		info.postype = posType;
		info.duration = duration;
		info.uieffect = bUI;

		// Only queued here; the effect starts in a later Update.
		mEffects.Add( info );
	}

	void Update()
	{
		// Elapsed time is compared with the duration: an effect started at 5.0 with duration 1.5
		// blocks the queue until 6.5.
		if ( mPlayingEffect != null && Time.time - mPlayingEffect.created < mPlayingEffect.duration )
		{
			return;
		}

		mPlayingEffect = null;

		if ( mEffects.Count == 0 )
		{
			return;
		}

		mPlayingEffect = mEffects[0];
		mEffects.RemoveAt( 0 );
		// The start time is stamped when it leaves the queue, not when added, so waiting does not
		// eat into its duration.
		mPlayingEffect.created = Time.time;

		PlayEffect( mPlayingEffect );
	}

	void PlayEffect( ZoneEffectInfo info )
	{
		Vector3 vPos = GetEffectParent( info.postype ).transform.position;

		if ( info.uieffect )
		{
			GameObject obj = Util.AddChildLocal( GameUIContext.center, Resources.Load( info.path ) as GameObject );
			// Placed at Util.GuiPosFromWorldPos of the anchor's world position.
			obj.transform.position = Util.GuiPosFromWorldPos( vPos );

			if ( info.label != string.Empty )
			{
				UILabel label = obj.GetComponentInChildren<UILabel>();
				if ( label != null )
				{
					label.text = info.label;
				}
			}

			// Destroyed after its duration, so the next queued effect starts about as this one
			// ends.
			Destroy( obj, info.duration );
		}
		else
		{
			GameObject obj = Util.PlayEffect( info.path, vPos );
			Destroy( obj, info.duration );
		}

		PlayHitSound( info.soundType, vPos );
	}

	void PlayHitSound( enZoneHitSound soundType, Vector3 vPos )
	{
		if ( SceneSingleton<AudioController>.Instance != null )
		{
			SceneSingleton<AudioController>.Instance.PlaySoundByZoneHit( soundType, vPos );
		}
	}

	public void Add3DEffectInstantly( string strPath, enZoneEffectPos posType )
	{
		Util.PlayEffectOnce( strPath, GetEffectParent( posType ).transform.position );
	}

	public GameObject Add3DBuffEffect( string strPath, enZoneEffectPos posType )
	{
		return Util.PlayBuffEffect( GetEffectParent( posType ), strPath );
	}

	public void AddRandomBuff( string strPath, enZoneHitSound soundType )
	{
		// Only one random buff at a time: the previous one is removed first.
		Remove2DBuffEffect();

		sprBuff.gameObject.SetActive( true );
		mRandomBuffObj = Util.PlayBuffEffect( sprBuff.gameObject, strPath );

		PlayHitSound( soundType, transform.position );
	}

	public void Remove2DBuffEffect()
	{
		if ( mRandomBuffObj != null )
		{
			Destroy( mRandomBuffObj );
			mRandomBuffObj = null;
		}

		sprBuff.gameObject.SetActive( false );
	}
}
