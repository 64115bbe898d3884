/*
 * Shows a frame rate on a label that survives scene loads. Update adds timeScale divided by
 * deltaTime each frame. Every frequency seconds a coroutine averages that sum over the frame
 * count, writes and colours it, then resets both counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPSCounter : MonoBehaviour
{
    public UILabel fpsLabel;

    public float frequency = 0.5f;
    public int nbDecimal = 1;

    private float accum = 0f;
    private int frames = 0;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        StartCoroutine(FPS());
    }

    void Update()
    {
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
    }

    IEnumerator FPS()
    {
        // Infinite loop executed every "frequency" secondes.
        while (true)
        {
            // Update the FPS
            float fps = accum / frames;

            fpsLabel.text = string.Format("{0:F2} FPS", fps);

            // At or above 30 the label is green, above 10 and below 30 it is red, and at 10 or
            // less it is yellow.
            fpsLabel.color = (fps >= 30f) ?
                Color.green :
                ((fps > 10f) ? Color.red : Color.yellow);

            accum = 0f;
            frames = 0;

            yield return new WaitForSeconds(frequency);
        }
    }

	public void OnFPSToggle()
	{
		if (fpsLabel.enabled)
		{
			fpsLabel.enabled = false;
		}
		else 
		{
			fpsLabel.enabled = true;
		}
	}
}
