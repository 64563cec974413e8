// Stand-in for the ShareSDK plug-in's component and its sign-in and share service: a share is
// printed and reported shared; a user's profile comes from persistentDataPath/sharesdk/profile.json,
// {"QQ": {"user": {...}, "auth": {...}}, "WeChat": ..., "SinaWeibo": ...}; without one: Fail.
using System;
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;
        public EventHandler getFriendsHandler;
        public EventHandler followFriendHandler;

        int reqID;

        /// <summary>No list to tap: the share goes to the first platform offered (QZone, first of the app's list).</summary>
        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            PlatformType type = platforms != null && platforms.Length > 0 ? platforms[0] : PlatformType.QZone;
            string line = "ShareSDK share " + type + ":";
            foreach (DictionaryEntry e in new SortedList(content.ParamsFor(type))) line += " " + e.Key + "=" + e.Value;
            Console.WriteLine(line);
            // Reports Success with an empty result and shares nothing; the real plug-in shows a
            // menu and reports what the platform returns.
            if (shareHandler != null) shareHandler(++reqID, ResponseState.Success, type, new Hashtable());
        }

        public void GetUserInfo(PlatformType type)
        {
            // The user comes only from the profile file, not from the platform as in the real
            // plug-in; a missing file or entry gives Fail.
            Hashtable user = Profile(type, "user");
            Console.WriteLine("ShareSDK GetUserInfo " + type + (user == null ? ": no profile" : ""));
            if (showUserHandler != null) showUserHandler(++reqID, user != null ? ResponseState.Success : ResponseState.Fail, type,
                user ?? new Hashtable { { "msg", "no " + type + " profile in " + ProfilePath } });
        }

        public Hashtable GetAuthInfo(PlatformType type)
        {
            return Profile(type, "auth") ?? new Hashtable();
        }

        public void CancelAuthorize(PlatformType type)
        {
            // Only prints; the real plug-in also clears the platform's stored authorization.
            Console.WriteLine("ShareSDK CancelAuthorize " + type);
        }

        static string ProfilePath { get { return Application.persistentDataPath + "/sharesdk/profile.json"; } }

        static Hashtable Profile(PlatformType type, string part)
        {
            if (!File.Exists(ProfilePath)) return null;
            JsonData all = JsonMapper.ToObject(File.ReadAllText(ProfilePath));
            string key = type.ToString();
            return all.ContainsKey(key) && all[key].ContainsKey(part) ? Plain(all[key][part]) as Hashtable : null;
        }

        static object Plain(JsonData d)
        {
            if (d == null) return null;
            if (d.IsObject) { Hashtable h = new Hashtable(); foreach (string k in d.Keys) h[k] = Plain(d[k]); return h; }
            if (d.IsArray) { ArrayList a = new ArrayList(); foreach (JsonData e in d) a.Add(Plain(e)); return a; }
            return d.IsString ? (string)d : d.IsBoolean ? (object)(bool)d : d.IsDouble ? (object)(double)d : d.IsLong ? (object)(long)d : (int)d;
        }
    }

    public class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return json == null ? "null" : JsonMapper.ToJson(json);
        }
    }
}
