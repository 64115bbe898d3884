/*
 * Shows a status message above a target, with three dots that light up in turn. Its position comes
 * from the target's world position converted to GUI space, plus an offset. It registers with
 * CameraController, so UpdateCamera moves it whenever the camera updates. OpenStatus(str) keeps it
 * open until CloseStatus. The timed overload closes it after nTime milliseconds and also
 * repositions it every frame.
 */
using UnityEngine;

public class CharStatusBhv : MonoBehaviour, ICameraUpdatable
{
	public GameObject target;
	
	public string msg;
	
	public Vector3 vAboveChar = new Vector3(0f, 60f, 0f);
	
	public float upperLimitValue = 228f;
	
	private bool mInitialized;
	
	public UISprite[] dots;
	
	public UILabel desc;
	
	private float accumtime;

    // 계속 포지션을 업데이트 해야 하는 경우 false
    private bool bForcelyFollow = true;
	
	private void OnEnable()
	{
	}
	
	private void Start()
	{
		if (CameraController.Instance != null)
		{
			CameraController.Instance.AddUpdateControls(this);
		}
		
		UISprite[] array = this.dots;
		for (int i = 0; i < array.Length; i++)
		{
			UISprite uISprite = array[i];
			// All dots start gray, and Update lights one at a time.
			uISprite.color = Color.gray;
		}
	}
	
	private void OnDestroy()
	{
		if (CameraController.Instance != null)
		{
			CameraController.Instance.RemoveUpdatControls(this);
		}
	}

    public void OpenStatus(string str)
    {
        this.msg = str;
        this.bForcelyFollow = true;
        this.Reload();

        base.gameObject.SetActive(true);
        this.accumtime = 0f;
    }

    public void OpenStatus(string str, int nTime)
    {
        this.msg = str;
        this.bForcelyFollow = false;
        this.Reload();

        base.gameObject.SetActive(true);
        this.accumtime = 0f;

        // nTime is in milliseconds, e.g. 2500 closes after 2.5 seconds.
        this.Invoke("CloseStatus", ((float)nTime / 1000f));
    }

    public void CloseStatus()
    {
        base.gameObject.SetActive(false);
    }
	
	private void Reload()
	{
		if (!this.mInitialized)
		{
			this.mInitialized = true;
		}
		
		this.desc.text = this.msg;
		this.ReloadPosition(); //로드할때는 무조건 포지션을 업데이트해서 따라가기 위해 한번 해줘야 함
	}
	
	private void ReloadPosition()
	{
		base.transform.position = Util.GuiPosFromWorldPos(this.target.transform.position);
		// The offset (60 units up by default) is added in local space after the world-to-GUI
		// conversion.
		base.transform.localPosition += this.vAboveChar;

		// Clamps the local y so the label never rises above upperLimitValue (228 by default).
		if (base.transform.localPosition.y > upperLimitValue)
		{
			Vector3 v = base.transform.localPosition;
			v.y = upperLimitValue;
			base.transform.localPosition = v;
		}
	}
	
	public void UpdateCamera()
	{
		// Only repositions while visible.
		if (base.gameObject.activeInHierarchy)
		{
			this.ReloadPosition();
		}
	}
	
	private void Update()
	{
		this.accumtime += Time.deltaTime;
		
		// accumtime*2 % 3 lies in [0,3), and rounding can give 3, which wraps to 0; e.g. 0.6 s
		// gives 1.2, so dot 1, and 1.4 s gives 2.8, which rounds to 3 and then becomes 0, so the
		// lit dot advances about every half second.
		int num = Mathf.RoundToInt(this.accumtime * 2f % 3f);
		if (num == 3)
		{
			num = 0;
		}
		
		// Expects dots to hold at least three sprites.
		for (int i = 0; i < 3; i++)
		{
			if (num == i)
			{
				this.dots[i].color = Color.white;
			}
			else
			{
				this.dots[i].color = Color.gray;
			}
		}

        //포지션 계속 업데이트 
        if (this.bForcelyFollow == false)
        {
            this.ReloadPosition();
        }	
	}
}
