/*
 * Controls the chat selection panel, reached through a static Instance that Awake sets and
 * OnDestroy clears. OnChatClicked toggles the panel unless DisableSelector has turned it off;
 * DisableSelector also closes it. mOpened always changes together with the object's active state
 * in Open and Close.
 */
using UnityEngine;

public class ChatSelectBhv : MonoBehaviour
{
	private static ChatSelectBhv _instance;
	
	private bool mOpened;
	
	private bool mEnabled = true;
	
	public static ChatSelectBhv Instance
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
		// The most recently awakened panel becomes Instance.
		_instance = this;
	}
	
	private void OnDestroy()
	{
		_instance = null;
	}

    public void OnChatClicked()
    {
        // Clicks do nothing between DisableSelector and EnableSelector.
        if (!this.mEnabled)
        {
            return;
        }

        if (this.mOpened)
        {
            this.Close();
        }
        else
        {
            this.Open();
        }
    }

    public void OnChatSelectClose()
    {
        this.Close();
    }

    private void Open()
    {
        this.mOpened = true;
        base.gameObject.SetActive(true);
    }

    public bool IsOpened()
    {
        return this.mOpened;
    }

    public void Close()
    {
        this.mOpened = false;
        base.gameObject.SetActive(false);
    }
	
	public void EnableSelector()
	{
		this.mEnabled = true;
	}
	
	public void DisableSelector()
	{
		this.mEnabled = false;
		this.Close();
	}
	
	private void Update()
	{
		// Update runs only while this object is active, so the Android back key closes only an
		// open panel.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			this.Close();
		}
	}
}
