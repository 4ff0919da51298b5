// Stand-in for the Facebook SDK (Facebook.Unity): signs a local player in, answers "/me", takes no payments; callbacks run at once.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IPayResult : IResult { }

    sealed class FBResult : ILoginResult, IGraphResult, IPayResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB
    {
        static string FUserId;
        static string FUserName;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return FUserId != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        // Signs in the local player: FB_USER_ID / FB_USER_NAME from the environment, else "fb-local-1" / "Facebook Player".
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            FBResult r = new FBResult();
            if (!IsInitialized)
            {
                r.Error = "FB.Init() has not been called";
            }
            else
            {
                FUserId = Env("FB_USER_ID", "fb-local-1");
                FUserName = Env("FB_USER_NAME", "Facebook Player");
                r.RawResult = Me();
            }
            callback?.Invoke(r);
        }

        public static void LogOut() { FUserId = null; FUserName = null; }

        // Only "/me" is known: the signed-in player's {"id","name"}; anything else, or no sign-in, is an error.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            FBResult r = new FBResult();
            string path = (query ?? string.Empty).Split('?')[0].TrimEnd('/');
            if (!IsLoggedIn) r.Error = "Not logged in";
            else if (path == "/me" || path == "me") r.RawResult = Me();
            else r.Error = "Unknown graph path " + query;
            callback?.Invoke(r);
        }

        public static class Canvas
        {
            // No payments here: the callback gets an error and nothing is bought.
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null,
                int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null,
                FacebookDelegate<IPayResult> callback = null)
            {
                callback?.Invoke(new FBResult { Error = "Payments are not available" });
            }
        }

        static string Me() { return JsonSerializer.Serialize(new Dictionary<string, string> { { "id", FUserId }, { "name", FUserName } }); }
        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? def : v;
        }
    }
}

namespace Facebook.Unity.Example
{
    // The SDK example menu base, reduced to what the example Pay window calls. No immediate-mode GUI here:
    // buttons are never pressed and text fields keep their text.
    public abstract class MenuBase : UnityEngine.MonoBehaviour
    {
        protected string LastResponse { get; set; } = string.Empty;

        protected abstract void GetGui();
        protected bool Button(string label) { return false; }
        protected void LabelAndTextField(string label, ref string text) { }
        protected void HandleResult(IResult result)
        {
            if (result == null) LastResponse = "Null Response";
            else if (!string.IsNullOrEmpty(result.Error)) LastResponse = "Error Response: " + result.Error;
            else if (result.Cancelled) LastResponse = "Cancelled Response: " + result.RawResult;
            else LastResponse = "Success Response: " + result.RawResult;
            UnityEngine.Debug.Log(LastResponse);
        }
    }
}
