/*
 * Plays spoken voice lines for a match through one AudioSource. While NetworkSystem exists, the
 * controller registers for packets and reacts to game start, portal, battle alert and game-over
 * alert notifications. Game code calls the public methods directly for turns, dice, deck actions,
 * spells and results. Clips come from inspector fields and arrays; some are chosen at random and
 * some are found by a name built from an id. Load instantiates the prefab from the "voice" asset
 * bundle, and destroying the instance unloads that bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;

public class VoiceAudioController : SceneSingleton<VoiceAudioController>, UIPacketControl 
{
	public AudioSource currentVoice;

	/// <summary>
	/// Searched by name in TutorialVoice; unlike the spell arrays, entries here are not
	/// null-checked.
	/// </summary>
	[Header("[Tutorial]")]
	public AudioClip[] tutorials;

	[Header("[Game Start]")]
	public AudioClip gameStart;

	[Header("[Turn Mamager]")]
	public AudioClip turnSelect;
	public AudioClip turnAlert;
	public AudioClip lastTurn;
	public AudioClip[] myTurns;
	/// <summary>
	/// Indexed by the local player's turn position counted from the starter, so it needs a clip for
	/// each position up to the character count.
	/// </summary>
	public AudioClip[] sequence;

	[Header("[Dice Number]")]
	public AudioClip[] diceNum;
	public AudioClip dicedouble;

	[Header("[Result]")]
	public AudioClip[] resultWins;
	public AudioClip resultUnity;
	public AudioClip resultMonopoly;
	public AudioClip[] resultLoses;
	public AudioClip resultLoseMonopoly;
	public AudioClip resultLoseUnity;
	public AudioClip resultLosePunish;
	public AudioClip resultLoseTurnOver;
	public AudioClip resultLoseForfeit;

	[Header("[Rectuit]")]
	public AudioClip recruitSelect;
	public AudioClip recruitSuccess;
	public AudioClip recruitFailed;

	[Header("[Portal]")]
	public AudioClip redhorseSelect;

	[Header("[Use Spell]")]
	public AudioClip useSpell;
	/// <summary>
	/// Matched by the clip name "voc_spell_&lt;id&gt;"; null entries are skipped.
	/// </summary>
	public AudioClip[] useSpells;

	[Header("[Spell Ambush]")]
	public AudioClip spellAmbush;

	[Header("[Altar]")]
	public AudioClip altarArrive;
	public AudioClip[] altarSpells;

	[Header("[Invasion]")]
	public AudioClip[] invasions;
	public AudioClip[] battleWins;
	public AudioClip[] battleLoses;
	public AudioClip arenaWin;

	[Header("[Common Game - Monopoly Actions]")]
	public AudioClip seizeSelect;
	public AudioClip seize;
	public AudioClip retreat;
	public AudioClip increaseTroops;

	[Header("[Common Game - Sudden Attack]")]
	public AudioClip startSelect;
	public AudioClip suddenSelect;
	public AudioClip passSuddenNoMoney;

	[Header("[Common Game - Arena2 Challenge]")]
	public AudioClip arena2Select;

	[Header("[Common Game - Select Altar]")]
	public AudioClip altarSelect;
	public AudioClip altarNorthWest;
	public AudioClip altarSouthEast;

	[Header("[Common Game - Card Deck]")]
	public AudioClip deckChange;
	public AudioClip deckOccupy;
	public AudioClip deckAttack;
	public AudioClip deckArena;
	public AudioClip deckDefense;
	public AudioClip deckSuddenAttack;
	public AudioClip deckArena2;

	[Header("[Common Game - Warn Monopoly]")]
	public AudioClip alertEnemyMonopoly_Choc;
	public AudioClip alertEnemyMonopoly_Wei;
	public AudioClip alertEnemyMonopoly_Oh;
	public AudioClip alertEnemyMonopoly_Fortress;
	public AudioClip alertMonopoly_Choc;
	public AudioClip alertMonopoly_Wei;
	public AudioClip alertMonopoly_Oh;
	public AudioClip alertMonopoly_Fortress;

	[Header("[Common Game - Surrender]")]
	public AudioClip captureSelect;
	public AudioClip captureWait;
	public AudioClip captureForfeit;

	[Header("[Common Game - GoStop]")]
	public AudioClip goStopSelect;
	public AudioClip goStopSelectEnemy;

	protected override void Init()
	{
		_instance = this;
		// Registration happens only if NetworkSystem already exists; otherwise this instance
		// receives no packets.
		if (AppSingleton<NetworkSystem>.IsAwake)
		{
			AppSingleton<NetworkSystem>.Instance.AddPacketControl(this);
		}
		// Volume is read once here, so later changes to the global effect volume do not reach this
		// source.
		currentVoice.volume = GlobalVolumeControl.GetSoundEffectVolume();
	}

	protected override void OnDestroy()
	{
		// UnLoad goes through _instance, so it must run before _instance is cleared.
		UnLoad();
		_instance = null;
		if(AppSingleton<NetworkSystem>.IsAwake)
		{
			AppSingleton<NetworkSystem>.Instance.RemovePacketControl(this);
		}
	}

	public void OnPacket(SCPacket pkt)
	{
		switch((GCProtocol)pkt.proto)
		{
			case GCProtocol.GC_START_GAME_NOTI:
				OnGameStart(pkt);
				break;
			case GCProtocol.GC_START_PORTAL_NOTI:
				OnPortalUse(pkt);
				break;
			case GCProtocol.GC_ALERT_BATTLE_NOTI:
				OnAlertBattle(pkt);
				break;
			case GCProtocol.GC_ALERT_GAMEOVER_NOTI:
				OnAlertGameOverNoti(pkt);
				break;
			default:
				break;
		}
	}

	private void OnGameStart(SCPacket pkt)
	{
		GC_StartGameNoti recvPkt = pkt as GC_StartGameNoti;

		Character localCharacter = GameContext.localCharacter;
		if(localCharacter == null)
		{
			return;
		}

		Character starter = GameContext.gameStage.GetCharacter(recvPkt.starter);
		if(starter == null)
		{
			return;
		}

		int iCharacterCount = GameContext.gameStage.GetCharacterCount();
		int iStarterIndex = 0;
		int iLocalIndex = localCharacter.Seq;
		int iSeqIndex = 0;

		iStarterIndex = starter.Seq;

		// Turn position of the local player relative to the starter. With 4 characters, starter
		// seq 0 and local seq 0, |0 - 4| % 4 = 0; with starter 1 and local 2, |1 - 6| % 4 = 1.
		iSeqIndex = Mathf.Abs(iStarterIndex - (iLocalIndex + iCharacterCount)) % iCharacterCount;

		StartCoroutine(GameStart_Coroutine(iSeqIndex));
	}

	private IEnumerator GameStart_Coroutine(int n)
	{
		currentVoice.PlayOneShot(gameStart);
		// Waiting for the full start clip keeps it from overlapping the order announcement.
		yield return new WaitForSeconds(gameStart.length);
		currentVoice.PlayOneShot(sequence[n]);
	}

	private void OnPortalUse(SCPacket pkt)
	{
		GC_StartPortalNoti recvPkt = pkt as GC_StartPortalNoti;

		Character character = GameContext.gameStage.GetCharacter(recvPkt.sender);
		if(character == null)
		{
			return;
		}

		// Only the player who used the portal hears the line.
		if(character.LocalCharacter)
		{
			currentVoice.PlayOneShot(redhorseSelect);
		}
	}

	private void OnAlertBattle(SCPacket pkt)
	{
		GC_AlertBattleNoti recvPkt = pkt as GC_AlertBattleNoti;
		
		Character character = GameContext.gameStage.GetCharacter(recvPkt.defId);
		if(character.LocalCharacter)
		{
			// Alert type 2 always plays invasions[2]; other types pick at random.
			if(recvPkt.alertType == 2)
			{
				currentVoice.PlayOneShot( invasions[2] );
			}
			else
			{
				currentVoice.PlayOneShot(invasions[Util.RandInt(2)]);
			}
		}
	}

	private void OnAlertGameOverNoti(SCPacket pkt)
	{
		GC_AlertGameOverNoti recvPkt = pkt as GC_AlertGameOverNoti;
		// A zone id of -1 plays nothing and skips the zone lookup.
		if(recvPkt.zId == -1)
			return;

		ZoneInfo alertZone = GameContext.gameStage.GetZoneInfo(recvPkt.zId);

		// A game-over alert for the local player's team plays an own-team clip; any other team, or
		// no local character, plays an enemy clip. Fortress is checked before race, so a fortress
		// zone plays the fortress clip whatever its race.
		if(GameContext.localCharacter != null && recvPkt.teamId == GameContext.localCharacter.TeamId)
		{
			if (alertZone.IsFortress())
			{
				currentVoice.PlayOneShot(alertMonopoly_Fortress);
			}
			else if (alertZone.Race == enRaceType.Choc)
			{
				currentVoice.PlayOneShot(alertMonopoly_Choc);
			}
			else if (alertZone.Race == enRaceType.Wei)
			{
				currentVoice.PlayOneShot(alertMonopoly_Wei);
			}
			else if (alertZone.Race == enRaceType.Oh)
			{
				currentVoice.PlayOneShot(alertMonopoly_Oh);
			}
		}
		else  // 적팀
		{
			if (alertZone.IsFortress())
			{
				currentVoice.PlayOneShot(alertEnemyMonopoly_Fortress);
			}
			else if(alertZone.Race == enRaceType.Choc)
			{
				currentVoice.PlayOneShot(alertEnemyMonopoly_Choc);
			}
			else if(alertZone.Race == enRaceType.Wei)
			{
				currentVoice.PlayOneShot(alertEnemyMonopoly_Wei);
			}
			else if(alertZone.Race == enRaceType.Oh)
			{
				currentVoice.PlayOneShot(alertEnemyMonopoly_Oh);
			}
		}
	}

	public void FirstTurnSelectCard()
	{
		currentVoice.PlayOneShot(turnSelect);
	}

	public void HurryAlert()
	{
		currentVoice.PlayOneShot(turnAlert);
	}

	public void LastTurn()
	{
		currentVoice.PlayOneShot(lastTurn);
	}
	
	public void LocalPlayerTurnStart()
	{
		int nVoice = Util.RandInt(3);

		// Nothing plays on turn 1.
		if(GameContext.gameStage.GetCurrentTurn() > 1)
		{
			currentVoice.PlayOneShot(myTurns[nVoice]);
		}
	}

	public void SelectCardVoice(enCardDeckActType type)
	{
		if(type == enCardDeckActType.Act_Arena)
		{
			currentVoice.PlayOneShot(deckArena);
		}
		else if(type == enCardDeckActType.Act_Arena_Defense)
		{
			currentVoice.PlayOneShot(deckArena2);
		}
		else if (type == enCardDeckActType.Act_Battle)
		{
			currentVoice.PlayOneShot(deckAttack);
		}
		else if (type == enCardDeckActType.Act_Sudden_Attack)
		{
			currentVoice.PlayOneShot(deckSuddenAttack);
		}
		else if (type == enCardDeckActType.Act_Change)
		{
			currentVoice.PlayOneShot(deckChange);
		}
		else if (type == enCardDeckActType.Act_Occupy)
		{
			currentVoice.PlayOneShot(deckOccupy);
		}
		else if (type == enCardDeckActType.Act_Gamble)
		{
			currentVoice.PlayOneShot(recruitSelect);
		}
		else if (type == enCardDeckActType.Act_Defense || type == enCardDeckActType.Act_Sudden_Defense)
		{
			currentVoice.PlayOneShot(deckDefense);
		}
	}
	
	public void DiceNumber(int num, bool isDouble)
	{
		// Totals above 12 play nothing; a plain 7 plays diceNum[5].
		if(num > 12)
		{
			return;
		}

		if(isDouble)
		{
			// A double plays the double clip first and then the total after that clip's length.
			StartCoroutine(DiceVoice(num));
		}
		else
		{
			currentVoice.PlayOneShot(diceNum[num - 2]);
		}
	}

	private IEnumerator DiceVoice(int num)
	{
		currentVoice.PlayOneShot(dicedouble);
		yield return new WaitForSeconds(dicedouble.length);
		currentVoice.PlayOneShot(diceNum[num - 2]);
	}

	public void ResultWinNormal()
	{
		currentVoice.PlayOneShot(resultWins[Util.RandInt(resultWins.Length)]);
	}

	public void ResultWinAllMonopoly()
	{
		currentVoice.PlayOneShot(resultUnity);
	}

	public void ResultWinMonopoly()
	{
		currentVoice.PlayOneShot(resultMonopoly);
	}

	public void ResultLose()
	{
		currentVoice.PlayOneShot(resultLoses[Util.RandInt(resultLoses.Length)]);
	}
	
	public void ResultLoseMonopoly()
	{
		currentVoice.PlayOneShot(resultLoseMonopoly);
	}

	public void ResultLoseAllMonopoly()
	{
		currentVoice.PlayOneShot(resultLoseUnity);
	}

	public void ResultLosePunish()
	{
		currentVoice.PlayOneShot(resultLosePunish);
	}

	public void ResultLoseMaxTurn()
	{
		currentVoice.PlayOneShot(resultLoseTurnOver);
	}

	public void ResultLoseForfeit()
	{
		currentVoice.PlayOneShot(resultLoseForfeit);
	}

	public void Reward(bool isWin)
	{

	}

	public void RecruitSelectCard()
	{
		currentVoice.PlayOneShot(recruitSelect);
	}

	public void RecruitSuccess()
	{
		currentVoice.PlayOneShot(recruitSuccess);
	}

	public void RecruitFailed()
	{
		currentVoice.PlayOneShot(recruitFailed);
	}

	public void OpenSpell()
	{
		currentVoice.PlayOneShot(useSpell);
	}

	public void UseSpell(int spellId)
	{
		// For spell 12 the name searched is "voc_spell_12". The first match plays, and no match
		// plays nothing.
		string name = string.Format("voc_spell_{0}", spellId);

		for (int i = 0; i < useSpells.Length; ++i)
		{
			if(useSpells[i] != null && useSpells[i].name.Equals(name))
			{
				currentVoice.PlayOneShot(useSpells[i]);
				break;
			}
		}
	}

	public void SpellAmbush()
	{
		currentVoice.PlayOneShot(spellAmbush);
	}

	public void AltarArrive()
	{
		currentVoice.PlayOneShot(altarArrive);
	}

	public void UseAltarSpell(int spellId)
	{
		// Same lookup as UseSpell, with names such as "voc_altar_spell_3" and the same null skip.
		string name = string.Format("voc_altar_spell_{0}", spellId);

		for (int i = 0; i < altarSpells.Length; ++i)
		{
			if(altarSpells[i] != null && altarSpells[i].name == name)
			{
				currentVoice.PlayOneShot(altarSpells[i]);
				break;
			}
		}
	}

	public void AltarWind(ushort windType)
	{
		// Only wind types 1 and 2 have clips; any other value is silent.
		if(windType == 2)
		{
			currentVoice.PlayOneShot(altarNorthWest);
		}
		else if (windType == 1)
		{
			currentVoice.PlayOneShot(altarSouthEast);
		}
	}

	public void BattleWin()
	{
		int n = Util.RandInt(2);
		currentVoice.PlayOneShot(battleWins[n]);
	}

	public void BattleLose()
	{
		int n = Util.RandInt(3);
		currentVoice.PlayOneShot(battleLoses[n]);
	}

	public void ArenaZoneSelect()
	{
		currentVoice.PlayOneShot(arenaWin);
	}

	public void StartLevelUp()
	{
		currentVoice.PlayOneShot(startSelect);
	}
	
	public void SuddenSelect()
	{
		currentVoice.PlayOneShot(suddenSelect);
	}

	public void PassSuddenNoMoney()
	{
		currentVoice.PlayOneShot(passSuddenNoMoney);
	}

	public void Arena2Select()
	{
		currentVoice.PlayOneShot(arena2Select);
	}

	public void AltarSelect()
	{
		currentVoice.PlayOneShot(altarSelect);
	}

	public void CaptureChoice()
	{
		currentVoice.PlayOneShot(captureSelect);
	}

	public void CaptureWait()
	{
		currentVoice.PlayOneShot(captureWait);
	}

	public void CaptureForfeit()
	{
		currentVoice.PlayOneShot(captureForfeit);
	}

	public void GoStopLocal()
	{
		currentVoice.PlayOneShot(goStopSelect);
	}

	public void GoStopEnemy()
	{
		currentVoice.PlayOneShot(goStopSelectEnemy);
	}

	public void TutorialVoice(int step)
	{
		// Step 7 is silent. Other steps are zero-padded to two digits, so step 3 looks for
		// "voc_tutorial_03".
		if(step == 7)
		{
			return;
		}

		string name = string.Format("voc_tutorial_{0:00}", step);
		for (int i = 0; i < tutorials.Length; ++i)
		{
			if(tutorials[i].name == name)
			{
				currentVoice.PlayOneShot(tutorials[i]);
				break;
			}
		}
	}

	/// <summary>
	/// A null request ends the coroutine quietly; otherwise it waits for the bundle load to finish
	/// and then instantiates the loaded prefab.
	/// </summary>
	public IEnumerator Load()
	{
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync("voice", "VoiceAudioController", typeof(GameObject));
		if(request == null)
		{
			yield break;
		}

		yield return StartCoroutine(request);

		var voiceObj = Instantiate(request.GetAsset<GameObject>());
	}

	private void _UnLoad()
	{
		AssetBundles.AssetBundleManager.UnloadAssetBundle("voice");
	}

	/// <summary>
	/// Static, so callers need no instance reference; it does nothing when no instance exists.
	/// </summary>
	public static void UnLoad()
	{
		if (_instance != null) _instance._UnLoad();
	}
}
