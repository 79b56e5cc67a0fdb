// Stand-in for the Android native plug-in: Google Play games (connection, manager, their events),
// its event dispatcher, dialogs, popups, status bar and billing. No Google Play or store here:
// connect() connects, disconnect() disconnects, submitted scores are kept per leaderboard, billing
// answers unpaid, and what would be a screen (a leaderboard, a popup, a dialog) is a line on standard output.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

#pragma warning disable CS0067 // events of the plug-in that nothing here raises

namespace UnionAssets.FLE
{
    public class BaseEvent
    {
        public const string COMPLETE = "complete";
    }

    public class EventDispatcher : MonoBehaviour
    {
        readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public void addEventListener(string eventName, Action handler) => Add(eventName, handler);
        public void addEventListener(string eventName, Action<CEvent> handler) => Add(eventName, handler);
        public void removeEventListener(string eventName, Action handler) => Remove(eventName, handler);
        public void removeEventListener(string eventName, Action<CEvent> handler) => Remove(eventName, handler);

        public void dispatch(string eventName, object data = null)
        {
            if (!listeners.TryGetValue(eventName, out List<Delegate> handlers)) return;
            CEvent e = new CEvent { data = data, dispatcher = this };
            foreach (Delegate handler in handlers.ToArray())
                if (handler is Action plain) plain();
                else ((Action<CEvent>)handler)(e);
        }

        void Add(string eventName, Delegate handler)
        {
            if (!listeners.TryGetValue(eventName, out List<Delegate> handlers))
                listeners[eventName] = handlers = new List<Delegate>();
            handlers.Add(handler);
        }

        void Remove(string eventName, Delegate handler)
        {
            if (listeners.TryGetValue(eventName, out List<Delegate> handlers)) handlers.Remove(handler);
        }
    }
}

public class CEvent
{
    public object data;
    public EventDispatcher dispatcher;
}

// One object of T, made on first use and kept across scene loads.
public abstract class SA_Singleton<T> : EventDispatcher where T : EventDispatcher, new()
{
    static T current;

    public static T instance
    {
        get
        {
            if (!current)
            {
                current = new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(current);
            }
            return current;
        }
    }

    public static bool IsDestroyed => !(current is null) && !current;
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnectionResult
{
    public string code;
    public bool IsSuccess => code == "SUCCESS";
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public const string PLAYER_CONNECTED = "player_connected";
    public const string PLAYER_DISCONNECTED = "player_disconnected";
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    public static GPConnectionState state;

    public void connect(string accountName = null)
    {
        state = GPConnectionState.STATE_CONNECTED;
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { code = "SUCCESS" });
        dispatch(PLAYER_CONNECTED);
    }

    public void disconnect()
    {
        state = GPConnectionState.STATE_DISCONNECTED;
        dispatch(PLAYER_DISCONNECTED);
    }
}

public class GooglePlayResult
{
    public bool isSuccess;
    public string message;
}

public class GP_GamesResult : GooglePlayResult
{
    public string achievementId;
}

public class GooglePlayGiftRequestResult
{
    public string code;
}

public class GPGameRequest
{
    public string playload;
}

public class GPAchievement
{
    public string id, name, description;
    public int type, state, currentSteps, totalSteps;
}

public class GP_AdvertisingIdLoadResult { }

public enum GPBoardTimeSpan { ALL_TIME }

public enum GPCollectionType { GLOBAL }

public class GPScore
{
    public long score;
}

public class GPLeaderBoard
{
    internal readonly GPScore playerScore = new GPScore();
    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection) => playerScore;
}

public static class GooglePlayUtils
{
    public static event Action<GP_AdvertisingIdLoadResult> ActionAdvertisingIdLoaded;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public const string ACHIEVEMENT_UPDATED = "achievement_updated";
    public const string ACHIEVEMENTS_LOADED = "achievements_loaded";
    public const string LEADERBOARDS_LOADED = "leaderboards_loaded";
    public const string SCORE_SUBMITED = "score_submited";
    public const string SCORE_REQUEST_RECEIVED = "score_request_received";
    public const string SEND_GIFT_RESULT_RECEIVED = "send_gift_result_received";
    public const string PEDING_GAME_REQUEST_DETECTED = "pending_game_requests_detected";
    public const string GAME_REQUEST_ACCEPTED = "game_requests_accepted";
    public static event Action<string> ActionOAuthTokenLoaded;
    public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded;

    public readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
    public readonly List<string> deviceGoogleAccountList = new List<string>();
    public string loadedAuthToken;
    readonly Dictionary<string, GPLeaderBoard> leaderBoards = new Dictionary<string, GPLeaderBoard>();

    public GPAchievement GetAchievement(string achievementId) =>
        achievements.TryGetValue(achievementId, out GPAchievement achievement) ? achievement : null;

    public GPLeaderBoard GetLeaderBoard(string leaderboardId) =>
        leaderBoards.TryGetValue(leaderboardId, out GPLeaderBoard board) ? board : null;

    public void SubmitScore(string leaderboardName, long score) => SubmitScoreById(leaderboardName, score);

    // The board keeps the player's best score; only a connected player can submit.
    public void SubmitScoreById(string leaderboardId, long score)
    {
        bool connected = GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
        if (connected)
        {
            GPLeaderBoard board = GetLeaderBoard(leaderboardId) ?? (leaderBoards[leaderboardId] = new GPLeaderBoard());
            board.playerScore.score = Math.Max(board.playerScore.score, score);
        }
        dispatch(SCORE_SUBMITED, new GooglePlayResult { isSuccess = connected, message = connected ? score + " on " + leaderboardId : "not connected" });
    }

    public void ShowLeaderBoardById(string leaderboardId) =>
        Console.WriteLine("leaderboard " + leaderboardId + ": " + (GetLeaderBoard(leaderboardId)?.playerScore.score.ToString() ?? "no scores"));

    public void ShowRequestsAccepDialog() => Console.WriteLine("dialog: game requests");
}

public enum AndroidDialogResult { YES, NO }

public class AndroidDialog : EventDispatcher
{
    public event Action<AndroidDialogResult> OnComplete;

    public static AndroidDialog Create(string title, string message, string yes = "Yes", string no = "No")
    {
        Console.WriteLine("dialog: " + title + ": " + message + " [" + yes + " / " + no + "]");
        return new GameObject("AndroidDialog").AddComponent<AndroidDialog>();
    }
}

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message) => Console.WriteLine("popup: " + title + ": " + message);
}

public static class SA_StatusBar
{
    public static string text = "";
}

// No store here: every purchase is answered unpaid.
public static class GameBillingManagerExample
{
    public static void init() { }

    public static void purchase(string productId) => Console.WriteLine("billing: " + productId + " not paid");
}
