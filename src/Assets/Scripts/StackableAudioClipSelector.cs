/*
 * Lets callers swap the AudioSource's clip and later restore it: Push saves the current clip on a
 * stack before playing the new one, and Pop restores and replays the latest saved clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class StackableAudioClipSelector : MonoBehaviour
{
    private AudioSource audioSource;
    private Stack<AudioClip> audioClips = new Stack<AudioClip>();
    
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Push(AudioClip clip)
    {
        if (enabled && clip != null)
        {
            // The saved clip can be null if the source had none, and Pop will then restore null.
            audioClips.Push(audioSource.clip);
            audioSource.clip = clip;
            audioSource.Play();
        }
    }

    public AudioClip Pop()
    {
        if (enabled && audioClips.Count > 0)
        {
            AudioClip clip = audioClips.Pop();
            audioSource.clip = clip;
            audioSource.Play();
            return clip;
        }

        return null;
    }

    public AudioClip Peek()
    {
        // Unlike Pop, this has no empty check, and Stack.Peek throws InvalidOperationException
        // when nothing is stored.
        return audioClips.Peek();
    }
}
