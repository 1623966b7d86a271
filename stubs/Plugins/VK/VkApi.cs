// Stand-in for the VK plug-in (com.calroRix.VkUnityPlugin): sign-in as a fixed stand-in user and answers to API calls about that user.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.calroRix.VkUnityPlugin
{
    public class VKToken
    {
        public string access_token;
        public string user_id;
    }

    public class VKError
    {
        public int error_code;
        public string error_msg;
    }

    public class VKRequest
    {
        public string url;
        public Action<VKRequest> CallBackFunction;
        public VKError error;
        public string response;
    }

    public class VKUser
    {
        public int sex;

        public static VKUser Deserialize(object data)
        {
            Dictionary<string, object> dict = (Dictionary<string, object>)data;
            VKUser user = new VKUser();
            object sex;
            if (dict.TryGetValue("sex", out sex))
                user.sex = Convert.ToInt32(sex);
            return user;
        }
    }

    public class VkApi
    {
        public const string StandInUserId = "10000001";
        public const string StandInToken = "standin-vk-token";

        private static readonly VkApi _instance = new VkApi();

        public static VkApi VkApiInstance
        {
            get { return _instance; }
        }

        public static VKToken CurrentToken { get; private set; }

        public bool IsUserLoggedIn
        {
            get { return CurrentToken != null; }
        }

        public event Action LoggedIn;

        public void Login()
        {
            // No authorization page is shown; each call signs in the same fixed user and then
            // raises LoggedIn.
            Engine.Post(() =>
            {
                CurrentToken = new VKToken { access_token = StandInToken, user_id = StandInUserId };
                Action handler = LoggedIn;
                if (handler != null)
                    handler();
            });
        }

        // Runs "method?param=value&..." against the stand-in user; only users.get is known, and only of that user.
        public void Call(VKRequest request)
        {
            Engine.Post(() =>
            {
                int q = request.url.IndexOf('?');
                string method = q < 0 ? request.url : request.url.Substring(0, q);
                Dictionary<string, string> args = new Dictionary<string, string>();
                if (q >= 0)
                {
                    foreach (string pair in request.url.Substring(q + 1).Split('&'))
                    {
                        int eq = pair.IndexOf('=');
                        if (eq > 0)
                            args[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                    }
                }

                request.error = null;
                request.response = null;
                // No request goes over the network; error codes 5 and 3 and their messages match
                // the VK API's, but every method other than users.get gives code 3 here.
                if (!IsUserLoggedIn)
                    request.error = new VKError { error_code = 5, error_msg = "User authorization failed" };
                else if (method == "users.get")
                    request.response = MiniJSON.Json.Serialize(new Dictionary<string, object> { { "response", UsersGet(args) } });
                else
                    request.error = new VKError { error_code = 3, error_msg = "Unknown method passed: " + method };
                if (request.CallBackFunction != null)
                    request.CallBackFunction(request);
            });
        }

        private static List<object> UsersGet(Dictionary<string, string> args)
        {
            string ids;
            if (!args.TryGetValue("user_ids", out ids) || ids.Length == 0)
                ids = CurrentToken.user_id;
            List<object> users = new List<object>();
            foreach (string id in ids.Split(','))
            {
                // Any other id is left out of the answer, while the VK API would return that user
                // as well.
                if (id != StandInUserId)
                    continue;
                users.Add(new Dictionary<string, object>
                {
                    { "id", long.Parse(id) },
                    { "first_name", "Stand-in" },
                    { "last_name", "User" },
                    { "sex", 2 }
                });
            }
            return users;
        }
    }
}
