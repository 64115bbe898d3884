/*
 * Pools AudioSource channels for one-shot and looping sound effects in the scene. Each Play call
 * takes a channel from the idle stack or instantiates channelPrefab, configures and starts it, and
 * records it in busyChannels. Update then moves channels that have stopped playing back to the
 * idle stack and renames them. Pause, Resume, Stop and the fades act on busy channels by clip, and
 * the fades run as coroutines over half a second. The paused flag stops Update from reclaiming
 * channels that report not playing only because they are paused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioPlayer : SceneSingleton<AudioPlayer> {
    public enum PlayMode {
        Once,
        Loop
    }

    public AudioSource channelPrefab;

    /// <summary>
    /// Channels ready for reuse; AllocateChannel pops them last-in first-out.
    /// </summary>
    private Stack<AudioSource> idleChannels = new Stack<AudioSource>();
    private List<AudioSource> busyChannels = new List<AudioSource>();
    /// <summary>
    /// Scratch list that each Update fills and clears, so busyChannels is never modified while it
    /// is being enumerated.
    /// </summary>
    private List<AudioSource> purgedChannels = new List<AudioSource>();
    private bool paused = false;

    /// <summary>
    /// Plays clip from a channel placed at target's position and assigns target to the channel's
    /// ReplicaTransform. The returned channel stays in busyChannels until Update sees it has
    /// stopped.
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform target, PlayMode playMode = PlayMode.Once) {
        AudioSource channel = AllocateChannel();
        channel.gameObject.name = "Channel (" + clip.name + ")";
        channel.transform.position = target.position;
        channel.GetComponent<ReplicaTransform>().target = target;
        channel.clip = clip;
        channel.loop = (playMode == PlayMode.Loop);
		channel.volume = GlobalVolumeControl.GetSoundEffectVolume();
        channel.Play();
        busyChannels.Add(channel);
        return channel;
    }
    
    public AudioSource Play(AudioClip clip, Vector3 position, PlayMode playMode = PlayMode.Once) {
        AudioSource channel = AllocateChannel();
        channel.gameObject.name = "Channel (" + clip.name + ")";
        channel.transform.position = position;
        // Clears any target left on this pooled channel by an earlier use.
        channel.GetComponent<ReplicaTransform>().target = null;
        channel.clip = clip;
        channel.loop = (playMode == PlayMode.Loop);
		channel.volume = GlobalVolumeControl.GetSoundEffectVolume();
        channel.Play();
        busyChannels.Add(channel);
        return channel;
    }

    public AudioSource Play(AudioClip clip) {
        return Play(clip, Vector3.zero);
    }

    /// <summary>
    /// Stops every busy channel that holds clip; the next Update returns them to the idle stack.
    /// </summary>
    public void Stop(AudioClip clip) {
        foreach (AudioSource channel in busyChannels) {
            if (channel.clip == clip) {
                channel.Stop();
            }
        }
    }

    public void Pause() {
        paused = true;
        foreach (AudioSource channel in busyChannels) {
            channel.Pause();
        }
    }

    public void Resume() {
        paused = false;
        foreach (AudioSource channel in busyChannels) {
            channel.Play();
        }
    }

    public void FadeIn(AudioClip clip) {
        // Plays at the origin with volume zero so the coroutine can ramp it up.
        Play(clip).volume = 0f;
        StartCoroutine(FadeIn_Coroutine(clip));
    }

    public void FadeOut(AudioClip clip) {
        StartCoroutine(FadeOut_Coroutine(clip));
    }

    private IEnumerator FadeIn_Coroutine(AudioClip clip) {
        float startVol = 0f;
        float endVol = GlobalVolumeControl.GetSoundEffectVolume();
        float accumTime = 0f;

        AudioSource channel = null;
        // Searches from the end, so it finds the channel just added by FadeIn's Play call rather
        // than an older channel with the same clip.
        for (int i = busyChannels.Count - 1; i >= 0; i--) {
            AudioSource c = busyChannels[i];
            if (c.clip == clip) {
                channel = c;
                break;
            }
        }
        
        while (accumTime < 0.5f) {
            accumTime += Time.deltaTime;
            // Doubling makes the ramp last 0.5 seconds: at 0.25 seconds t is 0.5 and the volume is
            // half the target. Lerp clamps t above 1.
            float t = accumTime * 2f;
            float currentVol = Mathf.Lerp(startVol, endVol, t);
            channel.volume = currentVol;
            yield return 0;
        }
        
        channel.volume = GlobalVolumeControl.GetSoundEffectVolume();
    }

    private IEnumerator FadeOut_Coroutine(AudioClip clip) {
        AudioSource channel = null;
        // Takes the first, oldest matching channel and leaves any other channels playing the same
        // clip untouched.
        foreach (AudioSource c in busyChannels) {
            if (c.clip == clip) {
                channel = c;
                break;
            }
        }
        if (channel != null) {
            float startVol = channel.volume;
            float endVol = 0f;
            float accumTime = 0f;
            while (accumTime < 0.5f) {
                accumTime += Time.deltaTime;
                float t = accumTime * 2f;
                float currentVol = Mathf.Lerp(startVol, endVol, t);
                channel.volume = currentVol;
                yield return 0;
            }
            channel.volume = 0f;
            // Stopping the channel lets Update reclaim it.
            channel.Stop();
        }
    }

    private void Update() {
        foreach (AudioSource channel in busyChannels) {
            // While paused, channels report not playing, so reclaiming is skipped.
            if (!paused && !channel.isPlaying) {
                purgedChannels.Add(channel);
            }
        }

        foreach (AudioSource channel in purgedChannels) {
            channel.gameObject.name = "Channel (idle)";
            idleChannels.Push(channel);
            busyChannels.Remove(channel);
        }

        purgedChannels.Clear();
    }

    private AudioSource AllocateChannel() {
        AudioSource channel = null;
        if (idleChannels.Count > 0) {
            channel = idleChannels.Pop();
        }
        else {
            // New channels are parented under this object.
            channel = Instantiate(channelPrefab) as AudioSource;
            channel.transform.parent = transform;
        }

        return channel;
    }
}
