// Stand-in for the GMG SDK (ads, billing, Facebook share, cross-promotion, analytics logs) and the
// namespaces the game imports from it and other plugins. No service is reached: the answers are
// the public static fields below, which tests may set; the Send…Log calls write a log line.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PushType { Screen, Video, VideoFailed, PushVideo }

public enum AdPlayResultCode { VIDEO_IS_TIME_LIMIT, VIDEO_CD, VIDEO_SUCCESS, VIDEO_ING, VIDEO_OUT_MAX_COUNT, VIDEO_CLOSE, VIDEO_UNKNOWN, VIDEO_NULL }

/// <summary>One cross-promoted game: its id, store link and image URLs.</summary>
[Serializable]
public class GameShowData
{
    public int id;
    public string downloadUrl;
    public string icon;
    public string banner;
    public string img;

    // Opening the store link, logged with the promotion slot.
    public void clickEvt(int pos)
    {
        Debug.Log("GMGSDK open promotion pos:" + pos + " id:" + id + " url:" + downloadUrl);
    }
}

public static class GMGSDK
{
    // Billing answers unpaid unless a test sets it.
    public static bool chargeResult = false;
    // Ad answers: the video was watched through, unless a test sets another result.
    public static bool adResult = true;
    public static PushType adType = PushType.Video;
    public static AdPlayResultCode adCode = AdPlayResultCode.VIDEO_SUCCESS;
    public static int adCdTime = 0;
    // Recorded (not in the SDK): the placement of the last ad or video asked for.
    public static int lastAdPos;
    public static bool shareResult = true;
    // Cross-promotion entries handed out by GetGamePromotionData (none by default).
    public static List<GameShowData> promotionData = new List<GameShowData>();

    public static void SendPageLog(bool isDebug, string fromPage, string toPage, string action)
    {
        Debug.Log("GMGSDK page log: " + fromPage + " -> " + toPage + " " + action);
    }

    public static void ShowAdAndVideo(int pos, Action<bool, PushType, AdPlayResultCode, int> callback)
    {
        lastAdPos = pos;
        callback(adResult, adType, adCode, adCdTime);
    }

    public static void ShareFacebook(Action<bool> callback, string message)
    {
        callback(shareResult);
    }

    public static void SendConsumeLog(bool isDebug, int num, int itemId, int forItemId, int path)
    {
        Debug.Log("GMGSDK consume log: num " + num + " item " + itemId + " for " + forItemId + " path " + path);
    }

    public static void DoCharge(int chargId, bool isDebug, int itemFor, int consumePath, Action<bool> callback)
    {
        callback(chargeResult);
    }

    public static void SendGamePromotionLog(int pos, int gameId)
    {
        Debug.Log("GMGSDK promotion log: pos " + pos + " game " + gameId);
    }

    // The caller may trim the list it gets, so it gets a copy.
    public static void GetGamePromotionData(bool isDebug, int type, Action<List<GameShowData>> callback)
    {
        callback(new List<GameShowData>(promotionData));
    }

    public static void SendGameOverLog(bool isDebug, int a, int b, int c, int d, int e)
    {
        Debug.Log("GMGSDK game over log: " + a + " " + b + " " + c + " " + d + " " + e);
    }
}

// Namespaces the game imports but takes nothing from.
namespace GMGSDKNameSpace { internal class Placeholder { } }
namespace GameAnalyticsSDK { internal class Placeholder { } }
namespace GameDataEditor { internal class Placeholder { } }
namespace HighlightingSystem { internal class Placeholder { } }
