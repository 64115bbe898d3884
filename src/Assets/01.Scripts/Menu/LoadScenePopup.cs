/*
 * A loading screen covers a scene switch to either the game stage or the main lobby. On open it
 * picks a background and a status text, starts the async load, and subscribes to sceneLoaded. The
 * progress bar fills to 0.5 by tween, and Update then maps the load's progress onto the second
 * half. When the new scene arrives, its UICameras are disabled and the background fades. The popup
 * then closes, which re-enables those cameras and unsubscribes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class LoadScenePopup : BasePopup<LoadScenePopup>
{
    [Header("[ Tip & Bg ]")]
    public Text         tip;
    public Text         status;
    public Image        progress;
    public RawImage[]   backgrounds;
    public Texture[]	backgroundTextures;

    /// <summary>
    /// The entries are paired by index with backgroundTextures. Index 1 also switches the tip to
    /// white text.
    /// </summary>
    private readonly Vector2[] backgroundSizes = new Vector2[] { new Vector2(1280, 865), new Vector2(1280, 720) };

    private bool        bLoadGame;
    /// <summary>
    /// Holds the cameras disabled in OnSceneWasLoaded so that OnClose can re-enable exactly those.
    /// </summary>
    private UICamera[]  uiCameras = new UICamera[0];
    private RawImage    bgSelected = null;
    private AsyncOperation _asyncOp = null;

    /// <summary>
    /// Does nothing if no popup instance exists.
    /// </summary>
    public static void OpenGame()
    {
        if (_popup != null)
        {
            _popup.bLoadGame = true;
            _popup.OpenPopup();
        }
    }

    public static void OpenLobby()
    {
        if (_popup != null)
        {
            _popup.bLoadGame = false;
            _popup.OpenPopup();
        }
    }

    protected override void OnOpen()
    {
        SceneManager.sceneLoaded += OnSceneWasLoaded;

        tip.text = Localization.GetTitleTip();

        if(backgroundTextures.Length > 0 && backgroundSizes.Length > 0)
        {
			// idx indexes both arrays, so the range is capped at the shorter one. With two sizes,
			// at most the first two textures are used.
			int idx = Util.RandInt(Mathf.Min(backgroundTextures.Length, backgroundSizes.Length));
            Texture tex = backgroundTextures[idx];
			for (int i = 0; i < backgrounds.Length; i++)
			{
				backgrounds[i].texture = tex;
				backgrounds[i].rectTransform.sizeDelta = backgroundSizes[idx];
			}

			if (idx == 1)
			{
				tip.color = Color.white;
			}
			else
			{
				tip.color = Color.black ;
			}
		}

		// Priority order: the create-character flag comes first and is cleared here so it shows
		// only once, then intrude, then game, then lobby.
		if (AppSingleton<AccountSystem>.Instance.IsCreateChar)
		{
			AppSingleton<AccountSystem>.Instance.IsCreateChar = false;
			status.text = Localization.Get("oui_loading_game_tutorial");
		}
		else if (AppSingleton<AccountSystem>.Instance.IsIntrudeGame)
		{
			status.text = Localization.Get("oui_loading_game_intrude");
		}
		else if (bLoadGame)
        {
            status.text = Localization.Get("oui_loading_game_normal");
        }
        else
        {
            status.text = Localization.Get("oui_loading_lobby");
        }

        progress.fillAmount = 0.0f;

        // Clears any previous operation so Update does not drive the bar until the new load
        // starts.
        _asyncOp = null;
        
        bgSelected = backgrounds[Util.RandInt(backgrounds.Length)];

        // A duration of 0 makes the chosen background fully opaque at once.
        bgSelected.DOFade(1f, 0f);

        StartCoroutine(RunLoadLevelAsync());
    }

    protected override void OnClose()
    {
        for (int i = 0; i < uiCameras.Length; i++)
        {
            uiCameras[i].enabled = true;
        }

        SceneManager.sceneLoaded -= OnSceneWasLoaded;
    }

    System.Collections.IEnumerator RunLoadLevelAsync()
    {
        if (bLoadGame)
        {
            // The asset coroutine runs on its own. The scene load starts after the fixed 1-second
            // wait whether or not it has finished.
            StartCoroutine(AppSingleton<AccountSystem>.Instance.LoadGameAsset());

            progress.DOFillAmount(0.5f, 1f);

            yield return new WaitForSeconds(1f);

            _asyncOp = SceneManager.LoadSceneAsync("game_stage");
        }
        else
        {
            progress.DOFillAmount(0.5f, 0.2f);

            yield return new WaitForSeconds(0.2f);

            _asyncOp = SceneManager.LoadSceneAsync("main_lobby");
        }
    }

    private void Update()
    {
        if (_asyncOp != null)
        {
            // Maps load progress into the 0.5 to 1 range. For example, 0.6 gives 0.5 + 0.3 = 0.8.
            progress.fillAmount = 0.5f + _asyncOp.progress / 2;
        }
    }

    private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        // Cameras found here belong to the newly loaded scene. They stay disabled until OnClose.
        uiCameras = FindObjectsOfType<UICamera>();
        for (int i = 0; i < uiCameras.Length; i++)
        {
            uiCameras[i].enabled = false;
        }

        if (bgSelected != null)
		{
			// The popup closes only after the background has faded to 0.2 alpha over 0.5 seconds.
			bgSelected.DOFade(0.2f, 0.5f).OnComplete(() =>
			{
                ClosePopup();
            });
		}
		else
		{
			ClosePopup();
		}
	}
}
