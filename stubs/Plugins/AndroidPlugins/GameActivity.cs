// Stand-in for the clipboard and share methods of the game's Android activity (CopyText, PasteText, ShareText, ShareTextWithImage on UnityPlayer.currentActivity): the phone's clipboard starts empty and keeps what is copied; a share is logged, no share sheet opens.
using UnityEngine;

public static class GameActivity
{
	public static string Clipboard = string.Empty;

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void RegisterOnActivity()
	{
		AndroidJavaObject.RegisterJavaMethod("com.unity3d.player.UnityPlayer", "currentActivity", "CopyText", args =>
		{
			Clipboard = (string)args[0];
			Debug.Log("[Activity] CopyText " + Clipboard);
			return null;
		});
		AndroidJavaObject.RegisterJavaMethod("com.unity3d.player.UnityPlayer", "currentActivity", "PasteText", args => Clipboard);
		AndroidJavaObject.RegisterJavaMethod("com.unity3d.player.UnityPlayer", "currentActivity", "ShareText", args =>
		{
			Debug.Log("[Activity] ShareText " + args[0]);
			return null;
		});
		AndroidJavaObject.RegisterJavaMethod("com.unity3d.player.UnityPlayer", "currentActivity", "ShareTextWithImage", args =>
		{
			Debug.Log("[Activity] ShareTextWithImage " + args[0] + " " + args[1]);
			return null;
		});
	}
}
