// Stand-in for the Android deep-link plug-in (AndroidDeepLink): the app is never opened through a link, so every query value is empty.
public static class AndroidDeepLink
{
	public static string GetValueInString(string key)
	{
		return string.Empty;
	}
}
