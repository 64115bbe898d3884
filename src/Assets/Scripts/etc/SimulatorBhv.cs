/*
 * Provides a debug simulator panel holding dice values, a spell card id and a round count. Other
 * code reaches it through the static Instance. Applying the panel parses the inputs, sets
 * SimulatorOn and, while a local character exists, sends the round limit to the server. The panel
 * slides along x between two positions, toggled by OnActivate or a drag.
 */
using UnityEngine;
using System.Collections;

public class SimulatorBhv : MonoBehaviour
{

    static SimulatorBhv _instance;
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null until Start has run.
    /// </summary>
    public static SimulatorBhv Instance { get { return _instance; } }

    public UISprite checkSprite;
    public UILabel dice1;
    public UILabel dice2;
    public UILabel spellId;
    public UIInput spell;

    public UILabel roundNum;
    public UIInput round;
    public UISprite arrowSprite;
    public GameObject simulatorPanel;

    public int LocalDice1 = 1;
    public int LocalDice2 = 1;
    public int SpellCard = 1;
    public int NextCard = 1000100;

    public int totalround = 30;
    public bool SimulatorOn = false;
    public bool Double = false;


    public float duration;
    private bool isActive;
    private bool isMoving;
    /// <summary>
    /// Target x positions for the open and closed states of the slide.
    /// </summary>
    private float activeHeight = -175.0f;
    private float deactiveHeight = 175.0f;

    // Use this for initialization
    void Start()
    {
        _instance = this;
        // Hides itself right after registering, so the instance exists while the panel is hidden.
        this.gameObject.SetActive(false);
        this.checkSprite.enabled = false;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void OnApplyBtn()
    {
        ApplyProperty();

        SimulatorOn = true;
        this.checkSprite.enabled = true;

        if (GameContext.localCharacter != null)
        {
            CG_UseSimulatorReq kPacket = new CG_UseSimulatorReq();
            kPacket.maxround = this.totalround;
            kPacket.SendPacket();
        }
    }

    void OnOffSimulatorBtn()
    {
        SimulatorOn = false;
        this.checkSprite.enabled = false;
    }

    void ApplyProperty()
    {
        // Parses the round count and spell id from the labels. int.Parse throws on text that isn't
        // a plain integer.
        totalround = int.Parse(this.roundNum.text.Trim());
        SpellCard = int.Parse(spellId.text.Trim());
    }

    void OnActivate()
    {
        if (isActive)
        {
            isActive = false;
            // Both branches flip the arrow 180 degrees and slide to the opposite target.
            arrowSprite.transform.Rotate(new Vector3(0, 0, 180));
            StartCoroutine(this.HidePanel_Coroutine(deactiveHeight, duration));
        }
        else
        {
            isActive = true;
            arrowSprite.transform.Rotate(new Vector3(0, 0, 180));
            StartCoroutine(this.HidePanel_Coroutine(activeHeight, duration));
        }
    }

    private IEnumerator HidePanel_Coroutine(float targetHeight, float dur)
    {
        isMoving = true;
        float startHeight = this.transform.localPosition.x;
        Vector3 startPosition = this.transform.localPosition;
        float accumTime = 0f;

        // A duration of zero or less skips the loop, so the panel doesn't move. Example: with dur
        // 0.5, after 0.25 seconds t is 0.5 and x is halfway to the target. Lerp clamps t above 1
        // on the last frame.
        while (accumTime < dur && dur > 0f)
        {
            accumTime += Time.deltaTime;

            float t = accumTime / dur;
            float currentPosX = Mathf.Lerp(startHeight, targetHeight, t);

            this.transform.localPosition = new Vector3(currentPosX, startPosition.y, startPosition.z);

            yield return 0;
        }
        isMoving = false;
    }

    void AddDice1Value()
    {
        LocalDice1++;
        dice1.text = LocalDice1.ToString();
    }

    void SubDice1Value()
    {
        // Dice values stop at 0 but have no upper limit.
        if (LocalDice1 <= 0)
            return;
        LocalDice1--;
        dice1.text = LocalDice1.ToString();
    }

    void AddDice2Value()
    {
        LocalDice2++;
        dice2.text = LocalDice2.ToString();
    }

    void SubDice2Value()
    {
        if (LocalDice2 <= 0)
            return;
        LocalDice2--;
        dice2.text = LocalDice2.ToString();
    }

    void OnDrag(Vector2 delta)
    {
        // Ignores drags while a slide is running, so one drag can't start overlapping slides.
        if (isMoving)
            return;
        OnActivate();
    }
}
