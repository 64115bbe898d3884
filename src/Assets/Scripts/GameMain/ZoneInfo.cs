/*
 * Holds the logic state of one board zone (owner, placed card, level, links to neighbouring zones,
 * buffs and toll settings) and drives the zone's scene objects (tile, troops, creature and
 * effects) from that state. Money values come from the per-level mValueInfos table set by
 * SetZoneValues. They are then adjusted by the zone's toll rate, the summed base tolls of linked
 * zones and the paying character's lord options, and capped by CalculateMoney. Level, link and
 * card changes call UpdatePrice, so the tile's price label follows the toll. SetTile must run
 * before the tile-dependent calls, and SetOwner before AddCard or ChangeCard, because those read
 * mOwner.ColorSeq.
 */
using UnityEngine;
using System.Collections.Generic;

// Logic Data
public class ZoneInfo
{
    public const int INVALID_ID = -1;
    /// <summary>
    /// Highest level for ordinary zones; SetLevel plays the level-up sound only for targets up to
    /// this value.
    /// </summary>
    public const int MAX_LEVEL = 3;
    /// <summary>
    /// Highest level for fortress zones (IsFortress); SetLevel plays the upgrade sound only for
    /// targets up to this value.
    /// </summary>
    public const int FORTRESS_MAX_LEVEL = 2;
    
    // Object
    public int mZoneId;
	/// <summary>
	/// Root scene object of the zone. Troops are parented to it, effects fall back to its position,
	/// and OnRemove destroys it.
	/// </summary>
	public GameObject mObjZone = null;
	public GameObject mObjWorldMap = null;
    public GameObject mObjMissionBuff = null;
    public GameObject mObjTutorialFocus = null;
    
	// Deck
	public bool mCanLevelUp = false;
	/// <summary>
	/// Counter raised only by AddDefense and cleared by the constructor and Reset.
	/// </summary>
	public int mDefenseCount = 0;
	
	// Data
	private Character mOwner = null;
    /// <summary>
    /// Cleared by SetOwner, so a new owner always drops any ambush owner.
    /// </summary>
    private Character mAmbushOwner = null;
	private Card mCard = null;
	private string mName;
	/// <summary>
	/// Index into mValueInfos for every money lookup, so the table must hold at least mLevel + 1
	/// entries.
	/// </summary>
	private int mLevel = 0;
	private enZoneMainType mZoneMainType = enZoneMainType.Normal;
	/// <summary>
	/// Passed to the tile in SetNameTag and to the troops prefab and level-up sound in SetLevel.
	/// </summary>
	private enRaceType mZoneRaceType = enRaceType.R1;
	
	public Tile mTile = null;
	public Quaternion reverseRotation;

	// Link
	public List<int> mLinkedZones = null;
	/// <summary>
	/// Holds linkeds.ToString() from the last notified link. The link effect replays only when the
	/// new string differs, and Reset empties it.
	/// </summary>
	private string mLastLinkZones = string.Empty;
	private MilitaryBhv mMilitaryUnit = null;
	private GameObject mLinkdedEffObj = null;
	
	// Creature
	private bool	mActivateCreature = false;
	
	// Troops
	private TroopsBhv mTroops = null;
	private CreatureBhv mCreatureBhv = null;
	/// <summary>
	/// Remembers the facination buff so troops spawned later by SetLevel receive it too.
	/// </summary>
	private bool    mFacinateBuff = false;
	
	// Move
	private List<Character> mArrivedCharacters = new List<Character>();
	/// <summary>
	/// Offsets for the 2nd to 4th arrivals, relative to the tile's moved transform. Index 0 is zero
	/// because the first arrival keeps its own spot.
	/// </summary>
	private List<Vector3> mArrivedPos = new List<Vector3>() { 
		Vector3.zero,
		new Vector3(-3f, 1f, -3f),
		new Vector3(-5f, 1f, 4f),
		new Vector3(5f, 1f, 4f)
	};
	/// <summary>
	/// Offsets from the zone position used when Arrived runs with bStart, one per arrival index.
	/// There are four entries.
	/// </summary>
	private List<Vector3> mArrivedStartPos = new List<Vector3>() { 
		new Vector3(10f, 2f, -10f),
		new Vector3(10f, 2f, 10f),
		new Vector3(-10f, 2f, 10f),
		new Vector3(-10f, 2f, -10f)
	};
	
	// Buff
	private List<ZoneAddBuff> mBuffs = new List<ZoneAddBuff>();
	
	// Toll
	public int mTollRate = 100;
	/// <summary>
	/// When set, both TollWinMoney and TollMoney return 0 before any other adjustment.
	/// </summary>
	public bool mTollFree = false;
	
	// From Server
	public List<ZoneValueInfo> mValueInfos = null;
    
    /// <summary>
    /// bLevup separates levelable zones from fixed ones: a Normal zone that cannot level up counts
    /// as a fortress, and tile colouring picks SetColorSeq or SetYoseColorSeq from it.
    /// </summary>
    public ZoneInfo( int nZoneId, enZoneMainType type, enRaceType race, bool bLevup )
	{
		mZoneId = nZoneId;
		
		mLevel = 0;
		mDefenseCount = 0;
		mLastLinkZones = string.Empty;
		
		mOwner = null;
		mCard = null;
		
		mZoneMainType = type;
		mZoneRaceType = race;
		mCanLevelUp = bLevup;
		
		mLinkedZones = new List<int>();
		
		mTollRate = 100;
		mTollFree = false;
		
		mActivateCreature = false;
    }
    
