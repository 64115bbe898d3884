using UnityEngine;

public class EventCoinDisplay : MonoBehaviour {
	public SpriteRenderer spRenderer;

	// Use this for initialization
	void Start () {
		if (spRenderer != null)
		{
			spRenderer.material.renderQueue = GameDefine.CHARACTER_RENDERQUEUE - 10;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
