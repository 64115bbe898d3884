/*
 * Confirmation dialog for training the card in a TrainingSlot. ShowConfirm stores the slot and
 * selects type 100. Toggles 0 to 3 pick types 100 to 400, and each pick refreshes the slot and the
 * price label. Confirm sends the slot's item UID, slot ID and chosen type to the server, sets the
 * slot to Idle and logs a Tapjoy event. Cancel calls UpdateInfo(0) on the slot.
 */
using TapjoyUnity;
using UnityEngine;

public class TrainingConfirm : MonoBehaviour
{
	public UILabel lbPrice;

	public UIToggle[] trainingTypes;

	private TrainingSlot currentSlot;

	private ushort currentType;

	private void OnEnable()
	{
		// Checking the first toggle keeps the UI in step with type 100, which ShowConfirm sets
		// before it activates the dialog.
		if (this.trainingTypes.Length > 0)
		{
			this.trainingTypes[0].value = true;
		}
	}

	public void ShowConfirm(TrainingSlot slot)
	{
		this.currentSlot = slot;
		this.currentType = 100;
		this.SetTrainingType(this.currentType);
		base.gameObject.SetActive(true);
	}

	public void OnConfirmPressed()
	{
		new CG_GenCardTrainingReq
		{
			nUid = this.currentSlot.ItemUID,
			nSlot = this.currentSlot.SlotID,
			nType = this.currentType
		}.SendPacket();
		this.currentSlot.slotState = TrainingSlot.SlotState.Idle;
		base.gameObject.SetActive(false);
		Tapjoy.TrackEvent("Play", "컨텐츠 이용", TapJoyInfo.GetContentsUse(0), null, 0L);
	}

	public void OnCancelPressed()
	{
		this.currentSlot.UpdateInfo(0);
		base.gameObject.SetActive(false);
	}

	public void OnToggleChanged()
	{
		if (UIToggle.current.value)
		{
			if (UIToggle.current == this.trainingTypes[0])
			{
				this.SetTrainingType(100);
			}
			else if (UIToggle.current == this.trainingTypes[1])
			{
				this.SetTrainingType(200);
			}
			else if (UIToggle.current == this.trainingTypes[2])
			{
				this.SetTrainingType(300);
			}
			else if (UIToggle.current == this.trainingTypes[3])
			{
				this.SetTrainingType(400);
			}
		}
	}

	private void SetTrainingType(ushort trainingType)
	{
		// If a toggle changes before any ShowConfirm has run, there is no slot yet and the change
		// is ignored.
		if (this.currentSlot != null)
		{
			this.currentSlot.UpdateInfo(trainingType);
			this.currentType = trainingType;
			this.lbPrice.text = this.currentSlot.ExpectedPrice;
		}
	}
}
