// Stand-in for UniWebView (onevcat) 2.x: the web view component; Load (or Reload) logs the url and then, with the frame's Invoke calls, finishes loading it as an empty page
// (no page can be had here), raising OnLoadComplete; it shows nothing, and no message, key or close event is ever raised.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate void ReceivedKeyCodeDelegate(UniWebView webView, int keyCode);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event ReceivedKeyCodeDelegate OnReceivedKeyCode;

	public UniWebViewEdgeInsets insets;

	string url;

	public void Load(string aUrl)
	{
		url = aUrl;
		Debug.Log("[UniWebView] Load " + url);
		Invoke("Loaded", 0f);
	}

	public void Reload()
	{
		Debug.Log("[UniWebView] Reload " + url);
		Invoke("Loaded", 0f);
	}

	void Loaded()
	{
		if (OnLoadComplete != null)
			OnLoadComplete(this, true, null);
	}

	public void SetShowSpinnerWhenLoading(bool show)
	{
	}

	public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
		Debug.Log("[UniWebView] Show " + url);
		if (finishAction != null)
			finishAction();
	}

	public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
		Debug.Log("[UniWebView] Hide " + url);
		if (finishAction != null)
			finishAction();
	}
}

public class UniWebViewMessage
{
	public string rawMessage;
	public string path;
	public System.Collections.Generic.Dictionary<string, string> args;
}

public class UniWebViewEdgeInsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}

public enum UniWebViewTransitionEdge
{
	None
}

public static class UniWebViewHelper
{
	public static int screenHeight { get { return Screen.height; } }

	public static int screenWidth { get { return Screen.width; } }
}
