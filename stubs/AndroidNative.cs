// Stand-in for the Android Native plug-in (not rebuilt): Google Play sign-in and leaderboards,
// billing and local notifications, answered on this machine as DESIGN.md says. Nothing is paid: the
// inventory is empty unless a test's own call adds a product. Sign-in succeeds unless a test asks
// it to fail.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The plug-in's services live on one object each, kept across scene loads.</summary>
public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T live;

    public static T instance
    {
        get
        {
            if (live == null)
                live = FindObjectOfType<T>();
            if (live == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                live = go.AddComponent<T>();
            }
            return live;
        }
    }

    public static T Instance { get { return instance; } }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnectionResult
{
    public string code;
    public bool IsSuccess { get { return code == "SUCCESS"; } }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected = delegate { };
    public static event Action ActionPlayerDisconnected = delegate { };
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
    public static GPConnectionState State { get; private set; }
    string account;
    bool failNext;

    public void Connect() { Connect(Environment.UserName + "@localhost"); }

    public void Connect(string account)
    {
        this.account = account;
        State = GPConnectionState.STATE_CONNECTING;
    }

    /// <summary>Only a test calls this: the next sign-in fails.</summary>
    public void FailNextSignIn() { failNext = true; }

    void Update()
    {
        if (account == null)
            return;
        string signingIn = account;
        account = null;
        if (failNext)
        {
            failNext = false;
            State = GPConnectionState.STATE_DISCONNECTED;
            Console.WriteLine("[google play] sign-in of " + signingIn + " failed");
            ActionConnectionResultReceived(new GooglePlayConnectionResult { code = "SIGN_IN_FAILED" });
            ActionPlayerDisconnected();
            return;
        }
        GooglePlayManager.instance.currentAccount = signingIn;
        GooglePlayManager.instance.player = new GooglePlayerTemplate { name = signingIn.Split('@')[0] };
        State = GPConnectionState.STATE_CONNECTED;
        Console.WriteLine("[google play] signed in " + signingIn);
        ActionConnectionResultReceived(new GooglePlayConnectionResult { code = "SUCCESS" });
        ActionPlayerConnected();
    }

    void OnDestroy() { State = GPConnectionState.STATE_DISCONNECTED; }
}

public class GooglePlayerTemplate
{
    public string name;
    public Texture2D icon;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public string currentAccount;
    public GooglePlayerTemplate player;
    readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

    /// <summary>Keeps the player's best score on the leaderboard.</summary>
    public void SubmitScore(string leaderboardName, long score)
    {
        if (!boards.ContainsKey(leaderboardName))
            boards[leaderboardName] = new Dictionary<string, long>();
        Dictionary<string, long> board = boards[leaderboardName];
        // Keeps the higher of the old and new score under the player's name on every board, while
        // Google Play leaderboards can also be set to rank lower scores first.
        board[player.name] = board.TryGetValue(player.name, out long best) ? Math.Max(best, score) : score;
        Console.WriteLine("[google play] " + leaderboardName + ": " + player.name + " submitted " + score);
    }

    public void ShowLeaderBoardsUI()
    {
        foreach (KeyValuePair<string, Dictionary<string, long>> board in boards)
            foreach (KeyValuePair<string, long> entry in board.Value.OrderByDescending(e => e.Value))
                Console.WriteLine("[google play] " + board.Key + ": " + entry.Key + " " + entry.Value);
    }
}

public class AndroidInventory
{
    readonly List<string> purchased = new List<string>();

    public bool IsProductPurchased(string SKU) { return purchased.Contains(SKU); }

    /// <summary>Only a test calls this: the store never pays here.</summary>
    public void AddProduct(string SKU) { purchased.Add(SKU); }

    internal bool Remove(string SKU) { return purchased.Remove(SKU); }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public AndroidInventory Inventory = new AndroidInventory();
    readonly List<string> requests = new List<string>();

    public void Connect() { Console.WriteLine("[billing] connected"); }

    public void Purchase(string SKU) { requests.Add(SKU); }

    public void Consume(string SKU)
    {
        Console.WriteLine("[billing] " + SKU + (Inventory.Remove(SKU) ? " consumed" : " not owned"));
    }

    void Update()
    {
        foreach (string SKU in requests)
            Console.WriteLine("[billing] purchase of " + SKU + ": not paid");
        requests.Clear();
    }
}

public class GPProductTemplate
{
    public static readonly GPProductTemplate coin_pack_one = new GPProductTemplate { SKU = "coin_pack_one" };
    public string SKU;
}

public static class GPaymnetManagerExample
{
    public static bool isInited;

    public static void init()
    {
        AndroidInAppPurchaseManager.Instance.Connect();
        isInited = true;
    }

    public static void consume(string SKU) { AndroidInAppPurchaseManager.Instance.Consume(SKU); }
}

public class AndroidNotificationBuilder
{
    public readonly int Id, Time;
    public readonly string Title, Message;

    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id;
        Title = title;
        Message = message;
        Time = time;
    }

    public void SetIconName(string name) { }
    public void SetSoundName(string name) { }
    public void SetVibration(bool vibration) { }
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
    public event Action<int> OnNotificationIdLoaded = delegate { };
    readonly List<AndroidNotificationBuilder> scheduled = new List<AndroidNotificationBuilder>();
    bool asked;

    /// <summary>Answers on the next frame with LAUNCH_NOTIFICATION_ID, or -1 for a plain launch.</summary>
    public void LocadAppLaunchNotificationId() { asked = true; }

    void Update()
    {
        if (!asked)
            return;
        asked = false;
        int id;
        OnNotificationIdLoaded(int.TryParse(Environment.GetEnvironmentVariable("LAUNCH_NOTIFICATION_ID"), out id) ? id : -1);
    }

    public void ScheduleLocalNotification(AndroidNotificationBuilder notification)
    {
        scheduled.Add(notification);
        Console.WriteLine("[notification] " + notification.Id + " in " + notification.Time + " s: " + notification.Title + ": " + notification.Message);
    }

    public void CancelLocalNotification(int id, bool clearFromPrefs)
    {
        scheduled.RemoveAll(n => n.Id == id);
        Console.WriteLine("[notification] " + id + " cancelled");
    }

    public void CancelAllLocalNotifications()
    {
        scheduled.Clear();
        Console.WriteLine("[notification] all cancelled");
    }
}

namespace SA.Analytics.Google
{
    public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
    {
        public void SendView(string screenName) { Console.WriteLine("[analytics] view " + screenName); }
    }
}
