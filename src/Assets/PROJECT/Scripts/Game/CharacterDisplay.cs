/*
 * Shows one of several sprite variants for a player piece and dims it when it is not that player's
 * turn. SetColor has to run first: it picks the sprite and sets the base render queue that
 * SetActivate later raises or lowers.
 */
using UnityEngine;

public class CharacterDisplay : MonoBehaviour
{
	public MeshRenderer shadowMesh;
	public SpriteRenderer[] spRenderers;
	public GameObject charObj;
	public GameObject charDustObj;

	SpriteRenderer spCurrentRenderer;
	int mRenderQueue;

	static Color COLOR_ACTIVATE = new Color32(255, 255, 255, 255);
	static Color COLOR_DEACTIVATE = new Color32(255, 255, 255, 185);

	//활성화 비활성화 외에 조명, 세계관 등 Lock되지 않고 변하는 부분을 오버라이딩할 수 있도록 mRenderQueue 를 멤버변수화.
	public void SetColor(int seq)
	{
		// seq counts from 1, so seq 2 turns on spRenderers[1]; an out-of-range seq leaves no
		// sprite selected. The shadow draws one slot below the sprite.
		mRenderQueue = GameDefine.CHARACTER_RENDERQUEUE;

		if (spRenderers.Length > 0)
		{
			for (int i = 0; i < spRenderers.Length; i++)
			{
				if (i == seq - 1)
				{
					spRenderers[i].gameObject.SetActive(true);
					spRenderers[i].material.renderQueue = mRenderQueue;
					spCurrentRenderer = spRenderers[i];
					break;
				}
			}
		}
		if (shadowMesh == null) return;
		shadowMesh.material.renderQueue = mRenderQueue -1;
	}

	public void SetActivate(bool bActivate)
	{
		if (spCurrentRenderer == null) return;

		if (bActivate)
		{
			spCurrentRenderer.material.renderQueue = mRenderQueue;
			if (shadowMesh != null)
			{
				shadowMesh.material.renderQueue = mRenderQueue - 1;
			}
			spCurrentRenderer.color = COLOR_ACTIVATE;
			
		}
		else
		{
			// When inactive, both drop by 100 so active pieces draw over them, the shadow stays
			// one below the sprite, and alpha falls to 185 of 255.
			spCurrentRenderer.material.renderQueue = mRenderQueue - 100;
			if (shadowMesh != null)
			{
				shadowMesh.material.renderQueue = mRenderQueue - 101;
			}
			spCurrentRenderer.color = COLOR_DEACTIVATE;
			
		}
	}
}