    /// <summary>
    /// Tears the zone down for good by destroying troops, creature, tutorial focus and both map
    /// objects. Reset instead keeps the zone objects for reuse.
    /// </summary>
    public void OnRemove()
    {
        if ( mTroops != null )
        {
            GameObject.Destroy( mTroops.gameObject );
        }
        mTroops = null;
        
		if ( mCreatureBhv != null )
		{
			GameObject.Destroy( mCreatureBhv.gameObject );
		}
		mCreatureBhv = null;
		
        if ( mObjTutorialFocus != null )
        {
            GameObject.Destroy( mObjTutorialFocus );
        }
        
		GameObject.Destroy( mObjZone );
		mObjZone = null;
		
		GameObject.Destroy( mObjWorldMap );
		mObjWorldMap = null;
    }
    
    /// <summary>
    /// Returns the zone to an unowned level-0 state while keeping its scene objects. Troops play
    /// their withdraw animation rather than being destroyed, and the tile colour goes back to
    /// sequence 0 through the same levelable/fixed split used in SetColorByOwnerSeq.
    /// </summary>
    public void Reset()
    {
        mOwner = null;
        mLevel = 0;
        mCard = null;
        
		mDefenseCount = 0;
		mLastLinkZones = string.Empty;
		
		mActivateCreature = false;
		
        if ( mCreatureBhv != null )
        {
            GameObject.Destroy( mCreatureBhv.gameObject );
            mCreatureBhv = null;
        }
        
        if ( mTile != null )
        {
        	if ( mCanLevelUp )
        	{
            	mTile.SetColorSeq( 0 );
        	}
        	else
        	{
        		mTile.SetYoseColorSeq( 0 );
        	}
        	
            mTile.Remove2DBuffEffect();
        }
        
        if ( mTroops != null )
        {
            mTroops.PlayWithdraw();
            mTroops = null;
        }
        
        // Links are cleared before UpdatePrice, so the refreshed price no longer includes
        // neighbour tolls. Because mOwner is now null, the price is blanked anyway.
        mLinkedZones.Clear();
            
        RemoveWorldMap();
            
        UpdatePrice();
    }
    
    public enZoneMainType MainType
    {
        get { return mZoneMainType; }
    }
    
    public enRaceType Race
    {
        get { return mZoneRaceType; }
    }
    
    public int Level
    {
        get { return mLevel; }
    }
    
    public Character Owner
    {
        get { return mOwner; }
    }
    
    public Character AmbushOwner
    {
    	get { return mAmbushOwner; }
    	set { mAmbushOwner = value; }
    }
    
    /// <summary>
    /// Falls back to Character.INVALID_ID for an unowned zone, so callers can compare ids without a
    /// null check.
    /// </summary>
    public int OwnerId
    {
    	get 
    	{ 
    		if ( mOwner != null )
    		{
    			return mOwner.Id;
    		}
    		
    		return Character.INVALID_ID;
    	}
    }
    
    public string OwnerName
    {
    	get 
    	{ 
    		if ( mOwner != null )
    		{
    			return mOwner.Name;
    		}
    		
    		return string.Empty;
    	}
    }
    
    public Card Card
    {
        get { return mCard; }
    }
    
    public string CardName
    {
        get 
        { 
            if ( mCard != null )
            {
                return mCard.Name;
            }
            
            return string.Empty;
        }
    }
    
    public string Name
    {
        get { return mName; }
    }
    
    public void SetName( int nameId )
	{
		// Builds a localization key from the id, for example 12 becomes "zone_12".
		mName = Localization.Get( string.Format( "zone_{0}", nameId ), true );
	}

    public void SetZoneValues(List<ZoneValueInfo> values)
    {
        mValueInfos = values;
    }
    
    public void SetTile( Tile tile )
    {
        mTile = tile;
        // The tile learns its zone id and main type here; every later tile call goes through this
        // reference.
        mTile.SetZoneId( mZoneId, mZoneMainType );
    }
    
