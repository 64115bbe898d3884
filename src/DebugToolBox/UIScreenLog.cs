/*
 * Shows short-lived log lines on screen through one registered instance. The static Write stamps
 * each line with the UTC time, puts it at the front of a list and redraws the label at once.
 * Update redraws about once a second, so lines drop off after expirationTime seconds or once there
 * are more than maxLineCount. The GameObject hides itself whenever the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIScreenLog : MonoBehaviour // 게임 내에서 약식으로 로그를 찍을 필요가 있을 경우 활용합니다.
{
    /// <summary>
    /// The timestamp is the UTC creation time used for expiry, and text already holds any time
    /// prefix and the trailing newline.
    /// </summary>
    protected class TimestampedLog
    {
        public DateTime timestamp;
        public string text;
    };
    /// <summary>
    /// Awake sets this and OnDestroy clears it; while it is null, Write and Clear return without
    /// doing anything.
    /// </summary>
    private static UIScreenLog _instance;
    public int maxLineCount = 20;
    public float expirationTime = 3.0f;
    public bool clear;
    public bool appendTimestamp;
    protected string output;
    public UILabel label;
    protected List<TimestampedLog> logs = new List<TimestampedLog>();

    private static UIScreenLog Instance
    {
        get
        {
            return UIScreenLog._instance;
        }
    }

    void Awake()
    {
        UIScreenLog._instance = this;
    }

    void OnDestroy()
    {
        UIScreenLog._instance = null;
    }

    void Update()
    {
        if (this.clear)
        {
            this.clear = false;
            UIScreenLog.Clear();
        }
        // Time piles up across frames until it passes one second, and only then is the output
        // rebuilt.
        this.updateAccumTime += Time.deltaTime;
        if (this.updateAccumTime > 1)
        {
            this.updateAccumTime = 0.0f;
            UpdateOutput();
        }
    }


    /// <summary>
    /// With expirationTime at 3, a line written 3.5 seconds ago returns true and is removed.
    /// </summary>
    protected static bool PredicateLogExpiration(TimestampedLog log)
    {
        return (DateTime.UtcNow - log.timestamp).TotalSeconds > UIScreenLog.Instance.expirationTime;
    }

    float updateAccumTime;

    protected void UpdateOutput()
    {
        // The list is newest-first, so removing from the end drops the oldest lines until
        // maxLineCount remain.
        while (this.logs.Count > this.maxLineCount)
        {
            this.logs.RemoveAt(UIScreenLog.Instance.logs.Count - 1);
        }
        this.logs.RemoveAll(UIScreenLog.PredicateLogExpiration);
        this.output = String.Empty;
        foreach (TimestampedLog log in this.logs)
        {
            this.output += log.text;
        }
        this.label.text = this.output;
        // Once the GameObject is hidden it shows again only when Write calls UpdateOutput
        // directly.
        if (this.logs.Count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public static void Write(string text)
    {
        if (UIScreenLog.Instance == null)
        {
            return;
        }
        DateTime timestamp = DateTime.UtcNow;
        string formattedText = String.Empty;
        if (UIScreenLog.Instance.appendTimestamp == true)
        {
            formattedText += "[" + timestamp.ToString("hh:mm:ss.fff") + "]" + "  ";
        }
        formattedText += text;
        formattedText += "\n";
        TimestampedLog log = new TimestampedLog();
        log.timestamp = timestamp;
        log.text = formattedText;
        // Inserting at index 0 keeps the newest line at the top of the label.
        UIScreenLog.Instance.logs.Insert(0, log);
        UIScreenLog.Instance.UpdateOutput();
    }

    public static void Clear()
    {
        if (UIScreenLog.Instance == null)
        {
            return;
        }
        UIScreenLog.Instance.logs.Clear();
        // The label keeps its old text until the next UpdateOutput rebuilds it.
        UIScreenLog.Instance.output = String.Empty;
    }
}
