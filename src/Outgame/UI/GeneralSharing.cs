/*
 * Shares text, or text with a screenshot, by calling methods on the current Android activity; on
 * other platforms both calls do nothing. For the image, the screen is written as a PNG to
 * persistent data, overwriting the same file each time. The texture is then destroyed, and the
 * file path is passed to the activity.
 */
using System.IO;
using UnityEngine;

public class GeneralSharing : MonoBehaviour
{
	const string SHARE_IMAGE_FILE = "share.png";

	public void OnShareSimpleText(string msg)
	{
		AndroidJavaObject activity = GetActivity();
		if (activity != null)
		{
			activity.Call("ShareText", msg);
		}
	}

	public void OnShareTextWithImage(string msg)
	{
		AndroidJavaObject activity = GetActivity();
		if (activity == null)
			return;

		Texture2D texture = Util.TakeScreenTexture();
		string path = Path.Combine(Application.persistentDataPath, SHARE_IMAGE_FILE);
		File.WriteAllBytes(path, texture.EncodeToPNG());
		Destroy(texture);

		activity.Call("ShareTextWithImage", msg, path);
	}

	AndroidJavaObject GetActivity()
	{
		if (Application.platform != RuntimePlatform.Android)
			return null;

		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		return playerClass.GetStatic<AndroidJavaObject>("currentActivity");
	}
}
