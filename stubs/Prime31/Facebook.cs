// Stand-in for Prime31's Facebook plugin (Facebook, FacebookAndroid, FacebookManager, P31Error,
// HTTPVerb, FacebookSessionDefaultAudience, ResultLogger) and for the graph.facebook.com addresses
// fetched through WWW: a local sign-in service over LocalPlayers. Answers come a frame later.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
    public enum HTTPVerb { GET, POST }

    public enum FacebookSessionDefaultAudience { Everyone }

    public class P31Error
    {
        public string message;
        public P31Error(string message) { this.message = message; }
        public override string ToString() { return message; }
    }

    public static class ResultLogger
    {
        public static void logObject(object result) { Debug.Log(JsonSerializer.Serialize(result)); }
    }

    // Raises the events, and runs the answers queued by Later at the next frame's Update.
    public class FacebookManager : MonoBehaviour
    {
        public static event Action sessionOpenedEvent;
        public static event Action<P31Error> loginFailedEvent;
        public static event Action reauthorizationSucceededEvent;
        public static event Action<P31Error> reauthorizationFailedEvent;

        private static readonly Queue<Action> pending = new Queue<Action>();
        private static FacebookManager instance;

        internal static void Later(Action answer)
        {
            pending.Enqueue(answer);
            if (instance == null)
            {
                var go = new GameObject("FacebookManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<FacebookManager>();
            }
        }

        private void Update()
        {
            for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
        }

        internal static void LoginAnswer(string error)
        {
            if (error == null) sessionOpenedEvent?.Invoke();
            else loginFailedEvent?.Invoke(new P31Error(error));
        }

        internal static void ReauthorizationAnswer(string error)
        {
            if (error == null) reauthorizationSucceededEvent?.Invoke();
            else reauthorizationFailedEvent?.Invoke(new P31Error(error));
        }
    }

    public static class FacebookAndroid
    {
        // The local player (an id in LocalPlayers) that a login signs in: the host's --player.
        public static string localPlayerId = LocalPlayers.all[0].id;
        // The player whose session is open, or null.
        public static string sessionPlayerId;

        public static void init(bool printDebugLogs) { }

        public static bool isSessionValid() { return sessionPlayerId != null; }

        /// <summary>
        /// The permissions are ignored and no sign-in screen appears: the session opens for
        /// localPlayerId unless offline or unknown, where the plugin asks the user to sign in and
        /// grant them.
        /// </summary>
        public static void loginWithReadPermissions(string[] permissions)
        {
            string id = localPlayerId;
            string error = Offline() ? "offline"
                : LocalPlayers.Find(id) == null ? "no local player " + id : null;
            FacebookManager.Later(() =>
            {
                if (error == null) sessionPlayerId = id;
                FacebookManager.LoginAnswer(error);
            });
        }

        /// <summary>
        /// Grants the permissions without asking the user, as the plugin would, and ignores the
        /// audience; it fails only when offline or without a session.
        /// </summary>
        public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
        {
            string error = Offline() ? "offline" : sessionPlayerId == null ? "no session" : null;
            FacebookManager.Later(() => FacebookManager.ReauthorizationAnswer(error));
        }

        /// <summary>
        /// Shows no dialog for the user to complete or cancel, unlike the plugin: the options are
        /// posted at once as the session's player, with nothing told of the outcome.
        /// </summary>
        public static void showDialog(string dialogType, Dictionary<string, string> options)
        {
            var post = new Dictionary<string, object>();
            foreach (var kv in options) post[kv.Key] = kv.Value;
            post["dialog"] = dialogType;
            Facebook.instance.Post(post, null);
        }

        internal static bool Offline()
        {
            return Application.internetReachability == NetworkReachability.NotReachable;
        }
    }

    public class Facebook
    {
        public static readonly Facebook instance = new Facebook();
        // Every post made, each with "from" (the poster's id) and what was posted.
        public static readonly List<Dictionary<string, object>> posts = new List<Dictionary<string, object>>();

        public void getFriends(Action<string, object> completionHandler)
        {
            graphRequest("me/friends", HTTPVerb.GET, null, completionHandler);
        }

        // "me" answers {id, name}; "me/friends" answers the JSON text {"data":[{name, id}...]};
        // a POST to "me/feed" posts the parameters.
        public void graphRequest(string graphPath, HTTPVerb httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
        {
            if (graphPath == "me/feed" && httpMethod == HTTPVerb.POST)
            {
                Post(new Dictionary<string, object>(parameters), completionHandler);
                return;
            }
            Answer(completionHandler, me =>
            {
                if (graphPath == "me")
                    return new Dictionary<string, object> { { "id", me.id }, { "name", me.name } };
                if (graphPath != "me/friends") return null;
                var friends = new List<Dictionary<string, string>>();
                foreach (var p in LocalPlayers.all)
                    if (p != me) friends.Add(new Dictionary<string, string> { { "name", p.name }, { "id", p.id } });
                return JsonSerializer.Serialize(new Dictionary<string, object> { { "data", friends } });
            });
        }

        public void postImage(byte[] image, string message, Action<string, object> completionHandler)
        {
            Post(new Dictionary<string, object> { { "message", message }, { "image", image } }, completionHandler);
        }

        public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
        {
            Post(new Dictionary<string, object>
            {
                { "message", message }, { "link", link }, { "name", linkName }, { "picture", linkToImage }, { "caption", caption },
            }, completionHandler);
        }

        internal void Post(Dictionary<string, object> post, Action<string, object> completionHandler)
        {
            Answer(completionHandler, me =>
            {
                post["from"] = me.id;
                posts.Add(post);
                return new Dictionary<string, object> { { "id", me.id + "_" + posts.Count } };
            });
        }

        // Runs the request for the signed-in player a frame later and hands its result (null
        // meaning an unknown path) or an error to the handler.
        private static void Answer(Action<string, object> completionHandler, Func<LocalPlayer, object> request)
        {
            LocalPlayer me = LocalPlayers.Find(FacebookAndroid.sessionPlayerId);
            string error = FacebookAndroid.Offline() ? "offline" : me == null ? "no session" : null;
            FacebookManager.Later(() =>
            {
                object result = error == null ? request(me) : null;
                if (error == null && result == null) error = "unknown graph path";
                if (completionHandler != null) completionHandler(error, result);
            });
        }

        // The graph addresses fetched through WWW: http://graph.facebook.com/ID answers the
        // JSON text {"id", "name"}; ID/picture answers the bytes of a one-pixel PNG.
#pragma warning disable CA2255 // registering with WWW when the stand-ins load is the point
        [ModuleInitializer]
        internal static void Register()
        {
            WWW.servers.Add((www, form) =>
            {
                Uri uri;
                if (!Uri.TryCreate(www.url, UriKind.Absolute, out uri) || uri.Host != "graph.facebook.com") return false;
                string[] parts = uri.AbsolutePath.Trim('/').Split('/');
                LocalPlayer p = LocalPlayers.Find(parts[0]);
                // Every player's picture is the same fixed bytes, where the real graph address
                // gives each user's own profile picture.
                if (p == null || parts.Length > 2 || (parts.Length == 2 && parts[1] != "picture"))
                    www.error = "404 Not Found";
                else if (parts.Length == 2)
                    www.bytes = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
                else
                    www.text = JsonSerializer.Serialize(new Dictionary<string, string> { { "id", p.id }, { "name", p.name } });
                return true;
            });
        }
    }
}
