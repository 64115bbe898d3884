/*
 * Drives the hold-and-release dice roll button. While the button is held, Update ping-pongs a
 * factor between 0 and 1 and maps it onto the gauge fill, switching between roll-up and roll-down
 * sounds at each bounce. On release, OnRollDice sends the roll to the local player, places a burst
 * at the gauge's edge and starts SetDisable. SetEnable and RunEnable reset the shared state,
 * replay the appear tween and register with the UI sequence. SetDisable undoes that registration
 * and hides the button. The mCompleteRoll and mEnabled flags allow only one roll and one teardown
 * per enable.
 */
using UnityEngine;
using System.Collections;

public class RollDiceButton : UISeqControl, ITutorialHelp
{
    /// <summary>
    /// The burst sits at the right edge of the gauge fill. Its x is BURST_START_X plus
    /// BURST_START_WIDTH times the fill, so a fill of 0.5 gives -122 + 113.5 = -8.5.
    /// </summary>
    public const float BURST_START_X = -122f;
    public const float BURST_START_WIDTH = 227f;

    public GameObject objGuage;
    public GameObject objGlow;
    public GameObject objBurst;
    public GameObject objAuto;
    public UIButton btnRoll;
    public GameObject objTutorialDesc;
    public GameObject objTutorialGuage;
    public UISprite mGuage;

    public float duration = 1f;
    /// <summary>
    /// The gauge fill moves between from and to, so even a quick tap shows at least 0.378.
    /// </summary>
    public float from = 0.378f;
    public float to = 1f;

    public UITweener apearTween;

    bool mPressed = false;
    bool mCompleteRoll = false;
    bool mStarted = false;
    float mStartTime = 0;
    float mDuration = 0;
    float mFactor = 0f;
    bool mEnabled = false;
    int mUISeq = -1;

    bool mSoundRollUp = false;
    bool mSoundRollDown = false;
    AudioSource mCurrentRollSound = null;
    GameObject mTutorialStuff = null;

    /// <summary>
    /// Its sign holds the current sweep direction and is flipped at each bounce. Its size comes
    /// from amountPerDelta.
    /// </summary>
    float mAmountPerDelta = 1f;

    void Start()
    {
        mFactor = 0;
    }

    public int GetFillGuage()
    {
        // Returns the fill as a truncated percentage: a fill of 0.689 gives 68. Returns 0 when no
        // gauge sprite is set.
        return mGuage != null ? (int)(mGuage.fillAmount * 100.0f) : 0;
    }

    public void SetEnable()
    {
        // RunEnable runs 0.4 seconds later rather than on this call.
        Invoke("RunEnable", 0.4f);
    }

    void RunEnable()
    {
        // Clears the flags and the gauge so a new roll starts from empty. It also re-enables the
        // button that OnRollDice disabled.
        this.mFactor = 0;
        this.mGuage.fillAmount = 0;
        this.mEnabled = true;
        this.mPressed = false;
        this.mCompleteRoll = false;
        this.btnRoll.enabled = true;
        this.apearTween.ResetToBeginning();
        this.apearTween.PlayForward();

        // The sequence id is kept so SetDisable can remove this entry again.
        mUISeq = GameUIContext.AddUISequence(this, false);
    }

    public override void OnActivation()
    {
        base.OnActivation();

        GameUIContext.DoModal = true;
        GameContext.localCharacter.TurnStart();
    }

    public override void OnDeActivation()
    {
        base.StartCoroutine(SetDisable(0f));
    }
    
