/*
 * Loads a scene after a delay, using a helper object that survives the load. LoadLevel waits half
 * the given duration, loads the scene and destroys the helper. For example, duration 2 loads after
 * one second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Transition : MonoBehaviour
{
    string mScene;
    float mDuration;

    public static void LoadLevel(string scene, float duration, Color color)
    {
        GameObject go = new GameObject("Transition");
        DontDestroyOnLoad(go);

        Transition transition = go.AddComponent<Transition>();
        transition.mScene = scene;
        transition.mDuration = duration;
        transition.StartCoroutine(transition.Run());
    }

    IEnumerator Run()
    {
        yield return new WaitForSeconds(mDuration * 0.5f);
        SceneManager.LoadScene(mScene);
        Destroy(gameObject);
    }
}