    public void SetEventZone()
    {
		mTile.SetEventZone();
    }
    
	
	// Method
    public bool IsOccupied()
    {
        if ( mOwner == null )
        {
            return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// Truncates money * rate to int and caps it at 99,990,000, for example 1000 * 1.5 = 1500 and
    /// 80,000,000 * 2 = 99,990,000.
    /// </summary>
    int CalculateMoney( int money, float rate )
    {
        int result = (int)( money * rate );
        if ( result > 99990000 )
        {
            return 99990000;
        }
        
        return result;
    }
    
    public int ConstructMoney()
    {
		// An empty table means the zone has no prices, so every money method returns 0 in that
		// case.
		if ( mValueInfos.Count == 0 )
		{
			return 0;
		}
		
        return mValueInfos[ mLevel ].construct;
    }
    
    public int BuyMoney( Character chr )
    {
		if ( mValueInfos.Count == 0 )
		{
			return 0;
		}
		
        int money = mValueInfos[ mLevel ].buy;
		if ( chr != null )
		{
			// A DEC_LOSS_OCCUPY option of 25 turns a buy price of 2000 into 2000 * 0.75 = 1500. A
			// value of 0 or less leaves the price untouched.
			int rate = chr.GetLordOption(enLordOptionType.DEC_LOSS_OCCUPY);
			if (rate > 0)
			{
				money = CalculateMoney(money, (100-rate)/100.0f);
			}
		}
			
		return money;
    }
    
    public int SellMoney()
    {
		if ( mValueInfos.Count == 0 )
		{
			return 0;
		}
		
        return mValueInfos[ mLevel ].sell;
    }
    
    /// <summary>
    /// Raw tollWin value for the current level, without rate, links or options. Linked zones
    /// contribute this amount to TollWinMoney.
    /// </summary>
    public int TollWinBaseMoney()
    {
		if ( mValueInfos.Count == 0 )
		{
			return 0;
		}
		
        int money = mValueInfos[ mLevel ].tollWin;
        return money;
    }
    
    /// <summary>
    /// Builds the toll in four steps: the table tollWin value, scaled by the zone rate and, if the
    /// character has CharIncRateToll, by its own rate; plus each linked zone's base tollWin; then
    /// reduced by the character's lord options.
    /// </summary>
    public int TollWinMoney( Character chr )
    {
		if ( mValueInfos.Count == 0 )
		{
			return 0;
		}
        
		if ( mTollFree )
		{
			return 0;
		}
		
		int money = mValueInfos[ mLevel ].tollWin;
		int rateOfZone = mTollRate;
		
		// 통행료 증가에 따른 버프 반영
		if ( chr != null && chr.HasBuff(enBuffType.CharIncRateToll) )
		{
			// Rates multiply as percentages, for example zone 100 and character 150 give 150, so
			// 1000 becomes 1500.
			rateOfZone = rateOfZone * chr.mTollRate / 100;
		}
		
		money = CalculateMoney( money, rateOfZone / 100.0f );
        
        foreach ( int linkedId in mLinkedZones )
        {
            ZoneInfo zone = GameContext.gameStage.GetZoneInfo( linkedId );
            // Linked tolls are added unscaled, after the zone rate and before the option
            // reduction, so the reduction also applies to them.
            money += zone.TollWinBaseMoney();
        }
        
		// 통행료 감소에 따른 버프 반영
		if ( chr != null )
		{
			int rate = 0;
			
			if ( mZoneMainType == enZoneMainType.Tribe )
			{
				rate = chr.GetLordOption(enLordOptionType.DEC_LOSS_TRIBE);
			}
			else if ( IsFortress() )
			{
				rate = chr.GetLordOption(enLordOptionType.DEC_LOSS_FORTRESS);
			}
			else
			{
				rate = chr.GetLordOption(enLordOptionType.DEC_LOSS_THROUGH);
				// Normal zones sum the through and all options. 10 + 10 gives 20, so 2000 becomes
				// 1600.
				rate += chr.GetLordOption(enLordOptionType.DEC_LOSS_ALL);
			}
			
			// A reduction of 100 or more zeroes the toll rather than letting the factor go
			// negative.
			if (rate < 100)
			{
				money = CalculateMoney(money, (100-rate)/100.0f);
			}
			else
			{
				money = 0;
			}
			
		}
		
        return money;
    }
    
    /// <summary>
    /// Raw tollLose value for the current level. Linked zones contribute this amount to TollMoney.
    /// </summary>
    public int TollBaseMoney()
    {
		if ( mValueInfos.Count == 0 )
		{
			return 0;
		}
		
        int money = mValueInfos[ mLevel ].tollLose;
        return money;
    }
    
    /// <summary>
    /// Mirrors TollWinMoney but reads tollLose, and for Normal zones applies only DEC_LOSS_ALL, not
    /// the through option. UpdatePrice calls it with null, which skips both character-based
    /// adjustments.
    /// </summary>
    public int TollMoney( Character chr )
    {
		if ( mValueInfos.Count == 0 )
		{
			return 0;
		}
		
		if ( mTollFree )
		{
			return 0;
		}
        
		int money = mValueInfos[ mLevel ].tollLose;
		int rateOfZone = mTollRate;
		
		// 통행료 증가에 따른 버프 반영
		if ( chr != null && chr.HasBuff(enBuffType.CharIncRateToll) )
		{
			rateOfZone = rateOfZone * chr.mTollRate / 100;
		}
		
		money = CalculateMoney( money, rateOfZone / 100.0f );
        
        foreach ( int linkedId in mLinkedZones )
        {
            ZoneInfo zone = GameContext.gameStage.GetZoneInfo( linkedId );
            money += zone.TollBaseMoney();
        }
        
		// 통행료 감소에 따른 버프 반영
		if ( chr != null )
		{
			int rate = 0;
			
			if ( mZoneMainType == enZoneMainType.Tribe )
			{
				rate = chr.GetLordOption(enLordOptionType.DEC_LOSS_TRIBE);
			}
			else if ( IsFortress() )
			{
				rate = chr.GetLordOption(enLordOptionType.DEC_LOSS_FORTRESS);
			}
			else
			{
				rate = chr.GetLordOption(enLordOptionType.DEC_LOSS_ALL);
			}
			
			if (rate < 100)
			{
				money = CalculateMoney(money, (100-rate)/100.0f);
			}
			else
			{
				money = 0;
			}
			
			
		}
		
        return money;
    }
    
    /// <summary>
    /// A fortress is a Normal zone that cannot level up; it uses FORTRESS_MAX_LEVEL and the
    /// fortress options and sounds.
    /// </summary>
    public bool IsFortress()
    {
        if ( mZoneMainType == enZoneMainType.Normal && mCanLevelUp == false )
        {
            return true;
        }
        
        return false;
    }
    
    public bool IsTribe()
    {
        if ( mZoneMainType == enZoneMainType.Tribe )
        {
            return true;
        }
        
        return false;
    }
    
    public void AddDefense()
    {
    	mDefenseCount++;
    }
     
    // UI
    public void SetNameTag()
    {
        if ( mTile != null )
        {
            if ( mTile.nameObj == null ||
                 mTile.priceObj == null ||
                 mTile.nameOccupyObj == null )
            {
                return;
            }
            
            Quaternion rot = GameDefine.GetZoneNameRotation( mZoneId, GameContext.ZoneCount );
            mTile.nameObj.transform.localRotation = rot;
            
            UILabel label = mTile.nameObj.GetComponent<UILabel>();
            if ( label != null )
            {
            	// English and Indonesian names of 9 or more characters, or with a space, get a
            	// 40x26 box with spaces turned into line breaks, for example "Red Valley" becomes
            	// "Red\nValley". Other languages switch at 5 characters, and their short names go
            	// through Util.TrimMiddle.
            	if ( Localization.language == "English" ||  Localization.language == "Indonesian" ) 
            	{
            		if ( mName.Length >= 9 || mName.Contains(" ") )
            		{
            			label.SetDimensions ( 40, 26 );
						label.text = mName.Replace(" ", "\n");
            		}
            		else
            		{
            			label.text = mName;
            		}
            	}
            	else
            	{
            		if ( mName.Length >= 5  )
            		{
            			label.SetDimensions ( 40, 26 );
						label.text = mName.Replace(" ", "\n");
            		}
            		else
            		{
            			label.text = Util.TrimMiddle(mName);
            		}
            	}
            }

            // The occupied-name label repeats the same sizing rules so both labels look alike.
            mTile.nameOccupyObj.transform.localRotation = rot;
            UILabel occupyLabel = mTile.nameOccupyObj.GetComponent<UILabel>();
            if ( occupyLabel != null )
            {
            	if ( Localization.language == "English" ||  Localization.language == "Indonesian" ) 
            	{
            		if ( mName.Length >= 9 || mName.Contains(" ") )
            		{
            			occupyLabel.SetDimensions ( 40, 26 );
						occupyLabel.text = mName.Replace(" ", "\n");
            		}
            		else
            		{
            			occupyLabel.text = mName;
            		}
            	}
            	else
            	{
            		if ( mName.Length >= 5  )
            		{
            			occupyLabel.SetDimensions ( 40, 26 );
						occupyLabel.text = mName.Replace(" ", "\n");
            		}
            		else
            		{
            			occupyLabel.text = Util.TrimMiddle(mName);
            		}
            	}
            }

            mTile.priceObj.transform.localRotation = rot;
            
			mTile.SetRace( mZoneRaceType );
			
			// 버프
			if ( mTile.sprBuff != null )
			{
				mTile.sprBuff.transform.localRotation = rot;
			}
        }
    }
    
    // Method
    public void SetOwner( Character chr )
    {
        // A non-tribe owner must be non-null because its ColorSeq is read. Tribe zones always pass
        // -1, which SetColorByOwnerSeq colours only if -1 falls inside the player colour range.
        mOwner = chr;
        mAmbushOwner = null;
        
        if ( mZoneMainType == enZoneMainType.Tribe )
		{
            SetColorByOwnerSeq( -1 );
        }
        else
		{
			SetColorByOwnerSeq( chr.ColorSeq );
        }
    }
    
    /// <summary>
    /// bSyncGame marks a state sync rather than a live action, so no sound plays. Otherwise a
    /// fortress plays the build sound at level 0 and the upgrade sound on a rise up to
    /// FORTRESS_MAX_LEVEL, and other zones play the level-up sound on a rise up to MAX_LEVEL.
    /// </summary>
    public void SetLevel( int nLevel, bool bSyncGame = false )
    {
		if ( bSyncGame == false )
		{
			if ( IsFortress() == true )
			{
				if ( nLevel == 0 )
				{
				    if ( SceneSingleton<AudioController>.Instance != null )
				    {
				        SceneSingleton<AudioController>.Instance.FortressBuild();
				    }
				}
				else if ( mLevel < nLevel && nLevel <= FORTRESS_MAX_LEVEL )
				{
				    if ( SceneSingleton<AudioController>.Instance != null )
				    {
				        SceneSingleton<AudioController>.Instance.FortressUpgrade();
				    }
				}
			}
			else
			{
				if ( mLevel < nLevel && nLevel <= MAX_LEVEL )
				{
				    if ( SceneSingleton<AudioController>.Instance != null )
				    {
				        SceneSingleton<AudioController>.Instance.ZoneLevUp( Race, nLevel );
				    }
				}
			}
		}
		
        mLevel = nLevel;

        if ( mTroops == null )
        {
            // Troops are created lazily under mObjZone on the first SetLevel, with the prefab
            // chosen from zone id, type, fortress flag, race and zone count.
            GameObject objTroops = Util.AddChildLocal( mObjZone, Resources.Load( GameDefine.GetZoneTroopsPrefab( mZoneId, mZoneMainType, IsFortress(), mZoneRaceType, GameContext.ZoneCount ) ) as GameObject );
            
            mTroops = objTroops.GetComponent<TroopsBhv>();            
            
			if ( mFacinateBuff )
			{
			    mTroops.ActivateFacinationBuff();
			}
        }
		
		if ( mTroops != null )
		{
            mTroops.SetLevel( nLevel, bSyncGame );
            
            if ( mOwner != null )
            {
                // Owner colour is reapplied after the level change so newly spawned troops match
                // the owner.
                mTroops.SetOwner( mOwner.ColorSeq, GetTroopsSprNamePostfix(mOwner.ColorSeq) );
            }
            
			if ( mFacinateBuff )
			{
			    mTroops.ActivateFacinationBuff();
			}
		}
		
        UpdatePrice();
        
        // Neighbours owned by the same team include this zone's base toll in their own total, so
        // their price labels are refreshed after the level change.
        for ( int i = 0; i < mLinkedZones.Count; ++i )
        {
            if ( mOwner == null )
                continue;

            ZoneInfo linkedZoneInfo = GameContext.gameStage.GetZoneInfo( mLinkedZones[i] );
            if ( linkedZoneInfo.Owner != null && linkedZoneInfo.Owner.TeamId == mOwner.TeamId )
            {
                linkedZoneInfo.UpdatePrice();
            }
        }
    }

    /// <summary>
    /// Spawns the link effect under the tile's link transform for this count; 2 selects the X2
    /// prefab, and any other count the X3 prefab.
    /// </summary>
    private void PlayLinkdedZone( int nCount )
    {
        Transform tf = mTile.GetLinkedTF( nCount );
        if ( nCount == 2 )
        {
            mLinkdedEffObj = Util.AddChildLocal( tf.gameObject, Resources.Load("game/link_zoneX2") as GameObject );
        }
        else
        {
            mLinkdedEffObj = Util.AddChildLocal( tf.gameObject, Resources.Load("game/link_zoneX3") as GameObject );
        }
    }
    
	/// <summary>
	/// linkeds is a chain of zone ids. The zone finds itself in the chain and stores its direct
	/// neighbours, for example chain [4, 7, 9] gives zone 7 the links 4 and 9, and zone 4 the link
	/// 7. When the zone is in the chain, the chain must hold at least two ids.
	/// </summary>
	public void AddLinkdedZone( bool bNotify, List<int> linkeds )
	{
	    if ( mLinkdedEffObj != null )
	    {
	        GameObject.Destroy( mLinkdedEffObj );
	        mLinkdedEffObj = null;
	    }
	    
	    // Old links are dropped first, so the zone holds only its neighbours in the new chain.
	    mLinkedZones.Clear();

		for ( int i = 0; i < linkeds.Count; ++i )
		{
			if ( linkeds[i] == mZoneId )
			{
				if ( i == 0 )
				{
				    // Only the zone at the head of the chain spawns the link effect, so one effect
				    // shows per chain.
				    PlayLinkdedZone( linkeds.Count );
					mLinkedZones.Add( linkeds[i+1] );
				}
				else if ( i == linkeds.Count-1 )
				{
					mLinkedZones.Add( linkeds[i-1] );
				}
				else
				{
					mLinkedZones.Add( linkeds[i-1] );
					mLinkedZones.Add( linkeds[i+1] );
				}
				break;
			}
		}
		
		if ( bNotify == true )
		{
			if ( mLastLinkZones.Equals(linkeds.ToString()) == false )
			{
			    mLastLinkZones = linkeds.ToString();
				Add3DEffect( "effect/zone_linked", enZoneHitSound.SoundNone, enZoneEffectPos.Zone, 4.0f );
			}
		}
		
        UpdatePrice();
	}

	public void RemoveLinkedZone( List<int> linkeds )
	{
	    if ( mLinkdedEffObj != null )
	    {
	        GameObject.Destroy( mLinkdedEffObj );
	        mLinkdedEffObj = null;
	    }
		
		// Every id in the chain except this zone's own is removed from the links, and ids not
		// linked are skipped.
		for ( int i = 0; i < linkeds.Count; ++i )
		{
			if ( linkeds[i] == mZoneId )
			{
                continue;
			}
			
			if ( mLinkedZones.Contains(linkeds[i]) == false )
			{
				continue;
			}

			mLinkedZones.Remove( linkeds[i] );
		}
		
        UpdatePrice();
	}
	
	public List<ZoneAddBuff> GetBuffs()
	{
	    return mBuffs;
	}
	
	/// <summary>
	/// The buff is bound to this zone and applied before it is stored, so it can read the zone
	/// during Apply.
	/// </summary>
	public void AddBuff( ZoneAddBuff buff )
	{
	    buff.SetZoneInfo( this );
	    buff.Apply();
	    
		mBuffs.Add( buff );
	}
	
	public void RemoveBuff( int nBuffId )
	{
	    // Removes only the first buff with a matching id. The loop breaks right after the removal,
	    // so the enumerator is never advanced past the change.
	    foreach ( ZoneAddBuff eff in mBuffs )
	    {
	        if ( eff.nId == nBuffId )
	        {
	            eff.UnApply();
		        mBuffs.Remove( eff );

	            break;
	        }
	    }
	}
	
    /// <summary>
    /// Shows the toll computed with no character (TollMoney(null)), so the label carries zone rate
    /// and links but no lord options. An unowned zone shows no price, and mTile must already be
    /// set.
    /// </summary>
    public void UpdatePrice()
    {
		if ( mOwner != null )
		{
			string strMoney = Util.DisplayMoneyZoneDeck( TollMoney(null) );
			mTile.SetPrice( strMoney );
		}
		else
		{
		    mTile.SetPriceNull();
		}
	}
	
	/// <summary>
	/// nLevel counts from 1, so nLevel 2 sets zone level 1. Level 0 destroys the troops object, and
	/// a zero level or zero money blanks the price label.
	/// </summary>
	public void UpdateSupport( int nLevel, int nMoney )
    {
        if ( nLevel > 0 )
        {
			SetLevel( nLevel - 1, false );
        }
		else
        {
		    if ( mTroops != null )
		    {
                GameObject.Destroy( mTroops.gameObject );
            }
        }
        
        if ( nLevel == 0 || nMoney == 0 )
        {
			mTile.SetPriceNull();
        }
        else
        {
			string strMoney = Util.DisplayMoneyZoneDeck( nMoney );
			mTile.SetPrice( strMoney );
        }
	}
	
	public void PlaySupport()
	{
		mTile.PlayFortSupportAni();
	}
	
	public void UpdateHp()
	{
		if ( mCreatureBhv != null && mCard != null )
		{
			mCreatureBhv.UpdateHP( mCard );
		}
	}
	
	public void MilitaryUnitMove( Character chr, string money )
	{
		// Character
		if ( chr.isTribe )
		{
			return;
		}
				
	    // The unit is created once under the map centre and reused; each call moves it to this
	    // zone and resets price, character and colour.
	    if ( mMilitaryUnit == null )
	    {
			GameObject objMilitaryUnit = Util.AddChildLocal( GameContext.gameStage.mapInfo.centerPos, Resources.Load("Board/militaryunit") as GameObject );
			mMilitaryUnit = objMilitaryUnit.GetComponent<MilitaryBhv>();
		}

		mMilitaryUnit.SetPosition( mObjZone.transform.position );
		mMilitaryUnit.SetPrice( money );
		mMilitaryUnit.SetCharacter( chr );
		mMilitaryUnit.SetOwner( GetColorPostfixWithSeq( chr.ColorSeq ) );
		mMilitaryUnit.Play();
	}
	
	/// <summary>
	/// Maps colour sequences 1 to 4 to colour names, and any other value to an empty string.
	/// </summary>
	string GetColorPostfixWithSeq( int seq )
	{
	    switch ( seq )
	    {
	        case 1:
	        {
	            return "red";
	        }
	        case 2:
	        {
                return "blue";
	        }
	        case 3:
	        {
                return "yellow";
	        }
	        case 4:
	        {
                return "green";
	        }
	        default:
	        {
	            return string.Empty;
	        }
	    }
	}
	
	public void AddWorldMap( int seq )
	{
	}
	
	public void AddWorldMapOfLocalPlayer( int seq )
	{
	}

	/// <summary>
	/// Sequences 5 and 6 reuse the red and blue suffixes, and any unlisted value falls back to red.
	/// </summary>
	private string GetTroopsSprNamePostfix( int seq )
	{
		string name = null;
		
	    switch ( seq )
	    {
			case 1:
				{
					name = "r";
					break;
				}
			case 2:
				{
					name = "b";
					break;
				}
			case 3:
				{
					name = "y";
					break;
				}
			case 4:
				{
					name = "g";
					break;
				}
			case 5:
				{
					name = "r";
					break;
				}
			case 6:
				{
					name = "b";
					break;
				}
			default:
				{
					name = "r";
					break;
				}
	    }
		
		return name;
	}

	
	public void RemoveWorldMap()
	{
	}

	
    public GameObject TileGameObj
    {
        get { return mTile.gameObject; }
    }
    
    public Transform GetOccupyTF()
    {
        if ( mTile == null )
        {
            return null;
        }
        
		return mTile.GetOccupyTF();
    }
    
    public Transform GetCreatureTF()
    {
        if ( mTile == null )
        {
            return null;
        }
        
		return mTile.GetCreatureTF();
    }
    
    public Transform GetOtherBattleTF()
    {
        if ( mTile == null )
        {
            return null;
        }
        
		return mTile.GetOtherBattleTF();
    }
    
    /// <summary>
    /// Unlike the other transform getters, this one falls back to the zone object when there is no
    /// tile. Arrived relies on that to compare against the moved transform.
    /// </summary>
    public Transform GetCharMoveTF()
    {
        if ( mTile == null )
        {
			return mObjZone.transform;
        }
        
		return mTile.GetCharMoveTF();
    }
    
    public Transform GetChardMovedTF()
    {
        if ( mTile == null )
        {
            return null;
        }
        
		return mTile.GetCharMovedTF();
    }
    
    /// <summary>
    /// Records the arrival, then places characters by arrival order. On a start placement every
    /// character moves to its start offset. Otherwise the 2nd to 4th arrivals spread around the
    /// moved transform, for example the second goes to moved position + (-3, 1, -3). A lone arrival
    /// moves only when the moved transform differs from the standard one.
    /// </summary>
    public void Arrived( Character chr, bool bStart = false )
    {
        if ( chr == null )
        {
            return;
        }
        
		mArrivedCharacters.Add( chr );
		if ( bStart == true )
		{
			for ( int i = 0; i < mArrivedCharacters.Count; ++i )
			{
				Vector3 endPos = mObjZone.transform.position + mArrivedStartPos[i];
				mArrivedCharacters[i].MoveInZone( endPos );
			}
		}
		else
		{
			if ( mArrivedCharacters.Count > 1 )
			{
				for ( int i = 1; i < mArrivedCharacters.Count; ++i )
				{
					Vector3 endPos = mObjZone.transform.position + mArrivedPos[i];
					Transform tf = GetChardMovedTF();
					if ( tf != null )
					{
						endPos = tf.position + mArrivedPos[i];
					}
					
					mArrivedCharacters[i].MoveInZone( endPos );
				}
			}
			else
			{
				Transform tf = GetChardMovedTF();
				Transform standardTF = GetCharMoveTF();
				if ( tf != null && tf != standardTF )
				{
					chr.MoveInZone( tf.position );
				}
			}
		}

		// Any active creature display is closed and the region object hidden while characters
		// stand here.
		DeActivateCreature();
		
		// Region
		ActivateRegion( false );
    }
    
    public void Departure( Character chr )
    {
        if ( chr == null )
        {
            return;
        }
        
		// The region is shown again only after the last character leaves.
		mArrivedCharacters.Remove( chr );
		
		if ( mArrivedCharacters.Count > 0 )
		{
		    return;
		}
		
		// Region
		ActivateRegion( true );
	}
	
	public void ActivateRegion( bool bActivate )
	{
		if ( mTile.objRegion == null )
		{
		    return;
		}
		
		if ( bActivate == true )
		{
			mTile.objRegion.SetActive( true );
		}
		else
		{
			mTile.objRegion.SetActive( false );
		}
	}
	
	/// <summary>
	/// mCreatureBhv must exist here because it is destroyed without a null check.
	/// </summary>
	public void RemoveCard()
	{
    	GameObject.Destroy( mCreatureBhv.gameObject );
    	mCreatureBhv = null;
    	
    	mCard = null;
	}
	
	/// <summary>
	/// Spawns the creature under the shared creature root at the tile's creature point, or at the
	/// zone position if there is no such point. Tribe zones always pass true as the sync flag, and
	/// a non-null card requires mOwner to be set for its colour.
	/// </summary>
	public void AddCard( Card card, bool bSyncGame )
    {    
        mCard = card;
    
        Transform tf = GetCreatureTF();
		if ( tf == null )
		{
			tf = mObjZone.transform;
		}
		
		if ( mCard != null )
		{
			GameObject objCreature = Util.AddChildLocal( GameContext.gameStage.objCreaturesPos, Resources.Load("game/Creature") as GameObject );
			objCreature.transform.position = tf.position;
	
			mCreatureBhv = objCreature.GetComponent<CreatureBhv>();
		}

        UpdatePrice();

        if ( mCreatureBhv != null )
		{
			if ( MainType == enZoneMainType.Tribe )
			{
				mCreatureBhv.SetCard( mOwner.ColorSeq, mCard, mZoneId, false, true );
			}
			else
			{
				mCreatureBhv.SetCard( mOwner.ColorSeq, mCard, mZoneId, false, bSyncGame );
			}
		}
	}
	
	/// <summary>
	/// Tile and creature are recoloured only for sequences inside
	/// DEFAULT_PLAYER_COLOR..MAX_PLAYER_COLOR. Troops receive the sequence unchecked, with its
	/// sprite suffix.
	/// </summary>
	private void SetColorByOwnerSeq( int seq )
    {
		if ( mCanLevelUp == true )
		{
			if ( seq >= GameDefine.DEFAULT_PLAYER_COLOR && seq <= GameDefine.MAX_PLAYER_COLOR )
            {
                mTile.SetColorSeq( seq );
            }
		}
        else
		{
			if ( seq >= GameDefine.DEFAULT_PLAYER_COLOR && seq <= GameDefine.MAX_PLAYER_COLOR )
            {
                mTile.SetYoseColorSeq( seq );
            }
		}
        
        if ( mCreatureBhv != null )
		{
			if ( seq >= GameDefine.DEFAULT_PLAYER_COLOR && seq <= GameDefine.MAX_PLAYER_COLOR )
			{
				mCreatureBhv.SetOwner( seq );
			}
		}
		
		if ( mTroops != null )
		{
			mTroops.SetOwner( seq, GetTroopsSprNamePostfix(seq) );
		}
    }
    
    /// <summary>
    /// Swaps the card on the existing creature without respawning it, so mCreatureBhv and mOwner
    /// must both be set.
    /// </summary>
    public void ChangeCard( Card card, bool isSpell )
    {
        mCard = card;
        mCreatureBhv.SetCard( mOwner.ColorSeq, mCard, mZoneId, isSpell, false );
    }
	
	// Activate
	public void SetActivate( bool bActivate )
	{
		if ( bActivate == true )
		{
			// The zone object receives the message, and an existing creature is activated as well.
			mObjZone.SendMessage( "Activate" );
			if ( mCreatureBhv != null )
			{
				ActivateCreature();
			}
		}
		else
		{
			mObjZone.SendMessage( "Deactivate" );
		}
	}
	
	public void Disabled()
    {
        if ( mTile != null)
        {
            mTile.SetDisabled();
        }
        
        if ( mLinkdedEffObj != null )
        {
            mLinkdedEffObj.SetActive( false );
        }
    }

    public void Enabled()
    {
        if ( mTile != null )
        {
            mTile.SetEnabled();
        }
        
        if ( mLinkdedEffObj != null )
        {
            mLinkdedEffObj.SetActive( true );
        }
        
        // Re-enabling a zone also closes any creature display opened by HighLight or SetActivate.
        DeActivateCreature();
    }

	public void HighLight( bool bCreature = true )
    {
        if ( mTile != null)
        {
            mTile.SetHighLight();
        }
        
        if ( bCreature == true )
        {
            ActivateCreature();
        }
    }
    
    public void FocusTutorial()
    {
        GameObject center = GameUIContext.center;
        if ( center == null )
        {
            center = GameObject.Find( "Center" );
        }
        
        // A previous focus object is destroyed first, so at most one focus exists per zone.
        if ( mObjTutorialFocus != null )
        {
            GameObject.Destroy( mObjTutorialFocus );
        }
        
        mObjTutorialFocus = Util.AddChildLocal( center, Resources.Load("IngameUI/tutorial/tutorial_zone_focus") as GameObject );
        if ( mObjTutorialFocus != null )
        {
            Vector3 pos = mTile.touchObj.transform.position;
            // The focus is placed in GUI space over the tile's touch object and, through ZoneBuff,
            // keeps it as its target.
            mObjTutorialFocus.transform.position = Util.GuiPosFromWorldPos( pos );
			
			ZoneBuff bhv = mObjTutorialFocus.GetComponent<ZoneBuff>();
			if ( bhv )
			{
				bhv.target = mTile.touchObj;
			}
        }
    }
    
    public void UnFocusTutorial()
    {
        if ( mObjTutorialFocus !=  null )
        {
            GameObject.Destroy( mObjTutorialFocus );
        }
    }
	
	public void HighLightAwhile( float duration )
	{
        if ( mTile != null)
        {
            mTile.SetTimerHighLight( duration );
        }
	}
    
	public void ZoomIn( float duration = 0.0f )
	{
        if ( mTile != null)
        {
            mTile.ZoomIn( duration );
        }
	}

	public void ActivateCreature()
	{
		if ( mCreatureBhv != null )
		{
			mCreatureBhv.Activate( 30.0f );
			mActivateCreature = true;
		}
	}
	public void DeActivateCreature( bool bForce = false )
	{
		// Acts only if an activation is recorded, unless forced. Forcing clears the flag even
		// without a creature.
		if ( (mCreatureBhv != null && mActivateCreature == true) || bForce )
		{
		    if ( mCreatureBhv != null )
		    {
    			mCreatureBhv.DeActivate();
			}
			
			mActivateCreature = false;
		}
	}
	
	public void ActivateArenaBuff()
	{
		if ( mTroops != null )
		{
			mTroops.ActivateArenaBuff();
		}
	}
	public void DeActivateArenaBuff()
	{
		if ( mTroops != null )
		{
			mTroops.DeActivateArenaBuff();
		}
	}
	
	
	public void ActivateArena2Buff()
	{
		if ( mTroops != null )
		{
			mTroops.ActivateArena2Buff();
		}
	}
	public void DeActivateArena2Buff()
	{
		if ( mTroops != null )
		{
			mTroops.DeActivateArena2Buff();
		}
	}

	/// <summary>
	/// The flag is set before touching the troops, so troops created later by SetLevel pick up the
	/// buff.
	/// </summary>
	public void ActivateFacinationBuff()
	{
		mFacinateBuff = true;
		
		if ( mTroops != null )
		{
			mTroops.ActivateFacinationBuff();
		}
	}
	public void DeActivateFacinationBuff()
	{
		mFacinateBuff = false;
		
		if ( mTroops != null )
		{
			mTroops.DeActivateFacinationBuff();
		}
	}
	
	public void PlaySpellOpen()
	{
	    if ( mTile != null )
	    {
	        mTile.SpellOpen();
	    }
	}
	
	/// <summary>
	/// Returns the value from Util.PlayEffectOnce. Creature and troops positions fall back to the
	/// zone position when their object is missing, and an unmatched position type plays nothing and
	/// returns 0.
	/// </summary>
	public float PlayEffect( string strPath, enZoneEffectPos posType, float degree = 0.0f )
	{
		if ( posType == enZoneEffectPos.Zone )
		{
			return Util.PlayEffectOnce( strPath, mObjZone.transform.position );
		}
		
		if ( posType == enZoneEffectPos.Creature )
		{
			if ( mCreatureBhv != null )
			{
				// A zero degree uses the overload without a rotation argument.
				if ( degree != 0 )
				{
					return Util.PlayEffectOnce( strPath, mCreatureBhv.transform.position, degree );
				}
				else
				{
					return Util.PlayEffectOnce( strPath, mCreatureBhv.transform.position );
				}
			}
			else
			{
				return Util.PlayEffectOnce( strPath, mObjZone.transform.position );
			}
		}
		
		if ( posType == enZoneEffectPos.Troops )
		{
			GameObject objTarget = mTile.GetTroopsPosObj();
			if ( objTarget != null )
			{
				return Util.PlayEffectOnce( strPath, objTarget.transform.position );
			}
			else
			{
				return Util.PlayEffectOnce( strPath, mObjZone.transform.position );
			}
		}
		
		return 0.0f;
	}

	public void Add3DEffect( string strPath, enZoneHitSound soundType, enZoneEffectPos type, float duration = 5.0f)
	{
	    // An empty path is ignored by this and every following effect helper.
	    if ( strPath == string.Empty )
	    {
	        return;
	    }

		if ( type == enZoneEffectPos.Creature )
		{
			// The Creature position goes straight to the creature behaviour, so a creature must
			// exist. Other positions go through the tile and are skipped when there is none.
			mCreatureBhv.Add3DEffect( strPath, soundType );
		}
		else
		{
		    if ( mTile == null )
		    {
		        return;
		    }
		    
			mTile.Add3DEffect( strPath, soundType, type, duration );
		}
	}

	public void Add3DEffectInstantly( string strPath, enZoneEffectPos type )
	{
	    if ( strPath == string.Empty )
	    {
	        return;
	    }
	    
	    if ( mTile == null )
	    {
	        return;
	    }
	    
		mTile.Add3DEffectInstantly( strPath, type );
	}
	
	public void Add2DEffect( string strPath, enZoneHitSound soundType, enZoneEffectPos type, float duration = 2.2f)
	{
	    if ( strPath == string.Empty )
	    {
	        return;
	    }
	    
	    if ( mTile == null )
	    {
	        return;
	    }
	    
		mTile.Add2DEffect( strPath, soundType, type, duration );
	}
	
	public void Add2DLabelEffect( string strPath, string strLabel, enZoneHitSound soundType, enZoneEffectPos type = enZoneEffectPos.Zone, float duration = 2.2f)
	{
	    if ( strPath == string.Empty )
	    {
	        return;
	    }
	    
	    if ( mTile == null )
	    {
	        return;
	    }
	    
		mTile.Add2DLabelEffect( strPath, strLabel, soundType, type, duration );
	}
    
    public void AddRandomBuff( string strPath, enZoneHitSound soundType )
    {
	    if ( strPath == string.Empty )
	    {
	        return;
	    }
	    
	    if ( mTile == null )
	    {
	        return;
	    }
		
        mTile.AddRandomBuff( strPath, soundType );
    }
    
	/// <summary>
	/// Returns the buff effect object created by the tile, or null for an empty path or a missing
	/// tile.
	/// </summary>
	public GameObject Add3DBuffEffect( string strPath, enZoneEffectPos posType )
	{
	    if ( strPath == string.Empty )
	    {
	        return null;
	    }
	    
	    if ( mTile == null )
	    {
	        return null;
	    }
	    
	    return mTile.Add3DBuffEffect( strPath, posType );
	}
	

}
