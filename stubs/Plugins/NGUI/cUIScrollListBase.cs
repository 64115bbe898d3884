// Stand-in for cUIScrollListBase, of the UIDraggablePanel2 list add-on the project imported beside NGUI: the base of a row's script, which knows the row it shows.
using UnityEngine;

public class cUIScrollListBase : MonoBehaviour
{
	public UIListItem ListItem { get; set; }
}
