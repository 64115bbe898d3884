/*
 * A yes/no dialog for using an equip spell that runs as a UI sequence step. Reload sets the texts
 * and registers with GameUIContext, keeping the returned handle. Hide removes the step by that
 * handle and deactivates the dialog, so Reload must come first. OnActivation replays the dialog's
 * own tweens from the start. OnDisable stops the tweens on the yes and no buttons, and the Android
 * back key cancels through LocalPlayer.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipSpellUseBhv : UISeqControl
{

    public UILabel titleLabel;

    public UILabel descLabel;

    public UILabel yesLabel;

    public UILabel noLabel;

    /// <summary>
    /// The handle from AddUISequence that Hide uses to remove this dialog.
    /// </summary>
    private int mUISeq;
    
    private void Start()
    {
    }

    private void OnDisable()
    {
        List<UITweener> tws = new List<UITweener>();
        // Collects the tweens on the parents of the yes and no labels so all of them stop when the
        // dialog is disabled.
        tws.AddRange(yesLabel.transform.parent.GetComponents<UITweener>());
        tws.AddRange(noLabel.transform.parent.GetComponents<UITweener>());
        for (int i = 0; i < tws.Count; i++)
            tws[i].enabled = false;
    }

    public override void OnActivation()
    {
        base.OnActivation();

        UITweener[] tweeners = base.GetComponents<UITweener>();
        foreach (UITweener tweener in tweeners)
        {
            // Resetting before playing makes each activation start from the first frame.
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }

    public void Reload(string title, string desc)
    {
        this.titleLabel.text = title;
        this.descLabel.text = desc;
        this.mUISeq = GameUIContext.AddUISequence(this, false);
    }

    public void Hide()
    {
        GameUIContext.RemoveUISequence(this.mUISeq);
        base.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Update runs only while the dialog is active, so the back key cancels only a visible
        // dialog.
        if (Application.platform == RuntimePlatform.Android &&
            Input.GetKeyDown(KeyCode.Escape) &&
            LocalPlayer.Instance != null)
        {
            LocalPlayer.Instance.OnEquipSpllUseCancel();
        }
    }
}
