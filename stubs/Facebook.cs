// Stand-in for the Facebook SDK: answers from a social graph held in memory, a frame later.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;
using D = System.Collections.Generic.Dictionary<string, object>;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }

    public class Result : IGraphResult, ILoginResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        static D graph = new D();
        static FBRunner runner;

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void LoadGraph(string json)
        {
            graph = (D)Json.Deserialize(json);
            LogOut();
        }

        public static void LogOut() => AccessToken.CurrentAccessToken = null;

        /// <summary>
        /// This stub ignores appId and only calls back a frame later, while the SDK sets itself up
        /// for that app.
        /// </summary>
        public static void Init(string appId, InitDelegate onInitComplete = null) => Later(() => onInitComplete?.Invoke());

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback) => Answer(callback, () => IsLoggedIn ? Graph(query.TrimStart('/').Split('?'), method) : Reply(null, "no access token"));

        /// <summary>
        /// This stub prints the dialog, ignores photoURL and never reports a cancel, while the SDK
        /// shows a share dialog the player can cancel.
        /// </summary>
        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null) => Answer(callback, () => Dialog("Share dialog: " + contentURL + " " + contentTitle + " " + contentDescription));

        /// <summary>
        /// This stub ignores filters, excludeIds, maxRecipients and data, which the SDK passes on
        /// to its request dialog.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null) => Answer(callback, () => Dialog("App request dialog: " + title + ": " + message + (to == null ? "" : " to " + string.Join(", ", to))));

        static Result Dialog(string line)
        {
            Console.WriteLine(line);
            return Reply(new D());
        }

        /// <summary>
        /// This stub grants every asked permission at once and never cancels, while the SDK shows a
        /// login dialog the player can cancel.
        /// </summary>
        static void LogIn(IEnumerable<string> asked, FacebookDelegate<ILoginResult> callback) => Answer(callback, () =>
        {
            var t = AccessToken.CurrentAccessToken ?? new AccessToken { UserId = (string)Node("me")["id"], Permissions = new string[0] };
            t.Permissions = t.Permissions.Union(asked).ToList();
            AccessToken.CurrentAccessToken = t;
            return Reply(new D { ["user_id"] = t.UserId });
        });

        static D Node(string path) => (D)graph[path];

        static Result Graph(string[] query, HttpMethod method)
        {
            string path = query[0];
            Func<string, int> arg = k => int.Parse(query[1].Split('&').Select(a => a.Split('=')).First(a => a[0] == k)[1]);
            var ok = new D { ["success"] = true };
            if (method == HttpMethod.DELETE)
            {
                bool hit = graph.Remove(path);
                foreach (var n in graph.Values.OfType<D>())
                    hit |= n.GetValueOrDefault("data") is List<object> l && l.RemoveAll(i => Equals(((D)i).GetValueOrDefault("id"), path)) > 0;
                return Reply(ok, hit ? null : "unknown path " + path);
            }
            if (method == HttpMethod.POST)
            {
                if (path != "me/scores")
                    return Reply(null, "cannot post " + path);
                var l = (List<object>)Node("app/scores")["data"];
                var id = AccessToken.CurrentAccessToken.UserId;
                var e = l.Cast<D>().FirstOrDefault(x => Equals(((D)x["user"])["id"], id));
                if (e == null)
                    l.Add(e = new D { ["user"] = new D { ["id"] = id, ["name"] = Node("me")["name"] } });
                e["score"] = (long)arg("score");
                l.Sort((a, b) => Convert.ToDouble(((D)b)["score"]).CompareTo(Convert.ToDouble(((D)a)["score"])));
                return Reply(ok);
            }
            // This stub returns a blank texture of the asked size, not the profile image the SDK
            // returns.
            if (path.EndsWith("/picture"))
                return Reply(new D(), null, new Texture2D(arg("width"), arg("height")));
            return graph.ContainsKey(path) ? Reply(graph[path]) : Reply(null, "unknown path " + path);
        }

        static Result Reply(object body, string error = null, Texture2D texture = null)
        {
            var raw = Json.Serialize(error == null ? body : new D { ["error"] = error });
            return new Result { Error = error, RawResult = raw, ResultDictionary = (D)Json.Deserialize(raw), Texture = texture };
        }

        static void Answer<T>(FacebookDelegate<T> callback, Func<Result> reply) where T : IResult
        {
            var res = Application.internetReachability == NetworkReachability.NotReachable ? Reply(null, "network unreachable") : reply();
            Later(() => callback?.Invoke((T)(object)res));
        }

        static void Later(Action a)
        {
            if (runner == null)
                runner = new GameObject("~Facebook").AddComponent<FBRunner>();
            runner.queue.Add(a);
        }
    }

    class FBRunner : MonoBehaviour
    {
        internal List<Action> queue = new List<Action>(), due = new List<Action>();

        void Awake() => DontDestroyOnLoad(gameObject);

        // FixedUpdate opens a frame: what was asked before is answered in its Update.
        void FixedUpdate() => (due, queue) = (queue, due);

        void Update()
        {
            due.ForEach(a => a());
            due.Clear();
        }
    }
}
