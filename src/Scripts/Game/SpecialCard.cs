/*
 * Shows a special card item: a name label chosen by grade, and a frame sprite whose prefix depends
 * on whether the item is a composite card. Reload hides all widgets when no item is set and
 * changes nothing for items that are not special-card items.
 */
using UnityEngine;

public class SpecialCard : MonoBehaviour 
{
	public UILabel[] lbNames;
	public UISprite sprFrame;
	public CardSelectEffBhv cardSelectEff;
	public UITweener twSelect;
	public InventoryItem item = null;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void Reload()
	{
		if (item == null)
		{
			ActivateWidgets(false);
			return;
		}
		if (ItemInfo.IsGenSpecialCardItem (item.nItemId))
		{
			ActivateWidgets(true);
			enCardGrade enGrade = item.GetSpecialCardGrade();
			for(int i = 0; i < lbNames.Length; i++)
				lbNames[i].gameObject.SetActive(false);

			// The grade's integer value indexes the name labels; a grade past the end of the array
			// falls back to label 0.
			if(lbNames.Length <= (int)enGrade)
			{
				lbNames[0].gameObject.SetActive(true);
				lbNames[0].text = Localization.GetCard(string.Format("{0}", item.nItemId));
			}
			else
			{
				lbNames[(int)enGrade].gameObject.SetActive(true);
				lbNames[(int)enGrade].text = Localization.GetCard(string.Format("{0}", item.nItemId)); 
			}
			string strFrameName = GameDefine.GetNameByGrade (enGrade, false);
			string strFrameSpr = string.Format("upgrade_{0}_frame", strFrameName);
			if(ItemInfo.IsGenCompositeCardItem(item.nItemId))
				strFrameSpr = string.Format("compose_{0}_frame", strFrameName);
			sprFrame.spriteName = strFrameSpr;
		}
	}

	public void ActivateWidgets(bool flag)
	{
		UIWidget[] ws = GetComponentsInChildren<UIWidget> ();
		foreach (UIWidget w in ws) 
		{
			w.enabled = flag;
		}
	}
}
