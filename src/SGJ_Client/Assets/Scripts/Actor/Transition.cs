using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// A scene change behind a fade: the screen fades to a colour, the scene loads, the fade clears.
public class Transition : MonoBehaviour
{
    string mScene;
    float mDuration;
    Color mColor;

    public static void LoadLevel(string scene, float duration, Color color)
    {
        GameObject go = new GameObject("Transition");
        DontDestroyOnLoad(go);

        Transition transition = go.AddComponent<Transition>();
        transition.mScene = scene;
        transition.mDuration = duration;
        transition.mColor = color;
        transition.StartCoroutine(transition.Run());
    }

    IEnumerator Run()
    {
        yield return StartCoroutine(Fade(0f, 1f));
        SceneManager.LoadScene(mScene);
        yield return StartCoroutine(Fade(1f, 0f));
        Destroy(gameObject);
    }

    IEnumerator Fade(float from, float to)
    {
        float half = mDuration * 0.5f;
        float time = 0f;
        while (time < half)
        {
            time += Time.deltaTime;
            mColor.a = Mathf.Lerp(from, to, time / half);
            yield return null;
        }
        mColor.a = to;
    }
}
