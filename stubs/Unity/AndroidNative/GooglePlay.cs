// Stand-in for Stan's Android Native Google Play sign-in: Connect signs a local player in (GP_USER_ID / GP_USER_NAME, else fixed defaults).
using System;

public enum GP_ConnectionResultCode
{
    SUCCESS = 0,
    INVALID_ACCOUNT = 5,
    CANCELED = 13,
}

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;
    public GooglePlayConnectionResult(GP_ConnectionResultCode code) { this.code = code; }
    public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayerTemplate
{
    public string playerId;
    public string name;
    public string iconImageUrl;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected;
    public static event Action ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public bool IsConnected { get; private set; }

    // Signs the local player in and reports it at once: first the connection result (success), then the player connected.
    public void Connect()
    {
        IsConnected = true;
        SA_Singleton<GooglePlayManager>.Instance.player = new GooglePlayerTemplate
        {
            playerId = Env("GP_USER_ID", "gp-local-1"),
            name = Env("GP_USER_NAME", "Google Player"),
            iconImageUrl = string.Empty,
        };
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
        ActionPlayerConnected?.Invoke();
    }

    public void Disconnect()
    {
        if (!IsConnected) return;
        IsConnected = false;
        SA_Singleton<GooglePlayManager>.Instance.player = null;
        ActionPlayerDisconnected?.Invoke();
    }

    static string Env(string name, string def)
    {
        string v = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(v) ? def : v;
    }
}

// Holds the signed-in player (null while nobody is connected).
public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public GooglePlayerTemplate player { get; internal set; }
}
