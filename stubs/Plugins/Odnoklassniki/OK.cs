// Stand-in for the Odnoklassniki SDK: OK.Init, sign-in as a fixed stand-in user, the current user's profile.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Odnoklassniki
{
    public class OKUserInfo
    {
        public enum Field
        {
            uid,
            gender
        }

        public string uid;
        public string gender;
    }

    public static class OK
    {
        public const string StandInUserId = "500000000001";
        public const string StandInToken = "standin-ok-token";

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        public static string AccessToken { get; private set; }

        public static void Init(Action<bool> callback = null)
        {
            IsInitialized = true;
            if (callback != null)
                Engine.Post(() => callback(true));
        }

        public static void Auth(Action<bool> callback)
        {
            // No login screen or network call is made: after Init, each call signs in the same
            // fixed user at once.
            Engine.Post(() =>
            {
                if (IsInitialized)
                {
                    AccessToken = StandInToken;
                    IsLoggedIn = true;
                }
                else
                    Debug.LogError("OK.Auth called before OK.Init");
                if (callback != null)
                    callback(IsLoggedIn);
            });
        }

        // Gives the fields asked for, or all of them when none are named; null when nobody is signed in.
        public static void GetCurrentUser(Action<OKUserInfo> callback, params OKUserInfo.Field[] fields)
        {
            Engine.Post(() =>
            {
                OKUserInfo info = null;
                if (IsLoggedIn)
                {
                    IList<OKUserInfo.Field> wanted = fields == null || fields.Length == 0
                        ? Enum.GetValues<OKUserInfo.Field>()
                        : fields;
                    info = new OKUserInfo();
                    if (wanted.Contains(OKUserInfo.Field.uid))
                        info.uid = StandInUserId;
                    if (wanted.Contains(OKUserInfo.Field.gender))
                        info.gender = "male";
                }
                else
                    Debug.LogError("OK.GetCurrentUser: not logged in");
                callback(info);
            });
        }
    }
}
