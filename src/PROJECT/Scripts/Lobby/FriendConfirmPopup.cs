using UnityEngine;

public class FriendConfirmPopup : MonoBehaviour {
	public UILabel nickname;
	public UILabel msg;
	public UILabel applyLabel;
	public UILabel cancelLabel;

	/// <summary>
	/// 확인 대화창 컨텐츠
	/// </summary>
	/// <param name="key">Confirmconst class 에서 정의된 키로 가져온다</param>
	/// <param name="name">플레이어 정보 -> nickname</param>
	public void SetDesc(string key, string name)
	{
		nickname.text = name;
		//Localization 연동
		msg.text = Localization.Get(key+"_msg");
		applyLabel.text = Localization.Get(key+"_apply");
		cancelLabel.text = Localization.Get(key+"_cancel");
	}

	public void OnCancelBtnPressed()
	{
		gameObject.SetActive(false);
	}
}
