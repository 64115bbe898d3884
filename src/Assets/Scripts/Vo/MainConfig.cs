/*
 * Copies the values set in the Unity inspector into static fields in Awake, so other code can read
 * them without a reference to this object. Awake also builds the bundle name, the localization,
 * auth and resource URLs, and picks the language and font variant. Init starts RunStart, which
 * downloads a bundle number, forms PATCH_URL from it and only then starts account setup. RunStart
 * reads URLs that Awake sets, so it relies on Awake having run first.
 */
using UnityEngine;
using System.Collections;

public class MainConfig : SceneSingleton<MainConfig>
{
	public string bundlePrefix;

	public string authAddr;
	public int authPort;

	public bool useLocalServer;
	public static bool INAPP = false;
	public string packetGUID;
	public string buildGUID;

	public string urlPrefix;
	public string urlPrefixCached;

	public static string BUNDLE_NAME;
	public static string AUTH_ADDR;
	public static int AUTH_PORT;
	public static bool USE_LOCAL_SERVER;

	public static string PACKET_GUID;
	public static string BUILD_GUID;

	public static string PATCH_URL;
	public static string LOCALIZATION_URL;
	public static string RESOURCE_URL;
	public static string AUTH_URL;

	public static string[] VARIANT_LOCALIZE = new string[2];
	public static int DEFAULT_LOCALE;

	public static enMarketCode MARKET_CODE;
	public enMarketCode market = enMarketCode.PlayStore;

	public SystemLanguage locale;
	public static RollBundle BUNDLE_TYPE = RollBundle.HD;
	public RollBundle bundleType;
	public static bool CLEAN_CACHE = false;
	public bool cleancache = false;

	protected override void Awake()
	{
		// For example, prefix "game" and version "1.2.3" give "game_1_2_3".
		BUNDLE_NAME = string.Format("{0}_{1}", bundlePrefix, Application.version.Replace('.', '_'));

		AUTH_ADDR = authAddr;
		AUTH_PORT = authPort;

		USE_LOCAL_SERVER = useLocalServer;
		PACKET_GUID = packetGUID;
		BUILD_GUID = buildGUID;

		// urlPrefix must hold a {0} placeholder, for example "prefix/{0}/" becomes
		// "prefix/game_1_2_3/". The auth file name is appended directly, so it must also end with
		// a separator.
		string strLocalization = string.Format(urlPrefix, BUNDLE_NAME);

		LOCALIZATION_URL = strLocalization;
		AUTH_URL = string.Format("{0}auth_server_list.xml", strLocalization);
		RESOURCE_URL = string.Format(urlPrefixCached, BUNDLE_NAME);

		MARKET_CODE = market;

		BUNDLE_TYPE = bundleType;

		SystemLanguage selectedLang = SystemLanguage.English;
		
		// Mobile builds follow the device language; elsewhere the inspector locale is used.
		if (GameDefine.IsMobilePlatform())
		{
			selectedLang = Application.systemLanguage;
		}
		else
		{
			selectedLang = locale;
		}
		
		
		string LanguageName = GetLanguageName(selectedLang);
		// A language saved earlier under "selectedLanguage" overrides the detected one, while
		// DEFAULT_LOCALE below still records the detected language.
		string language = PlayerPrefs.GetString("selectedLanguage", LanguageName);
		// SetFontVariant reads BUNDLE_TYPE, so it must run after BUNDLE_TYPE is set above.
		SetFontVariant(language);
		DEFAULT_LOCALE = (int)(selectedLang);
		Localization.language = language;

		CLEAN_CACHE = cleancache;
	}

	protected override void Init()
	{
		base.Init();
		StartCoroutine(RunStart());
	}

	IEnumerator RunStart()
	{
		string strLocalFile = string.Format("{0}bundle_no.txt", LOCALIZATION_URL);

		using(WWW wwwLocal = new WWW(strLocalFile))
		{
			yield return wwwLocal;

			if (wwwLocal.error == null)
			{
				int nBundleNo = 1;
				// TryParse accepts surrounding whitespace such as a trailing newline; for text
				// that is not a number it sets nBundleNo to 0, giving RESOURCE_URL + "0/". Text
				// "7" gives RESOURCE_URL + "7/".
				int.TryParse(wwwLocal.text, out nBundleNo);

				PATCH_URL = string.Format("{0}{1}/", RESOURCE_URL, nBundleNo);
				
			}
			else
			{
				// If the download fails, bundle 1 is assumed.
				PATCH_URL = string.Format("{0}{1}/", RESOURCE_URL, 1);
			}
                // Runs in both branches, after PATCH_URL is set, so account setup can rely on it.
                AppSingleton<AccountSystem>.Instance.Init(null);
		}
	}

	/// <summary>
	/// Slot 0 gets the language code and slot 1 the resolution, for example Japanese on SD gives
	/// {"jp", "sd"}; unknown names fall back to "en".
	/// </summary>
	void SetFontVariant(string language)
	{
		switch (language)
		{
			case "Korean": VARIANT_LOCALIZE[0] = "kr"; break;
			case "Japanese": VARIANT_LOCALIZE[0] = "jp"; break;
			case "Chinese": VARIANT_LOCALIZE[0] = "cn"; break;
			case "Taiwanese": VARIANT_LOCALIZE[0] = "tw"; break;
			case "Indonesian": VARIANT_LOCALIZE[0] = "ina"; break;
			case "English":
			default:
				VARIANT_LOCALIZE[0] = "en"; break;
		}

		VARIANT_LOCALIZE[1] = "hd";

		if (BUNDLE_TYPE == RollBundle.SD)
		{
			VARIANT_LOCALIZE[1] = "sd";
		}

	}
	/// <summary>
	/// Any language not listed, including other Chinese variants, maps to "English".
	/// </summary>
	private string GetLanguageName(SystemLanguage selectedLang)
	{
		switch(selectedLang)
		{
			case SystemLanguage.Korean: return "Korean";
			case SystemLanguage.Japanese: return "Japanese";
			case SystemLanguage.ChineseSimplified: return "Chinese";
			case SystemLanguage.ChineseTraditional: return "Taiwanese";
			case SystemLanguage.Indonesian: return "Indonesian"; 
			case SystemLanguage.English:
			default:
				return "English";
		}
	}
}
