/*
 * Shows a vertically dragged list of people. GetPersons reinitializes the panel with persons.Count
 * rows, each filled from persons[index] along with its index, and SetListType picks the row
 * template prefab. Removal takes two steps: SetRemoveInfo records a row and a person, and
 * OnSuccessToRemove removes both and clears the record.
 */
using UnityEngine;
using System.Collections.Generic;

public class RightListView : MonoBehaviour {
	public UIDraggablePanel2 dragPanel;
	public GameObject emptyBG;
	public GameObject recommand;
	public GameObject kakao;

	ListType listType;

	UIListItem itemToRemove;
	BaseCharInfo personToRemove;

	List<BaseCharInfo> persons = new List<BaseCharInfo>();

	void Start()
	{
		dragPanel.movement = UIScrollView.Movement.Vertical;
	}

	public void SetPersonsList(List<BaseCharInfo> list)
	{
		// The caller's list is kept by reference, so a later ClearList empties that same list.
		persons = list;

		GetPersons();
	}

	public void SetListType(ListType type)
	{
		listType = type;

		if(listType == ListType.Kakao)
		{
			dragPanel.TemplatePrefab = kakao;

			GetKakaoList();
		}
		else
		{
			dragPanel.TemplatePrefab = recommand;
		}
	}

	public void ClearList()
	{
		persons.Clear();

		GetPersons();
	}

	void GetPersons()
	{
		dragPanel.Init(persons.Count, delegate(UIListItem item, int index) {
			item.Target.GetComponent<RecommandFriendListItem>().SetInfo(persons[index], index);
		});

		// The empty background shows for any count under 5, such as 3 rows, not only for zero.
		if(persons.Count < 5)
		{
			emptyBG.SetActive(true);
		}
		else
		{
			emptyBG.SetActive(false);
		}

		dragPanel.ResetPosition();
	}

	void GetKakaoList()
	{

	}

	public void SetRemoveInfo(UIListItem item, BaseCharInfo info)
	{
		itemToRemove = item;
		personToRemove = info;
	}

	public void OnSuccessToRemove()
	{
		persons.Remove(personToRemove);

		dragPanel.RemoveItem(itemToRemove);

		itemToRemove = null;
		personToRemove = null;
	}

	public enum ListType
	{
		Recommand = 0,
		Search,
		Kakao
	}
}
