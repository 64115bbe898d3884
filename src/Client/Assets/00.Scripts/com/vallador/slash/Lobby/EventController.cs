/*
 * Event list panel. It sets the lobby event state on enable and swaps the list for the detail view
 * when an item is pressed.
 */
using UnityEngine;

public class EventController : MonoBehaviour, ILobbyControl 
{	
	public EventDetailView detailView;
	public GameObject simpleView;

	void OnEnable()
	{
		LobbyStage.SetState(LobbyState.Lobby_Event);
	}
	void OnDisable()
	{

	}
	public void SetDefaultState()
	{
		gameObject.SetActive(false);
	}

	public void OnEventItemButtonPressed()
	{
		simpleView.SetActive(false);
		detailView.gameObject.SetActive(true);

		// UIButton.current is the button that was pressed; it must carry an EventItem, whose
		// sprite colour is copied to the detail sprite.
		detailView.detailSprite.color = UIButton.current.GetComponent<EventItem>().eventSprite.color;
	}
}
