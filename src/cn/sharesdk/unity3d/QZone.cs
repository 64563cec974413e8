/*
 * Serializable share-platform settings with type code 6, a sort id, app credentials, and a flag
 * that prefers the client app.
 */
using System;

namespace cn.sharesdk.unity3d
{
    [Serializable]
    public class QZone : DevInfo
    {
        public const int type = 6;
        /// <summary>
        /// 网页标题在快捷分享列表中的位置  
        /// </summary>
        public string SortId = "1";
        public string AppId = "YOUR_QQ_APP_ID";
        public string AppKey = "YOUR_QQ_APP_KEY";
        /// <summary>
        /// 是否优先使用客户端分享  
        /// </summary>
        public bool ShareByAppClient = true;
    }
}
