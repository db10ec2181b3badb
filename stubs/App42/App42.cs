// Stand-in for the App42 back-end SDK (com.shephertz.app42.paas.sdk.csharp): one in-memory back
// end for users, JSON documents and scores behind App42API.Build…Service(). A request's work is
// done at once; its answer comes on a later frame, from a dispatcher object kept across scenes, as
// answers from the network would.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public class App42Exception : Exception
    {
        private readonly int httpErrorCode, appErrorCode;
        public App42Exception(string message, int httpErrorCode, int appErrorCode) : base(message)
        {
            this.httpErrorCode = httpErrorCode;
            this.appErrorCode = appErrorCode;
        }
        public int GetAppErrorCode() => appErrorCode;
        public int GetHttpErrorCode() => httpErrorCode;
    }

    public static class App42Log
    {
        private static bool debug;
        public static void SetDebug(bool on) => debug = on;
        public static void Console(string message) { if (debug) Debug.Log("App42: " + message); }
    }

    public static class App42API
    {
        /// <summary>
        /// The keys are ignored here and nothing is signed or sent, whereas the SDK keeps them to
        /// sign each request to the App42 servers.
        /// </summary>
        public static void Initialize(string apiKey, string secretKey) { }
        public static user.UserService BuildUserService() => new user.UserService();
        public static storage.StorageService BuildStorageService() => new storage.StorageService();
        public static game.ScoreBoardService BuildScoreBoardService() => new game.ScoreBoardService();
    }

    // Runs queued answers on the first frame after the one they were asked on.
    internal class App42Dispatcher : MonoBehaviour
    {
        private void Update() => App42Backend.Deliver();
    }

    public static class App42Backend
    {
        internal class UserRecord { public string name, password, email; }
        internal class DocRecord { public string id, json; }
        internal class ScoreRecord { public string id, game, user; public double value; }

        internal static readonly Dictionary<string, UserRecord> users = new Dictionary<string, UserRecord>();
        internal static readonly Dictionary<string, List<DocRecord>> collections = new Dictionary<string, List<DocRecord>>();
        internal static readonly List<ScoreRecord> scores = new List<ScoreRecord>();
        private static readonly List<(int frame, Action answer)> pending = new List<(int, Action)>();
        private static App42Dispatcher dispatcher;
        private static int ids;

        internal static string NewId() => (++ids).ToString("x8") + Guid.NewGuid().ToString("N").Substring(0, 16);

        internal static void Answer(App42CallBack callBack, Func<object> work)
        {
            if (dispatcher == null)
            {
                GameObject go = new GameObject("App42Dispatcher");
                dispatcher = go.AddComponent<App42Dispatcher>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            // The work is done when the request arrives; only the answer waits for a later frame.
            object response = null;
            App42Exception error = null;
            try { response = work(); }
            catch (App42Exception e) { error = e; }
            pending.Add((Time.frameCount, () =>
            {
                if (error != null) callBack.OnException(error);
                else callBack.OnSuccess(response);
            }));
        }

        internal static void Deliver()
        {
            List<(int frame, Action answer)> due = pending.FindAll(p => p.frame < Time.frameCount);
            pending.RemoveAll(p => p.frame < Time.frameCount);
            foreach ((int _, Action answer) in due)
            {
                try { answer(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static App42Exception Error(int http, int app, string message) => new App42Exception(message, http, app);

        // Documents are kept as the service hands them back: re-serialized, with a space after
        // each ':' and ','.
        internal static string Reserialize(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                StringBuilder sb = new StringBuilder();
                Write(doc.RootElement, sb);
                return sb.ToString();
            }
        }
        private static void Write(JsonElement e, StringBuilder sb)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    sb.Append('{');
                    bool first = true;
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        if (!first) sb.Append(", ");
                        first = false;
                        sb.Append(Quote(p.Name)).Append(": ");
                        Write(p.Value, sb);
                    }
                    sb.Append('}');
                    break;
                case JsonValueKind.Array:
                    sb.Append('[');
                    int i = 0;
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        if (i++ > 0) sb.Append(", ");
                        Write(item, sb);
                    }
                    sb.Append(']');
                    break;
                case JsonValueKind.String:
                    sb.Append(Quote(e.GetString()));
                    break;
                default:
                    sb.Append(e.GetRawText());
                    break;
            }
        }
        private static string Quote(string s) =>
            JsonSerializer.Serialize(s, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

        internal static bool EmailIsValid(string email) => email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        internal static void DropPending() => pending.Clear();

        internal static void Clear()
        {
            DropPending();
            users.Clear();
            collections.Clear();
            scores.Clear();
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.upload { }
