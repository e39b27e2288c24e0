// Stand-in for Wwise's AkSoundEngine: events and banks are kept by name, nothing plays; a stopped event is reported.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AKRESULT { AK_NotImplemented = 0, AK_Success = 1, AK_Fail = 2 }

public static partial class AkSoundEngine
{
    public static readonly List<string> postedEvents = new List<string>();
    public static readonly List<string> loadedBanks = new List<string>();
    static uint lastPlayingId;
    static readonly Dictionary<uint, string> playing = new Dictionary<uint, string>();
    public static event Action<string> onStopped; // host side: a playing event stopped

    /// <summary>
    /// This never fails: even an unknown event name gets a new nonzero playing ID here, where Wwise
    /// returns 0 for an event it cannot post.
    /// </summary>
    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        postedEvents.Add(in_pszEventName);
        RoR2.Util.SoundPosted(in_pszEventName, in_gameObjectID);
        playing[++lastPlayingId] = in_pszEventName;
        return lastPlayingId;
    }

    public static void StopPlayingID(uint in_playingID) { if (playing.TryGetValue(in_playingID, out var name) && playing.Remove(in_playingID)) onStopped?.Invoke(name); }

    /// <summary>
    /// This stub reports AK_Success for any name, even a bank that does not exist, unlike Wwise.
    /// </summary>
    public static AKRESULT LoadBank(string in_pszString, out uint out_bankID)
    {
        loadedBanks.Add(in_pszString);
        out_bankID = GetIDFromString(in_pszString);
        return AKRESULT.AK_Success;
    }

    public static uint GetIDFromString(string in_pszString)
    {
        uint h = 2166136261;
        foreach (char c in in_pszString.ToLowerInvariant()) { h *= 16777619; h ^= (byte)c; }
        return h;
    }
}
