/*
 * Turns presses on the game board into zone information. A single instance is published through
 * Instance from Awake and cleared in OnDestroy. OnPress ignores input while a UI sequence is
 * running, the chat selector is open, the selector is disabled or the info window is already open.
 * Otherwise it raycasts against the zone layer and dispatches on the name of the object it hits. A
 * "round" hit flashes a marker, while "jedan" and numbered zones open the info window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZoneInfoSelector : MonoBehaviour {
    private static ZoneInfoSelector _instance;
    public static ZoneInfoSelector Instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    private void Awake()
    {
        _instance = this;
    }
    private void OnDestroy()
    {
        _instance = null;
    }

    public ZoneInfoWindowBhv zoneInfoWindow;
	
	public GameObject objRound;
	public GameObject objExitButton;
	
    private bool mEnabled = true;

    void Start()
    {
        EnableSelector();
    }

    public void EnableSelector()
    {
        mEnabled = true;
        this.GetComponent<Collider>().enabled = true;
    }
    
    public void DisableSelector()
    {
        if (zoneInfoWindow.IsOpened())
            zoneInfoWindow.Hide();

        mEnabled = false;
        // Turning off the collider together with mEnabled keeps the object from taking presses
        // while disabled.
        this.GetComponent<Collider>().enabled = false;
    }
	

	void OnPress(bool isPressed)
	{
        if (GameUIContext.HasUISequence())
            return;

        if (ChatSelectBhv.Instance != null && ChatSelectBhv.Instance.IsOpened())
			return;

		if (!mEnabled)
			return;
		
		// Only one zone can be inspected at a time, so the window must close before another press
		// counts.
		if (zoneInfoWindow.IsOpened())
		{
			return;
		}
		
		if (isPressed)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			int zoneLayerIdx = GameLayerIdx.ZoneMask;
            RaycastHit hit;
            // Only colliders on the zone layer mask, within 10000 units, are considered.
            if (Physics.Raycast(ray, out hit, 10000.0f, zoneLayerIdx )) 
			{
				GameObject objZone = hit.collider.gameObject;
				string name = objZone.name;
				if (name == "round" )
				{
					StartCoroutine(ShowRoundTip());
				}
				else if (name == "jedan")
				{
					ShowJedan();
				}
				else if (name == "7star")
				{
					Show7Star();
				}
				else
				{
					// Any other name must have two digits at index 4 and 5. For example "07" there
					// gives zone 7, and a shorter or non-numeric name makes int.Parse throw.
					int zoneId = int.Parse (name.Substring(4, 2));
					ShowInfo(zoneId);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{		
	}

	IEnumerator ShowRoundTip()
	{
		objRound.SetActive(true);
		
		// The marker stays visible for one second.
		yield return new WaitForSeconds(1.0f);
		objRound.SetActive(false);
	}
	
	private void ShowJedan()
	{
		if (zoneInfoWindow == null)
			return;
		
        ZoneInfo zoneInfo = GameContext.gameStage.GetRestZoneInfo();
		if (zoneInfo == null)
			return;

		// The touch effect is placed at the zone's select position before the window opens.
		zoneInfo.Add3DEffectInstantly("game/touch_select", enZoneEffectPos.SelectPos);

		zoneInfoWindow.zoneId = zoneInfo.mZoneId;
		zoneInfoWindow.Open();
	}

	private void Show7Star()
	{

	}
	
	private void ShowInfo(int zoneId)
	{
		if (zoneInfoWindow == null)
			return;
		
		// Pressing the zone whose id the window already holds does nothing.
		if (zoneInfoWindow.zoneId == zoneId)
			return;
		
        ZoneInfo zoneInfo = GameContext.gameStage.GetZoneInfo(zoneId);
		if (zoneInfo != null)
		{
		// The effect needs the zone info, but the window still opens with the id when it is
		// missing.
		zoneInfo.Add3DEffectInstantly("game/touch_select", enZoneEffectPos.SelectPos);
		}

		zoneInfoWindow.zoneId = zoneId;
		zoneInfoWindow.Open();
	}
	
	public void ShowExitButton()
	{
	}
	
	public void OnExitPressed()
	{
	}
}