    public IEnumerator SetDisable(float delay)
    {
        // mEnabled is cleared before the wait. A second SetDisable call, such as OnDeActivation
        // arriving after OnRollDice, therefore does nothing.
        if (mEnabled)
        {
            this.mStarted = false;
            this.mFactor = 0;
            this.mPressed = false;
            this.mGuage.fillAmount = 0;
            GameUIContext.DoModal = false;
            GameUIContext.RemoveUISequence(mUISeq);
            this.objGlow.SetActive(true);
            this.mEnabled = false;
            this.mSoundRollUp = false;
            this.mSoundRollDown = false;

            if (mCurrentRollSound != null)
                SceneSingleton<AudioPlayer>.Instance.FadeOut(mCurrentRollSound.clip);

            // The glow is restored and the sound fades at once. The burst stays visible for delay
            // seconds before it and the button are hidden.
            yield return new WaitForSeconds(delay);

            this.objBurst.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    void OnPress(bool isPressed)
    {
        // Pressing starts the gauge sweep from zero and the roll-up sound. Releasing performs the
        // roll.
        if (isPressed)
        {
            this.objGlow.SetActive(false);
            this.mPressed = true;
            this.mFactor = 0;

            HideTutorial();
            
            _PlayRollUpSound();
        }
        else
        {
            OnRollDice();
        }
    }

    void OnRollDice()
    {
        // Prevents a second roll until RunEnable clears the flag again.
        if (mCompleteRoll == false)
        {
            mCompleteRoll = true;
            mPressed = false;
            this.btnRoll.enabled = false;
            GameContext.localPlayer.SendMessage("OnRollDice");
            this.objBurst.transform.localPosition = new Vector3(BURST_START_X + BURST_START_WIDTH * mGuage.fillAmount, 74f, 0f);
            this.objBurst.SetActive(true);
            StartCoroutine(SetDisable(0.3f));
        }
    }

    public void OnAutoPlayPressed()
    {
        OnRollDice();

        // The roll happens before the auto-play request is sent.
        CG_SetAutoPlayReq request = new CG_SetAutoPlayReq();
        request.SendPacket();
    }

    public void ShowTutorial(int type)
    {
        // Type 0 adds a prefab under the gauge and keeps it in mTutorialStuff so HideTutorial can
        // destroy it. Types 1 and 2 toggle existing objects. Any other type does nothing.
        if (type == 0)
        {
            mTutorialStuff  = Util.AddChildLocal(objGuage, Resources.Load("IngameUI/tutorial/tutorial_select") as GameObject);
            mTutorialStuff.transform.localPosition = new Vector3(6, 32, 0);
        }
        else if (type == 1)
        {
            this.objTutorialDesc.SetActive(true);
        }
        else if (type == 2)
        {
            this.objTutorialGuage.SetActive(true);
        }
    }

    public void HideTutorial()
    {
        if (mTutorialStuff != null)
        {
            Destroy(mTutorialStuff);
        }

        if (this.objTutorialDesc != null)
            this.objTutorialDesc.SetActive(false);

        if (this.objTutorialGuage != null)
            this.objTutorialGuage.SetActive(false);
    }

    void Update()
    {
        if (mPressed == false)
        {
            return;
        }

        float delta = Time.deltaTime;
        float time = Time.time;

        // The start time is taken on the first pressed frame. mStarted is cleared again only in
        // SetDisable.
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time;
        }

        if (time < mStartTime) return;

        // Advance the sampling factor
        mFactor += amountPerDelta * delta;

        // Ensure the sampling factor is repeating
        if (mFactor > 1)
        {
            // An overshoot is reflected back. With a factor of 1.2, the result is 1 - 0.2 = 0.8,
            // the direction becomes negative and the roll-down sound plays.
            mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
            mAmountPerDelta = -mAmountPerDelta;
            _PlayRollDownSound();
        }
        else if (mFactor < 0)
        {
            // An undershoot is reflected the same way: -0.1 becomes 0.1, the direction turns
            // positive and the roll-up sound plays.
            mFactor = -mFactor;
            mFactor -= Mathf.Floor(mFactor);
            mAmountPerDelta = -mAmountPerDelta;
            _PlayRollUpSound();
        }

        if (mGuage != null)
        {
            float alpha = Mathf.Clamp01(mFactor);
            // Blends linearly from from to to. A factor of 0.5 with the defaults gives 0.378*0.5 +
            // 1*0.5 = 0.689.
            mGuage.fillAmount = from * (1.0f - alpha) + to * alpha;
        }
    }

    void _PlayRollUpSound()
    {
        if (SceneSingleton<AudioController>.Instance == null)
            return;

        // Clearing the opposite flag lets the next bounce play its sound again. The own flag stops
        // this sound from restarting every frame.
        mSoundRollDown = false;
        
        if (!mSoundRollUp)
        {
            mCurrentRollSound = SceneSingleton<AudioController>.Instance.DiceRollUp();
            mSoundRollUp = true;
        }
    }

    void _PlayRollDownSound()
    {
        if (SceneSingleton<AudioController>.Instance == null)
            return;

        mSoundRollUp = false;

        if (!mSoundRollDown)
        {
            mCurrentRollSound = SceneSingleton<AudioController>.Instance.DiceRollDown();
            mSoundRollDown = true;
        }
    }

    public float amountPerDelta
    {
        get
        {
            // Recomputed only when duration changes. The result is always positive, so a changed
            // duration also resets the sweep direction to upward. A duration of 0.5 gives 2 per
            // second, and a duration of 0 or less gives 1000.
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f);
            }
            return mAmountPerDelta;
        }
    }
}
