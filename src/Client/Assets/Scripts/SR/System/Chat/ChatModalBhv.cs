using UnityEngine;

public class ChatModalBhv : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        AppSingleton<ChatSystem>.Instance.CloseChatWindow();
    }
}
