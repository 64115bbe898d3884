using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MainCamera에 적용됩니다.
/// 특정 위치에서 타겟을 바라보도록 합니다.
/// 카메라는 이동 타겟을 바라보고 있는데, 실제 게임오브젝트는 카메라의 높낮이와 거리에 따라 
/// 바라보는 방향에 있지 않고 카메라 위치에 있습니다.
/// </summary>
public class CameraController : MonoBehaviour
{
    private static CameraController _instance = null;

    public static CameraController Instance { get { return _instance; } set { _instance = value; } }
    /// <summary>
    /// 카메라 기준 타겟 위치입니다.
    /// </summary>
	public GameObject m_objCameraPos;

    /// <summary>
    /// 씬에 배치되는 카메라 타겟입니다.
    /// </summary>
	public GameObject m_objCameraTarget;

    public Camera mainCam;

    private GameObject mTarget;
    private bool mMoving;
    private bool mTargetZone;
	
	private float accumtime;
	
	private Vector3 m_vCurrentPos = Vector3.zero;	// 게임오브젝트의 현재 카메라 위치.
	public Vector3 m_vDistance = Vector3.zero;		// 타겟과 게임오브젝트의 위치 차이.

	public float ZoomSize = 140;
	public float ZoneZoomSize = 90;
	public float duration = 3f;		// 카메라가 이동하는 시간.
    public float factor = 1f;

	// 기본 카메라 사이즈. 카메라 조절에 따라 조정 필요.
	public float DefaultOrthoSize = 185f;
    
    public Rect rect = new Rect(-130,-400,260,280);
    private List<ICameraUpdatable> mUpdateControls = new List<ICameraUpdatable>();

	void Awake () {
        Instance = this;
	}
    private void OnDestroy()
    {
        Instance = null;
    }
	
	void Start () 
	{
        GameContext.cameraController = this;

		if( m_objCameraPos != null &&
			m_objCameraTarget != null )
		{
			// 씬 시작 시 게임오브젝트의 현 카메라 위치를 체크합니다.
			m_vCurrentPos = m_objCameraPos.transform.position;
		}
        
        mainCam.orthographicSize = DefaultOrthoSize * factor;
	}

    public void SetTarget(GameObject obj, bool bZone = false)
    {
        if (mTarget != obj)
            mMoving = true;

        mTarget = obj;
        mTargetZone = bZone;

		if( mTarget != null )
		{
			m_vDistance = m_vCurrentPos - mTarget.transform.position;
		}
		accumtime=0;
    }
    public void AddUpdateControls(ICameraUpdatable obj)
    {
        mUpdateControls.Add(obj);
    }
    public void RemoveUpdatControls(ICameraUpdatable obj)
    {
        mUpdateControls.Remove(obj);
    }
    public bool IsMoving()
    {
        return mMoving;
    }

	void LateUpdate () 
	{
		accumtime += Time.deltaTime;
		float val = accumtime / duration;

        if (mTarget != null)
        {
            transform.position = Vector3.Lerp(transform.position, CalculateInversePosition(mTarget), val);
            if (mTargetZone)
            {
                mainCam.orthographicSize = Mathf.Lerp(mainCam.orthographicSize, ZoneZoomSize * factor, val);
            }
            else
                mainCam.orthographicSize = Mathf.Lerp(mainCam.orthographicSize, ZoomSize * factor, val);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, Vector3.zero, val);	
            mainCam.orthographicSize = Mathf.Lerp( mainCam.orthographicSize, DefaultOrthoSize * factor, val );
        }

        if (!mTargetZone)
        {
            Vector3 vec = transform.position;
            if (vec.x < rect.xMin)
                vec.x = rect.xMin;
            else if (vec.x > rect.xMax)
                vec.x = rect.xMax;
            if (vec.z < rect.yMin)
                vec.z = rect.yMin;
            else if (vec.z > rect.yMax)
                vec.z = rect.yMax;

            transform.position = vec;
        }

        if (val >= 1)
            mMoving = false;

        if(mMoving)
        {
            foreach (ICameraUpdatable obj in mUpdateControls)
            {
                obj.UpdateCamera();
            }
        }
	}

	/// <summary>
	/// 원래 카메라 시야에서 target을 바라본 후, 카메라를 원래위치로 되돌렸을 때의 위치.
	/// </summary>
	/// <returns>The inverse position.</returns>
	public Vector3 CalculateInversePosition( GameObject target )
	{
		Vector3 invVec = m_objCameraTarget.transform.position - m_objCameraPos.transform.position;
		return target.transform.position -invVec;
	}

	/// <summary>
	/// 부드럽게 카메라를 줌인 합니다.
	/// </summary>
	/// <param name="orthoSize">카메라의 orthoSize 값. 클수록 여러지형이 보여집니다.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="target">Target.</param>
	protected IEnumerator SmoothZoom_Coroutine(float orthoSize, float duration, GameObject target)
	{
		yield return 0;
	}
}
