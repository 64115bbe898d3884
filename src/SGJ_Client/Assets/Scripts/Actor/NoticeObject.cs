/*
 * Shows queued notices one at a time on a label the object adds to itself. Write localizes the
 * message and queues it. It also creates one persistent NoticeObject if none exists and starts the
 * display coroutine unless one is running. ShowNotices drains the shared queue, holding each
 * message for its duration, then clears the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeObject : MonoBehaviour
{
    const float DefaultDuration = 5f;

    class Notice
    {
        public int type;
        public bool mine;
        public string msg;
        public float duration;
    }

    static NoticeObject _instance = null;
    /// <summary>
    /// Static, so notices written while no instance exists are kept and shown once one is created.
    /// </summary>
    static Queue<Notice> mNotices = new Queue<Notice>();

    UILabel mLabel = null;
    bool mShowing = false;

    public static void Write(int type, bool mine, string msg)
    {
        Write(type, mine, msg, DefaultDuration);
    }

    public static void Write(int type, bool mine, string msg, float duration)
    {
        Notice notice = new Notice();
        notice.type = type;
        notice.mine = mine;
        notice.msg = Localization.Get(msg);
        notice.duration = duration;
        mNotices.Enqueue(notice);

        if (_instance == null)
        {
            GameObject go = new GameObject("NoticeObject");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<NoticeObject>();
        }

        // mShowing stops a second coroutine from starting; later notices join the running loop.
        if (!_instance.mShowing)
            _instance.StartCoroutine(_instance.ShowNotices());
    }

    void Awake()
    {
        mLabel = gameObject.AddComponent<UILabel>();
        mLabel.text = string.Empty;
    }

    void OnDestroy()
    {
        // Clears the static reference only for the live instance, so the next Write builds a new
        // one.
        if (_instance == this)
            _instance = null;
    }

    IEnumerator ShowNotices()
    {
        mShowing = true;
        while (mNotices.Count > 0)
        {
            Notice notice = mNotices.Dequeue();
            mLabel.color = GetColor(notice);
            mLabel.text = notice.msg;
            Debug.Log(string.Format("[Notice] {0}", notice.msg));

            yield return new WaitForSeconds(notice.duration);
        }
        mLabel.text = string.Empty;
        mShowing = false;
    }

    Color GetColor(Notice notice)
    {
        if (notice.mine)
            return Color.yellow;

        switch ((NoticeType)notice.type)
        {
            case NoticeType.Event:
                return Color.green;
            case NoticeType.Mission:
                return Color.cyan;
            default:
                return Color.white;
        }
    }
}
