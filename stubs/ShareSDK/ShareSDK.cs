// Stand-in for the ShareSDK sharing service's Unity plugin (cn.sharesdk.unity3d). It keeps the platforms'
// config and, on the next frame, answers shareContent through the given handler: Success when the platform
// was configured and the shared image existed when shareContent was called, Fail otherwise. Nothing leaves
// this machine.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ContentType { Auto, Text, Image, WebPage, Music, Video, App }
    public enum PlatformType { SinaWeibo, TencentWeibo, QZone, WeChat, WeChatMoments, WeChatFavorites, QQ }
    public enum ResponseState { Begin, Success, Fail, Cancel }
    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public class ShareSDK
    {
        public static string AppKey, CallbackObject;
        public static readonly Dictionary<PlatformType, Hashtable> Config = new Dictionary<PlatformType, Hashtable>();
        public static readonly List<Hashtable> Shared = new List<Hashtable>();

        public static void open(string appKey) { AppKey = appKey; }
        public static void setCallbackObjectName(string name) { CallbackObject = name; }
        public static void setPlatformConfig(PlatformType type, Hashtable configInfo) { Config[type] = configInfo; }

        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            string image = content["image"] as string;
            bool found = !string.IsNullOrEmpty(image) && File.Exists(image);
            Engine.Post(() =>
            {
                Hashtable error = null;
                if (AppKey == null || !Config.ContainsKey(type)) error = new Hashtable { { "error_msg", "platform not configured" } };
                else if (!found) error = new Hashtable { { "error_msg", "image not found: " + image } };
                if (error == null) Shared.Add(content);
                resultHandler(error == null ? ResponseState.Success : ResponseState.Fail, type, content, error, true);
            });
        }
    }
}
