// Stand-in for the ShareSDK plug-in's platform numbers and the base of its platform settings
// (QZone, WeChat, ... stay with the app).
using System;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1,
        QZone = 6,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24,
        WeChatFavorites = 37
    }

    [Serializable]
    public class DevInfo
    {
    }
}
