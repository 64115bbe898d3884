/*
 * Keeps an HP bar over a target. UpdateHP projects a point above the target through the main
 * camera's viewport into the camera that draws this layer, then scales the "hp" child to the HP
 * ratio. Update hides the bar DurableTime seconds after the last UpdateHP.
 */
using UnityEngine;

public class CreatureHP : MonoBehaviour
{
	public GameObject target;
	
	public float maxhp;
	
	public float curhp;
	
	private float mUpdateTime;
	
	public float DurableTime = 2f;
	
	private void Start()
	{
		this.UpdateHP();
		UISprite[] componentsInChildren = base.GetComponentsInChildren<UISprite>();
		UISprite[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			UISprite uISprite = array[i];
			// Every child sprite starts disabled.
			uISprite.enabled = false;
		}
	}
	
	public void UpdateHP()
	{
		this.mUpdateTime = Time.time;
		Camera main = Camera.main;
		Camera cameraForLayer = NGUITools.FindCameraForLayer(base.gameObject.layer);
		
		if (this.target != null)
		{
			Vector3 position = this.target.transform.position;
			// y becomes the target's scale y plus its collider height, so the target needs a
			// Collider.
			position.y = this.target.transform.lossyScale.y + this.target.GetComponent<Collider>().bounds.size.y;
			Vector3 position2 = cameraForLayer.ViewportToWorldPoint(main.WorldToViewportPoint(position));
			position2.z = 0f;
			base.transform.position = position2;
		}
		
		if (this.maxhp > 0f)
		{
			Transform transform = base.transform.Find("hp").transform;
			// The full width is 64, e.g. 30 of 60 HP gives 32. maxhp of 0 or less leaves the bar
			// unchanged.
			transform.localScale = new Vector3(64f * (this.curhp / this.maxhp), 8f, 1f);
		}
	}
	
	private void Update()
	{
		// The braceless camera check below governs the UpdateHP call. Because UpdateHP refreshes
		// mUpdateTime, the bar does not time out while the camera is moving.
		if (this.mUpdateTime + this.DurableTime < Time.time)
		{
			base.gameObject.SetActive(false);
		}

        //카메라가 움직일 때 hp도 움직여
        if(GameContext.cameraController != null && GameContext.cameraController.IsMoving())

		this.UpdateHP();
	}
}
