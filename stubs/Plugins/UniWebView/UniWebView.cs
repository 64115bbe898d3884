// Stand-in for UniWebView (onevcat) 2.x: the web view component; Load (or Reload) logs the url and then, with the frame's Invoke calls, finishes loading it as an empty page
// (no page can be had here), raising OnLoadComplete; it shows nothing. While a page is shown, the phone's back key goes to it (TakeBackKey, which the player asks
// first) and is reported by OnReceivedKeyCode with Android's KEYCODE_BACK, 4; no message or close event is ever raised.
using System;
using System.Collections.Generic;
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
	static readonly List<UniWebView> shown = new List<UniWebView>();

	// the back key: taken by the page shown last, if any
	public static bool TakeBackKey()
	{
		var view = shown.FindLast(v => v);
		if (view == null) return false;
		if (view.OnReceivedKeyCode != null)
			view.OnReceivedKeyCode(view, 4);
		return true;
	}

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
		shown.Remove(this);
		shown.Add(this);
		if (finishAction != null)
			finishAction();
	}

	public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
		Debug.Log("[UniWebView] Hide " + url);
		shown.Remove(this);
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
