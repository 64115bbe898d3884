using UnityEngine;

public class LobbyRightView : MonoBehaviour {

    public GameObject[] buttons;

	// Use this for initialization
	void Start () {
        // 해상도가 작아서 버튼 위치를 화면 왼쪽에 가리지 않도록 이동
        // - iphone 5
        // - lg g4
        // - ipad
        if ((float)Screen.height / (float)Screen.width == 3f / 4f   // 4:3 (iPad)
            ||
            (float)Screen.width / (float)Screen.height == 3f / 2f)  // 3:2 (iPhone5, g4)
        {
            foreach (var button in buttons)
            {
                float x = -48;
                var pos = button.transform.localPosition;
                pos.x = x;
                button.transform.localPosition = pos;
            }
        }
	}
}
