/*
 * Static helpers used across the game: random numbers, sounds and particle effects loaded from
 * Resources, parenting of instantiated objects, NGUI button and tween control, localized money and
 * time strings, chat token replacement, and a few string, color, path and size conversions. The
 * only state kept between calls is the shared System.Random field, which RandInt and the three
 * sound pickers draw from. The sound and effect helpers follow one path: Resources.Load,
 * Instantiate, pick or configure components, then Destroy after a duration. The looping sound,
 * PlayEffect and PlayBuffEffect instead return the live object without scheduling its destruction,
 * so the caller must destroy it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Security.Cryptography;

public class Util
{
    /// <summary>
    /// One generator shared by every RandInt overload and by the sound pickers, so calls made in
    /// the same frame draw successive values rather than repeating a seed.
    /// </summary>
    public static System.Random random = new System.Random();

    /// <summary>
    /// Returns a value from 0 up to but not including int.MaxValue; because it is never negative,
    /// the modulo in the sound helpers always gives a valid index.
    /// </summary>
    public static int RandInt()
    {
        return random.Next();
    }
    /// <summary>
    /// The maximum is exclusive, so RandInt(3) returns 0, 1 or 2.
    /// </summary>
    public static int RandInt(int maximum)
    {
        return random.Next(maximum);
    }
    /// <summary>
    /// The minimum is inclusive and the maximum exclusive, so RandInt(1, 4) returns 1, 2 or 3.
    /// </summary>
    public static int RandInt(int minimum, int maximum)
    {
        return random.Next(minimum, maximum);
    }

    /// <summary>
    /// Unlike RandInt, this uses Unity's generator, whose value lies in 0..1 with both ends
    /// included.
    /// </summary>
    public static float RandFloat()
    {
        return UnityEngine.Random.value;
    }
    public static float RandFloat(float maximum)
    {
        return UnityEngine.Random.value * maximum;
    }
    /// <summary>
    /// Scales the 0..1 value into the range; for example, value 0.5 with minimum 2 and maximum 6
    /// gives 0.5 * 4 + 2 = 4.
    /// </summary>
    public static float RandFloat(float minimum, float maximum)
    {
        return UnityEngine.Random.value * (maximum - minimum) + minimum;
    }

    /// <summary>
    /// Spawns the named Resources prefab at vPos, plays one of its AudioSources chosen at random,
    /// and destroys the instance once that clip's length has passed. Returns false when the
    /// resource or its AudioSources are absent.
    /// </summary>
    public static bool PlaySound(string strName, Vector3 vPos)
    {
        UnityEngine.Object resourceObj = Resources.Load(strName);
        if (resourceObj == null)
        {
            Debug.Log(string.Format("Play2DSound failed. {0} file missing", strName));
            return false;
        }

        var createObj = UnityEngine.Object.Instantiate(resourceObj, vPos, Quaternion.identity) as GameObject;
        var sources = createObj.GetComponents<AudioSource>();
        AudioSource source = null;
        // Without an AudioSource there is nothing to time the destruction by, so the instance is
        // removed at once.
        if (sources.Length == 0)
        {
            UnityEngine.Object.Destroy(createObj);
            return false;
        }
        // With three AudioSources on the prefab, a draw of 10 gives index 10 % 3 = 1, so prefabs
        // can carry variants of one sound.
        int ISource = Util.RandInt() % sources.Length;
        source = sources[ISource];
        source.Play();
        // The delay equals the clip length, so the object lives exactly as long as one playback of
        // the chosen clip.
        UnityEngine.Object.Destroy(createObj, source.clip.length);
        return true;
    }

    /// <summary>
    /// Same flow as PlaySound but spawned at the world origin, for sounds whose position does not
    /// matter.
    /// </summary>
    public static bool Play2DSound(string strName)
    {
        UnityEngine.Object resourceObj = Resources.Load(strName);
        if (resourceObj == null)
        {
            Debug.Log(string.Format("Play2DSound failed. {0} file missing", strName));
            return false;
        }

        var obj = UnityEngine.Object.Instantiate(resourceObj, Vector3.zero, Quaternion.identity) as GameObject;
        var sources = obj.GetComponents<AudioSource>();
        AudioSource source = null;
        if (sources.Length == 0)
        {
            UnityEngine.Object.Destroy(obj);
            return false;
        }
        int ISource = Util.RandInt() % sources.Length;
        source = sources[ISource];
        source.Play();
        UnityEngine.Object.Destroy(obj, source.clip.length);
        return true;
    }

    /// <summary>
    /// Loops the chosen source and returns the instance without scheduling a Destroy; the caller
    /// owns it and must destroy it to stop the sound. Returns null on a missing resource or a
    /// prefab without AudioSources.
    /// </summary>
    public static GameObject Play2DSoundLoop(string strName)
    {
        UnityEngine.Object resourceObj = Resources.Load(strName);
        if (resourceObj == null)
        {
            Debug.Log(string.Format("Play2DSound failed. {0} file missing", strName));
            return null;
        }

        var obj = UnityEngine.Object.Instantiate(resourceObj, Vector3.zero, Quaternion.identity) as GameObject;
        var sources = obj.GetComponents<AudioSource>();
        AudioSource source = null;
        if (sources.Length == 0)
        {
            UnityEngine.Object.Destroy(obj);
            return null;
        }
        int ISource = Util.RandInt() % sources.Length;
        source = sources[ISource];
        source.loop = true;
        source.Play();
        return obj;
    }

    // 섞을 배열
    public static void Shuffle(ArrayList source)
    {
        System.Random random = new System.Random();
        for (int i = source.Count - 1; i > 0; i--)
        {
            int k = random.Next(i + 1);
            var value = source[i];
            source[i] = source[k];
            source[k] = value;
        }
    }
    /// <summary>
    /// Same in-place shuffle for any IList, including arrays and List&lt;T&gt;; a read-only or
    /// fixed list would fail on the assignment.
    /// </summary>
    public static void Shuffle(IList source)
    {
        System.Random random = new System.Random();
        for (int i = source.Count - 1; i > 0; i--)
        {
            int k = random.Next(i + 1);
            var value = source[i];
            source[i] = source[k];
            source[k] = value;
        }
    }

    /// <summary>
    /// Red and Blue map to each other; any other value, including None, yields None.
    /// </summary>
    public static Team GetOppositeTeam(Team team)
    {
        switch (team)
        {
            case Team.Red:
                return Team.Blue;
            case Team.Blue:
                return Team.Red;
        }

        return Team.None;
    }

    /// <summary>
    /// Depth-first, pre-order search that includes the starting transform itself. The first match
    /// in child order wins, so with duplicate names the shallower or earlier sibling branch is
    /// returned.
    /// </summary>
    public static Transform FindChildTransform(Transform transform, string name)
    {
        if (transform.name == name)
        {
            return transform;
        }
        foreach (Transform child in transform)
        {
            var findTransform = FindChildTransform(child, name);
            if (findTransform != null)
            {
                return findTransform;
            }
        }

        // nothing found, search ends
        return null;
    }

    /// <summary>
    /// Returns the path without the Resources directory and extension from a full path to a prefab.
    /// E.g "Assets/Resoruces/Prefabs/Hud_new.prefab" = "Prefabs/Hud_new".
    /// </summary>
    public static string PathToPrefabName(string strPath)
    {
        // An empty path is returned as is; a null path would throw on Length.
        if (strPath.Length <= 0)
        {
            return strPath;
        }

        int startIdx = 0;
        int endIdx = strPath.Length;

        // Backslashes become slashes first, so ".\Prefabs\Hud.prefab" hits the "./" prefix check
        // too.
        strPath = strPath.Replace('\\', '/');
        if (strPath.StartsWith("./"))
        {
            startIdx = 2;
        }
        else if (strPath.StartsWith("/"))
        {
            startIdx = 1;
        }

        int lastIdx = strPath.LastIndexOf('.');
        if (lastIdx >= 0)
        {
            endIdx = lastIdx;
        }

        return strPath.Substring(startIdx, endIdx - startIdx);
    }


    /// <summary>
    /// ItemDrop.type와 ItemDrop.subType을 보고 클래스 이름을 구함.
    /// ClassName은 Type + SubType로 만드는 게 Rule
    /// </summary>
    public static string ItemTypeToClassName(string strType, string strSubType)
    {
        // Each part is normalized separately, so ("weapon", "SWORD") becomes "Weapon" + "Sword" =
        // "WeaponSword".
        strType = ToFirstUpperCase(strType);
        strSubType = ToFirstUpperCase(strSubType);

        return strType + strSubType;
    }
    /// <summary>
    /// Lowercases everything, then capitalizes only the first character, so "iTEM" becomes "Item".
    /// Null or empty input is returned unchanged.
    /// </summary>
    public static string ToFirstUpperCase(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        str = str.ToLower();
        return Char.ToUpper(str[0]) + str.Substring(1);
    }

    // 전체 화면 텍스처 만들기.
    public static Texture2D TakeScreenTexture()
    {
        RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        Camera.main.targetTexture = renderTexture;
        Texture2D texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        Camera.main.Render();
        RenderTexture.active = renderTexture;
        texture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // Apply uploads the pixels read on the CPU side to the GPU so the texture can be drawn.
        texture2D.Apply();

        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(renderTexture);
        return texture2D;
    }

    // MainCamera의 World 공간 위치를 UIRoot의 Canvas 공간 위치로 계산한다.
    public static Vector3 GuiPosFromWorldPos(Vector3 targetPos)
    {
        // Both cameras share the 0..1 viewport space, so a world point is taken to main-camera
        // viewport coordinates and back out through the UI camera held by GameContext.cameraObj.
        Camera mainCamera = Camera.main;
        Camera CameraO = GameContext.cameraObj.GetComponent<Camera>();

        var pos = CameraO.ViewportToWorldPoint(mainCamera.WorldToViewportPoint(targetPos));
        // z is flattened so the result sits on the UI plane rather than at the depth the viewport
        // conversion produced.
        pos.z = 0.0f;
        return pos;
    }

    //! 시간 표시...
    public static void GetTimeString(float fElapsed, out string strFormat)
    {
        // For 125.7 seconds, min = 2 and sec = 125 - 120 = 5, giving "0205" with no separator
        // between the two-digit fields.
        int min = (int)(fElapsed / 60.0f);
        int sec = (int)fElapsed - min * 60;
        strFormat = string.Format("{0:00}{1:00}", min, sec);
    }
    // 이게 원형
    public static void GetTimeString(float fElapsed, out string strMin, out string strSec)
    {
        // Same split as the overload above, returned as separate zero-padded strings, for example
        // "02" and "05".
        int min = (int)(fElapsed / 60.0f);
        int sec = (int)fElapsed - min * 60;
        strMin = string.Format("{0:00}", min);
        strSec = string.Format("{0:00}", sec);
    }


    /// <summary>
    /// The lower bound is checked first, so if fMin exceeds fMax a value below fMin returns fMin.
    /// </summary>
    public static float ClipValue(float fMin, float fMax, float fValue)
    {
        if (fValue < fMin)
        {
            return fMin;
        }
        if (fValue > fMax)
        {
            return fMax;
        }
        return fValue;
    }

    /// <summary>
    /// Sends to every active GameObject found in the scene, scanning all of them on each call;
    /// DontRequireReceiver keeps objects without the method from logging errors.
    /// </summary>
    public static void BroadcastMessage(string methodName)
    {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        foreach (UnityEngine.Object obj in objects)
        {
            GameObject go = obj as GameObject;
            if (go)
                go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Same scan as above, passing one argument to each receiver.
    /// </summary>
    public static void BroadcastMessage(string methodName, object value)
    {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        foreach (UnityEngine.Object obj in objects)
        {
            GameObject go = obj as GameObject;
            if (go)
                go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    //! 실제 Widge화 시킨 후 Parent로 넣음.
    public static GameObject AddChildWithLocalPosition(GameObject parent, GameObject child)
    {
        // Local position and scale are read before reparenting because assigning parent keeps the
        // world transform and would otherwise change them; they are restored afterwards, and
        // rotation is reset to identity. Only the root's layer is copied from the parent, not the
        // children's. If parent is null the clone is still created, but left unparented.
        GameObject childObj = UnityEngine.Object.Instantiate(child) as GameObject;
        if (childObj != null && parent != null)
        {
            Transform transChild = childObj.transform;
            Vector3 v = transChild.localPosition;
            Vector3 s = transChild.localScale;

            transChild.parent = parent.transform;
            transChild.localPosition = v;
            transChild.localRotation = Quaternion.identity;
            transChild.localScale = s;
            childObj.layer = parent.layer;
        }
        return childObj;
    }

    //! 실제 Widge화 시킨 후 Parent로 넣음. with local transform property
    public static GameObject AddChildLocal(GameObject parent, GameObject child)
    {
        // Same as AddChildWithLocalPosition but also restores the prefab's own local rotation
        // instead of resetting it. Instantiate throws ArgumentException when child is null, which
        // PlayBuffEffect relies on.
        GameObject childObj = UnityEngine.Object.Instantiate(child) as GameObject;
        if (childObj != null && parent != null)
        {
            Transform transChild = childObj.transform;
            Vector3 v = transChild.localPosition;
            Vector3 s = transChild.localScale;
            Quaternion r = transChild.localRotation;

            transChild.parent = parent.transform;
            transChild.localPosition = v;
            transChild.localRotation = r;
            transChild.localScale = s;
            childObj.layer = parent.layer;
        }
        return childObj;
    }

    //! 실제 Widge화 시킨 후 Parent로 넣음.
    public static GameObject AddChildInstantiate(GameObject parent, GameObject child)
    {
        // Does not clone: it reparents the object passed in and keeps its local position and
        // scale, with rotation reset. It returns the same reference.
        if (child != null && parent != null)
        {
            Transform transChild = child.transform;
            Vector3 v = transChild.localPosition;
            Vector3 s = transChild.localScale;

            transChild.parent = parent.transform;
            transChild.localPosition = v;
            transChild.localRotation = Quaternion.identity;
            transChild.localScale = s;
            child.layer = parent.layer;
        }
        return child;
    }

    /// <summary>
    /// Plays a prefab at pos and destroys it after the root ParticleSystem's main duration, or
    /// after 3 seconds when the root has none. Returns that delay so callers can time follow-up
    /// actions.
    /// </summary>
    public static float PlayEffectOnce(string path, Vector3 pos)
    {
        GameObject effect_instanse = UnityEngine.Object.Instantiate(Resources.Load(path) as GameObject, pos, Quaternion.identity);

        ParticleSystem particle = effect_instanse.GetComponent<ParticleSystem>();
        float duration = 3.0f;

        if (particle != null)
        {
            duration = particle.main.duration;
        }
        UnityEngine.Object.Destroy(effect_instanse, duration);

        return duration;
    }

    /// <summary>
    /// Parents the effect under parent with its prefab-local transform, then applies the same
    /// duration rule as the overload above.
    /// </summary>
    public static float PlayEffectOnce(GameObject parent, string path)
    {
        GameObject effect_instanse = AddChildLocal(parent, Resources.Load(path) as GameObject);
        ParticleSystem particle = effect_instanse.GetComponent<ParticleSystem>();
        float duration = 3.0f;

        if (particle != null)
        {
            duration = particle.main.duration;
        }
        UnityEngine.Object.Destroy(effect_instanse, duration);

        return duration;
    }


    // small patch: sendPlayEffectMessage가 호출 안 되도록 하기위해 예외상황에 대해 리턴 NULL을 준다.
    public static GameObject PlayBuffEffect(GameObject parent, string path)
    {
        // Instantiate throws ArgumentException when Resources.Load finds no GameObject at path;
        // catching it logs the path and returns null instead of propagating.
        GameObject effect_instanse = null;
        try
        {
            effect_instanse = AddChildLocal(parent, Resources.Load(path) as GameObject);
        }
        catch (ArgumentException e)
        {
            effect_instanse = null;
            Debug.LogError (string.Format("{0}: {1}", path, e.Message));
        }

        return effect_instanse;
    }

    /// <summary>
    /// Sets the render queue on each child particle renderer's material and always destroys the
    /// effect after 3 seconds, whatever the particle duration. The returned object is valid only
    /// until then.
    /// </summary>
    public static GameObject PlayEffectRenderQueue(GameObject parent, string path, int renderQueue)
    {
        GameObject effect_instanse = AddChildLocal(parent, Resources.Load(path) as GameObject);

        ParticleSystem[] particle = effect_instanse.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in particle)
        {
            // Reading Renderer.material gives the renderer its own material instance, so the queue
            // change does not alter the shared asset used by other objects.
            p.GetComponent<Renderer>().material.renderQueue = renderQueue;
        }

        float duration = 3.0f;
        UnityEngine.Object.Destroy(effect_instanse, duration);

        return effect_instanse;
    }

    /// <summary>
    /// World-position variant of the render-queue effect; returns the fixed 3-second lifetime
    /// rather than the object.
    /// </summary>
    public static float PlayEffectRenderQueue(string path, Vector3 pos, int renderQueue)
    {
        GameObject effect_instanse = UnityEngine.Object.Instantiate(Resources.Load(path) as GameObject, pos, Quaternion.identity);

        ParticleSystem[] particle = effect_instanse.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in particle)
        {
            p.GetComponent<Renderer>().material.renderQueue = renderQueue;
        }

        float duration = 3.0f;
        UnityEngine.Object.Destroy(effect_instanse, duration);

        return duration;
    }


    public static float PlayEffectOnce(string path, Vector3 pos, float degree)
    {
        GameObject effect_instanse = UnityEngine.Object.Instantiate(Resources.Load(path) as GameObject, pos, Quaternion.identity);
        // The instance was just created with identity rotation, so its up axis is world up and
        // this spins the effect by degree around the vertical.
        effect_instanse.transform.rotation = Quaternion.AngleAxis(degree, effect_instanse.transform.up) * effect_instanse.transform.rotation;

        ParticleSystem particle = effect_instanse.GetComponent<ParticleSystem>();
        float duration = 3.0f;

        if (particle != null)
        {
            duration = particle.main.duration;
        }
        UnityEngine.Object.Destroy(effect_instanse, duration);

        return duration;
    }

    //v1.8 BEGIN
    public static GameObject PlayEffect(string path, Vector3 pos)
    {
        // Not destroyed automatically; the caller owns the returned instance.
        GameObject effect_instanse = UnityEngine.Object.Instantiate(Resources.Load(path) as GameObject, pos, Quaternion.identity);
        return effect_instanse;
    }

    /// <summary>
    /// Turns off the button and its optional scale, offset and message components, so the button
    /// neither reacts visually nor sends messages. Components that are absent are skipped.
    /// </summary>
    public static void NGUIButtonDisable(UIButton btn)
    {
        btn.enabled = false;
        btn.GetComponent<UIButton>().enabled = false;
        UIButtonScale scale = btn.GetComponent<UIButtonScale>();
        if (scale != null)
            scale.enabled = false;
        UIButtonOffset offset = btn.GetComponent<UIButtonOffset>();
        if (offset != null)
            offset.enabled = false;
        UIButtonMessage message = btn.GetComponent<UIButtonMessage>();
        if (message != null)
            message.enabled = false;
    }

    /// <summary>
    /// Mirror of NGUIButtonDisable, re-enabling the same set of components when present.
    /// </summary>
    public static void NGUIButtonEnable(UIButton btn)
    {
        btn.enabled = true;
        btn.GetComponent<UIButton>().enabled = true;
        UIButtonScale scale = btn.GetComponent<UIButtonScale>();
        if (scale != null)
            scale.enabled = true;
        UIButtonOffset offset = btn.GetComponent<UIButtonOffset>();
        if (offset != null)
            offset.enabled = true;
        UIButtonMessage message = btn.GetComponent<UIButtonMessage>();
        if (message != null)
            message.enabled = true;
    }

    public static void AllTweenReset(GameObject obj)
    {
        // The true argument includes inactive children, so tweens on hidden objects are rewound
        // too.
        TweenPosition[] tweenPositions = obj.GetComponentsInChildren<TweenPosition>(true);
        foreach (TweenPosition tp in tweenPositions)
            tp.ResetToBeginning();
        TweenAlpha[] tweenAlphas = obj.GetComponentsInChildren<TweenAlpha>(true);
        foreach (TweenAlpha ta in tweenAlphas)
            ta.ResetToBeginning();
        TweenScale[] tweenScales = obj.GetComponentsInChildren<TweenScale>(true);
        foreach (TweenScale ts in tweenScales)
            ts.ResetToBeginning();
        TweenRotation[] tweenRotations = obj.GetComponentsInChildren<TweenRotation>(true);
        foreach (TweenRotation tr in tweenRotations)
            tr.ResetToBeginning();
    }
    //v1.8 END

    // v1.9 Begin
    public static string DisplayMoney(int money)
    {
        // Zero shows the localized no-money text instead of a number.
        if (money == 0)
            return Localization.Get("ui_nomoney");

        string str = string.Empty;
        // English and Indonesian use thousand and million units: 2500000 gives "2.5" plus the
        // million text, and 1500 gives "1" plus the thousand text. Exactly 1000000 is not greater
        // than 1000000, so it shows as "1000" plus the thousand text.
        if (Localization.language == "English" || Localization.language == "Indonesian")
        {
            if (money > 1000000)
                return string.Format("{0:0.0}{1}", (double)money / 1000000, Localization.Get("ui_money1000k"));
            int thousand = (int)(money / (1000));
            if (thousand > 0)
                return string.Format("{0}{1}", thousand, Localization.Get("ui_money1k"));
            return str = string.Format("{0}", money);
        }
        // Other languages count in units of 10000 and then 1000: 23500 gives "2" plus the 10k
        // text, then "3" plus the 1k text. The remaining 500 is dropped, while values under 1000
        // are shown in full.
        int millions = (int)(money / (10000));
        if (millions > 0)
            str = string.Format("{0}{1}", millions, Localization.Get("ui_money10k"));
        money -= millions * 10000;
        int thousands = (int)(money / (1000));
        if (thousands > 0)
            str += string.Format("{0}{1}", thousands, Localization.Get("ui_money1k"));
        if (millions == 0 && thousands == 0)
        {
            str = string.Format("{0}", money);
        }
        return str;
    }

    /// <summary>
    /// Always ends in a unit text: in English, 500 gives "0" plus the thousand text. In other
    /// languages, 25000 gives "2" plus the 10k text, and 5000 gives "5" plus the 1k text. Zero has
    /// no special case here.
    /// </summary>
    public static string DisplayMoneyHonor(int money)
    {
        string str = string.Empty;
        if (Localization.language == "English" || Localization.language == "Indonesian")
        {
            if (money > 1000000)
                return string.Format("{0:0.0}{1}", (double)money / 1000000, Localization.Get("ui_money1000k"));
            int thousand = (int)(money / (1000));
            return string.Format("{0}{1}", thousand, Localization.Get("ui_money1k"));
        }
        int millions = (int)(money / (10000));
        if (millions > 0)
            return string.Format("{0}{1}", millions, Localization.Get("ui_money10k"));
        int thousands = (int)(money / (1000));
        return string.Format("{0}{1}", thousands, Localization.Get("ui_money1k"));
    }

    /// <summary>
    /// Like DisplayMoney, but the non-English branch shows only the largest unit: 23500 gives "2"
    /// plus the 10k text, without the thousands.
    /// </summary>
    public static string DisplayMoneyPlayerInfo(int money)
    {
        string str = string.Empty;
        if (Localization.language == "English" || Localization.language == "Indonesian")
        {
            if (money > 1000000)
                return string.Format("{0:0.0}{1}", (double)money / 1000000, Localization.Get("ui_money1000k"));
            int thousand = (int)(money / (1000));
            if (thousand > 0)
                return string.Format("{0}{1}", thousand, Localization.Get("ui_money1k"));
            return string.Format("{0}", money);
        }
        int millions = (int)(money / (10000));
        if (millions > 0)
        {
            str = string.Format("{0}{1}", millions, Localization.Get("ui_money10k"));
            return str;
        }
        // Reached only when millions is 0, so money is unchanged here.
        money -= millions * 10000;
        int thousands = (int)(money / (1000));
        if (thousands > 0)
        {
            str = string.Format("{0}{1}", thousands, Localization.Get("ui_money1k"));
            return str;
        }
        if (millions == 0 && thousands == 0)
        {
            str = string.Format("{0}", money);
        }
        return str;
    }

    /// <summary>
    /// Uses fixed suffix letters per language instead of localized unit text: in English, 1500
    /// gives "1L" and 2500000 gives "2.5M".
    /// </summary>
    public static string DisplayMoneyPlayerDeck(int money)
    {
        string str = string.Empty;
        if (Localization.language == "English" || Localization.language == "Indonesian")
        {
            if (money > 1000000)
                return string.Format("{0:0.0}M", (double)money / 1000000);
            int thousand = (int)(money / (1000));
            if (thousand > 0)
                return string.Format("{0}L", thousand);
            return string.Format("{0}", money);
        }

        // Only one unit is shown: 23500 gives "2O", 3500 gives "3N", and 800 stays "800". The same
        // shape repeats below with other letters.
        if (Localization.language == "Taiwanese")
        {
            int millions = (int)(money / (10000));
            if (millions > 0)
            {
                str = string.Format("{0}O", millions);
            }
            money -= millions * 10000;
            int thousands = (int)(money / (1000));
            if (millions == 0 && thousands > 0)
            {
                str = string.Format("{0}N", thousands);
            }
            money -= thousands * 1000;
            if (millions == 0 && thousands == 0)
            {
                str = string.Format("{0}", money);
            }
        }
        else if (Localization.language == "Chinese" || Localization.language == "Japanese")
        {
            int millions = (int)(money / (10000));
            if (millions > 0)
            {
                str = string.Format("{0}P", millions);
            }
            money -= millions * 10000;
            int thousands = (int)(money / (1000));
            if (millions == 0 && thousands > 0)
            {
                str = string.Format("{0}N", thousands);
            }
            money -= thousands * 1000;
            if (millions == 0 && thousands == 0)
            {
                str = string.Format("{0}", money);
            }
        }
        else
        {
            int millions = (int)(money / (10000));
            if (millions > 0)
            {
                str = string.Format("{0}T", millions);
            }
            money -= millions * 10000;
            int thousands = (int)(money / (1000));
            if (millions == 0 && thousands > 0)
            {
                str = string.Format("{0}K", thousands);
            }
            money -= thousands * 1000;
            if (millions == 0 && thousands == 0)
            {
                str = string.Format("{0}", money);
            }
        }
        return str;
    }

    /// <summary>
    /// Same suffix letters as DisplayMoneyPlayerDeck, but each branch returns as soon as a unit
    /// applies. An amount below every unit falls through to the plain number at the end, so in
    /// English 800 gives "800".
    /// </summary>
    public static string DisplayMoneyZoneDeck(int money)
    {
        if (Localization.language == "English" || Localization.language == "Indonesian")
        {
            if (money > 1000000)
                return string.Format("{0:0.0}M", (double)money / 1000000);
            int thousand = (int)(money / (1000));
            if (thousand > 0)
                return string.Format("{0}L", thousand);
        }

        else if (Localization.language == "Taiwanese")
        {
            int millions = (int)(money / (10000));
            if (millions > 0)
            {
                return string.Format("{0}O", millions);
            }
            int thousands = (int)(money / (1000));
            if (thousands > 0)
            {
                return string.Format("{0}N", thousands);
            }
        }
        else if (Localization.language == "Chinese" || Localization.language == "Japanese")
        {
            int millions = (int)(money / (10000));
            if (millions > 0)
            {
                return string.Format("{0}P", millions);
            }
            int thousands = (int)(money / (1000));
            if (thousands > 0)
            {
                return string.Format("{0}N", thousands);
            }
        }
        else
        {
            int millions = (int)(money / (10000));
            if (millions > 0)
            {
                return string.Format("{0}T", millions);
            }
            int thousands = (int)(money / (1000));
            if (thousands > 0)
            {
                return string.Format("{0}K", thousands);
            }
        }
        return string.Format("{0}", money);
    }
    // v1.9 End

    // v1.11 BEGIN
    public static string ColorToHex(Color color)
    {
        // The conversion to Color32 maps each channel to 0..255; alpha is dropped, so Color(1, 0,
        // 0) gives "FF0000".
        Color32 color32 = (Color32)color;

        string hex = color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2");

        return hex;
    }

    public static Color HexToColor(string hex)
    {
        // Reads the first six characters as RR, GG and BB pairs with alpha fixed at 255, so
        // "FF8000" gives (255, 128, 0, 255). A leading "#" or a string shorter than six characters
        // throws.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    public static string SurrogateTrim(string src)
    {
        // Keeps only the first UTF-16 unit of each run of surrogates and turns every later one
        // into '*'. The flag stays true across consecutive surrogates, so one emoji (high, low)
        // becomes high + "*", and two emoji in a row become high + "***".
        char[] chrs = src.ToCharArray();
        bool hasSurrogate = false;

        for (int i = 0; i < chrs.Length; i++)
        {
            if (char.IsHighSurrogate(chrs[i]) || char.IsLowSurrogate(chrs[i])) // Surrogate-Pair
            {
                if (hasSurrogate)
                {
                    // 두 번째 Surrogate 문자를 '*'로 바꿈
                    chrs[i] = '*';
                    Debug.Log("Surrogate Two");
                }

                hasSurrogate = true;
            }
            else
            {
                hasSurrogate = false;
            }
        }

        string result = new string(chrs);
        return result;
    }

    public static bool IsAlphaNumericString(string s)
    {
        // The star lets the empty string match, so "" returns true; a null argument throws.
        var r = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9]*$");
        if (r.IsMatch(s))
        {
            return true;
        }
        return false;
    }

    public static string TrimMiddle(string src)
    {
        // Removes every space and tab, not only inner ones, by splitting on them and joining with
        // nothing: " a b\tc " gives "abc".
        string[] ary = src.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        string result = string.Join(string.Empty, ary);
        return result;
    }

    public static string TrimMiddleByChar(string src, char ch)
    {
        // Same approach for any single character: TrimMiddleByChar("1,000", ',') gives "1000".
        string[] ary = src.Split(new char[] { ch }, StringSplitOptions.RemoveEmptyEntries);
        string result = string.Join(string.Empty, ary);
        return result;
    }

    public static string GetColoredLabelString(string str, Color color)
    {
        // Wraps text in an NGUI color tag closed by "[-]": red and "Hi" give "[FF0000]Hi[-]".
        return (string.Format("[{0}]{1}[-]", ColorToHex(color), str));
    }

    public static string GetLineBreakConvert(string str)
    {
        // Turns the two-character sequence backslash + n, as stored in data text, into a real
        // newline.
        return str.Replace("\\n", "\n");
    }

    public static string GetFormattedLocalization(string str)
    {
        string result = string.Empty;
        // The first comma-separated field is the key and the rest are format arguments:
        // "key,10,abc" formats the localized text with {0} = "10" and {1} = "abc". Split always
        // yields at least one element, so args[0] exists; arguments cannot contain commas.
        List<string> args = new List<string>(str.Split(','));
        string l = Localization.Get(args[0]);
        // When Get hands back the key itself, the lookup is retried with GetNotice.
        if (l.Equals(args[0]))
            l = Localization.GetNotice(args[0]);

        if (args.Count == 1)
        {
            result = l;
        }
        else if (args.Count >= 2)
        {
            args.RemoveAt(0);
            string[] a = args.ToArray();
            result = string.Format(l, a);
        }
        return result;
    }

    public static ChatCardLink ReplaceItemToken(string template)
    {
        ChatCardLink chatStr = new ChatCardLink();

        // Replaces each "<item:id,level>" token with the card's localized name in one of two color
        // tags, chosen by whether the id is a lord card. Tokens without exactly two integer fields
        // are removed. The card id and level stored are those of the last valid token.
        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"\<item:([^>]+)>");
        chatStr.msg = regEx.Replace(template, (match) =>
            {
                string first = match.Groups[1].Value;
                string[] splits = first.Split(',');
                if (splits.Length != 2)
                    return string.Empty;

                int cardId, cardLv;
                if (!int.TryParse(splits[0], out cardId) || !int.TryParse(splits[1], out cardLv))
                    return string.Empty;

                chatStr.cardId = cardId;
                chatStr.cardLv = cardLv;

                // Double spaces in the localized name are removed before coloring.
                string cardName = Localization.GetCard(splits[0]).Replace("  ", string.Empty);
                if (ItemInfo.IsLordCardItem(chatStr.cardId))
                    cardName = string.Format("[4BFFF4]{0}[-]", cardName);
                else
                    cardName = string.Format("[FFEF6A]{0}[-]", cardName);

                return cardName;
            });

        return chatStr;
    }

    public static ChatUserLink ReplaceUserToken(string template)
    {
        ChatUserLink chatStr = new ChatUserLink();

        // Each "<user:x>" token is replaced by its inner text x, and link becomes true when at
        // least one token was replaced.
        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"\<user:([^>]+)>");
        chatStr.msg = regEx.Replace(template, (match) =>
            {
                if (match.Success == true)
                    chatStr.link = true;
                string first = match.Groups[1].Value;
                return first;
            });

        return chatStr;
    }

    public static ChatObserverLink ReplaceObserverToken(string template)
    {
        ChatObserverLink chatStr = new ChatObserverLink();

        // Same replacement for "<observer:x>" tokens, setting link when any is found.
        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"\<observer:([^>]+)>");
        chatStr.msg = regEx.Replace(template, (match) =>
            {
                if (match.Success == true)
                    chatStr.link = true;
                string first = match.Groups[1].Value;
                return first;
            });

        return chatStr;
    }

    public static ChatRevengeLink ReplaceRevengeToken(string template)
    {
        ChatRevengeLink chatStr = new ChatRevengeLink();

        // Same replacement for "<revenge:x>" tokens, setting link when any is found.
        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"\<revenge:([^>]+)>");
        chatStr.msg = regEx.Replace(template, (match) =>
            {
                if (match.Success == true)
                    chatStr.link = true;
                string first = match.Groups[1].Value;
                return first;
            });

        return chatStr;
    }

    public static string ReplaceColorToken(string template)
    {
        string result;

        // Matches "[" followed by 6 or 8 hex digits and "]", so "[FF0000]Hi[-]" becomes "Hi[-]";
        // the "[-]" closer is not matched and stays.
        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"(?:\[)(?:[0-9a-fA-F]{2}){3,4}(?:\])");
        result = regEx.Replace(template, (match) =>
            {
                string first = match.Groups[1].Value;
                string color = string.Empty;
                return color;
            });

        return result;
    }

    public static string ReplaceColorToken(string template, string color)
    {
        string result;

        // Same pattern as the overload above, but each color tag is replaced by the given string
        // instead of removed.
        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"(?:\[)(?:[0-9a-fA-F]{2}){3,4}(?:\])");
        result = regEx.Replace(template, (match) =>
            {
                string first = match.Groups[1].Value;
                string col = color;
                return col;
            });

        return result;
    }

    // v1.15 BEGIN
    public static string ReplaceLeagueToken(string template)
    {
        string result;

        // "<league:2>" becomes the localized "oui_cost_title2"; any inner text is appended to the
        // key as is.
        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"\<league:([^>]+)>");
        result = regEx.Replace(template, (match) =>
            {
                string first = match.Groups[1].Value;
                string strLeague = Localization.Get("oui_cost_title" + first);
                return strLeague;
            });

        return result;
    }

    public static string ReplaceLeagueToken2(string msg)
    {
        // Fixed replacements for leagues 1 to 4 only; other league tokens are left in the text.
        string result = msg.Replace("<league:1>", Localization.Get("oui_cost_title1"));
        result = result.Replace("<league:2>", Localization.Get("oui_cost_title2"));
        result = result.Replace("<league:3>", Localization.Get("oui_cost_title3"));
        result = result.Replace("<league:4>", Localization.Get("oui_cost_title4"));
        return result;
    }
    // v1.15 END

    // v1.16 BEGIN
    public static string ReplacePersistentPath(string oldPath, string package)
    {
        string result;

        // The match runs greedily from the first "/com" to the last "/", and the replacement adds
        // no slashes: "/data/com.a.b/files/x" becomes "/data" + package + "x".
        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"/com.*/");
        result = regEx.Replace(oldPath, (match) =>
            {
                string newPath = package;
                return newPath;
            });

        return result;
    }
    // v1.16 END

    // v1.17 BEGIN
    // Donwload AssetPack...
    public static string ToFileSize(long size)
    {
        // Each unit is 1024 times the previous and values are rounded to whole numbers with F0.
        // For example, 5000000 bytes is 4.77 MB and shows as "5 MB".
        if (size < 1024)
        {
            return size.ToString("F0") + " bytes";
        }
        else if (size < Math.Pow(1024, 2))
        {
            // size / 1024 is integer division on a long, so 1536 bytes truncates to "1 KB" rather
            // than rounding.
            return (size / 1024).ToString("F0") + " KB";
        }
        else if (size < Math.Pow(1024, 3))
        {
            return (size / Math.Pow(1024, 2)).ToString("F0") + " MB";
        }
        else if (size < Math.Pow(1024, 4))
        {
            return (size / Math.Pow(1024, 3)).ToString("F0") + " GB";
        }
        else if (size < Math.Pow(1024, 5))
        {
            return (size / Math.Pow(1024, 4)).ToString("F0") + " TB";
        }
        else if (size < Math.Pow(1024, 6))
        {
            return (size / Math.Pow(1024, 5)).ToString("F0") + " PB";
        }
        else
        {
            // A long tops out near 8 EB, so this last branch covers every size from 1024^6 up.
            return (size / Math.Pow(1024, 6)).ToString("F0") + " EB";
        }
    }
    // v1.17 END

    public static void ReAssignShader(GameObject obj)
    {
        Debug.Log ("find object : " + obj);

        // 모든 Mesh 컴포넌트를 가져온다.
        Renderer[] renderers = obj.transform.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer renderer in renderers)
        {
            if (renderer.materials != null)
            {
                // Reading Renderer.materials gives the renderer its own copies of its materials;
                // each copy's shader is looked up again by name with Shader.Find.
                foreach (Material mat in renderer.materials)
                {
                    var fromShader = mat.shader;
                    var toShader = Shader.Find(fromShader.name);
                }
            }
        }
    }
}
