// Stand-in for the Megacool GIF-sharing SDK: records and prints recording and share requests; no capture,
// no share sheet, and no share-opened events arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MegacoolEvent
{
    public bool FirstSession { get; }
    public MegacoolEvent(bool firstSession) { FirstSession = firstSession; }
}

public class MegacoolShareConfig
{
    public string FallbackImage { get; set; }
}

public class Megacool
{
    public static Megacool Instance { get; } = new Megacool();
    public static event Action<MegacoolEvent> OnReceivedShareOpened;
    public static event Action<MegacoolEvent> OnSentShareOpened;

    // What the game asked for, in order ("start", "start recording", "share <text>"...).
    public static readonly List<string> Log = new List<string>();
    public string SharingText { get; set; }
    public bool IsRecording { get; private set; }

    static void Record(string what) { Log.Add(what); Console.WriteLine("Megacool: " + what); }

    public void Start() => Record("start");
    public void StartRecording() { IsRecording = true; Record("start recording"); }
    public void StopRecording() { IsRecording = false; Record("stop recording"); }
    public void Share(MegacoolShareConfig config) => Record("share " + SharingText + (config?.FallbackImage != null ? " [fallback " + config.FallbackImage + "]" : ""));

    // Test hook: a fresh process (no handlers, empty log, not recording).
    public static void Reset() { OnReceivedShareOpened = null; OnSentShareOpened = null; Log.Clear(); Instance.SharingText = null; Instance.IsRecording = false; }
}

public class MegacoolGifPreview : MonoBehaviour
{
    public bool IsPreviewing { get; private set; }
    public void StartPreview() { IsPreviewing = true; Console.WriteLine("Megacool: preview start"); }
    public void StopPreview() { IsPreviewing = false; Console.WriteLine("Megacool: preview stop"); }
}
