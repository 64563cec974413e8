/*
 * Serializable share-platform settings with type code 37 and sort id 7, holding an app id and
 * secret.
 */
using System;


namespace cn.sharesdk.unity3d
{
    [Serializable]
    public class WeChatFavorites : DevInfo
    {
        public const int type = 37;
        public string SortId = "7";

        public string AppId = "YOUR_WECHAT_APP_ID";
        public string AppSecret = "YOUR_WECHAT_APP_SECRET";
    }
}
