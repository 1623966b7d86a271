// Stand-in for the Facebook SDK (Facebook.Unity): FB.Init, sign-in as a fixed stand-in user, Graph API reads of that user's profile.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions.ToList();
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    internal class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public AccessToken AccessToken { get; set; }

        public string RawResult
        {
            get { return ResultDictionary == null ? null : MiniJSON.Json.Serialize(ResultDictionary); }
        }
    }

    public static class FB
    {
        // The stand-in user every sign-in gives.
        public const string StandInUserId = "100000000000001";
        public const string StandInToken = "standin-facebook-token";

        private static readonly Dictionary<string, object> _profile = new Dictionary<string, object>
        {
            { "id", StandInUserId },
            { "name", "Stand-in User" },
            { "first_name", "Stand-in" },
            { "last_name", "User" },
            { "gender", "male" }
        };

        public static string AppId { get; private set; }
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            // The short Init passes a null app id, so AppId stays null, whereas the SDK's short
            // Init reads the app id from its Facebook settings.
            Init(null, true, true, true, false, true, null, "en_US", onHideUnity, onInitComplete);
        }

        /// <summary>
        /// Only appId and onInitComplete are used; every other argument, onHideUnity included, is
        /// ignored, and the completion callback is handed to Engine.Post without any SDK being
        /// loaded.
        /// </summary>
        public static void Init(string appId, bool cookie, bool logging, bool status, bool xfbml, bool frictionlessRequests,
            string authResponse, string javascriptSDKLocale, HideUnityDelegate onHideUnity, InitDelegate onInitComplete)
        {
            AppId = appId;
            IsInitialized = true;
            if (onInitComplete != null)
                Engine.Post(() => onInitComplete());
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // No login dialog is shown: every requested permission is granted, and the token
            // always belongs to the same fixed user.
            List<string> granted = permissions == null ? new List<string>() : permissions.ToList();
            Engine.Post(() =>
            {
                Result result = new Result();
                if (!IsInitialized)
                    result.Error = "FB.Init has not completed";
                else
                {
                    AccessToken.CurrentAccessToken = new AccessToken(StandInToken, StandInUserId, granted);
                    result.AccessToken = AccessToken.CurrentAccessToken;
                    result.ResultDictionary = new Dictionary<string, object>
                    {
                        { "user_id", StandInUserId },
                        { "access_token", StandInToken },
                        { "granted_permissions", string.Join(",", granted) }
                    };
                }
                if (callback != null)
                    callback(result);
            });
        }

        // Answers reads of "/me" and "/<user id>" with the stand-in user's profile ("?fields=a,b" picks fields).
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Engine.Post(() =>
            {
                Result result = new Result();
                int q = query.IndexOf('?');
                string path = (q < 0 ? query : query.Substring(0, q)).Trim('/');
                // No Graph request goes over the network: only a GET of me or the fixed user id is
                // answered, from the built-in profile, and any other path or method gives an error
                // result.
                if (!IsLoggedIn)
                    result.Error = "An active access token must be used to query information about the current user.";
                else if (method != HttpMethod.GET || (path != "me" && path != StandInUserId))
                    result.Error = "Unsupported request: " + method + " " + query;
                else
                    result.ResultDictionary = SelectFields(q < 0 ? string.Empty : query.Substring(q + 1));
                if (callback != null)
                    callback(result);
            });
        }

        private static Dictionary<string, object> SelectFields(string queryString)
        {
            string[] fields = { "id", "name" };
            foreach (string pair in queryString.Split('&'))
            {
                if (pair.StartsWith("fields="))
                    fields = Uri.UnescapeDataString(pair.Substring(7)).Split(',');
            }
            Dictionary<string, object> answer = new Dictionary<string, object> { { "id", StandInUserId } };
            foreach (string field in fields)
            {
                object value;
                if (_profile.TryGetValue(field.Trim(), out value))
                    answer[field.Trim()] = value;
            }
            return answer;
        }
    }
}
