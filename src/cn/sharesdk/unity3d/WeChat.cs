/*
 * Serializable share-platform settings with type code 22 and sort id 5. They hold an app id, an
 * app secret and an approval-bypass flag that starts as false.
 */
using System;


namespace cn.sharesdk.unity3d
{
    [Serializable]
    public class WeChat : DevInfo
    {
        public const int type = 22;
        public string SortId = "5";
        public string AppId = "YOUR_WECHAT_APP_ID";
        public string AppSecret = "YOUR_WECHAT_APP_SECRET";
        /// <summary>
        /// 是否跳过审核  *
        ///  是否跳过审核  *
        ///  跳过审核之后无法再进入审核（如果已审核为不通过状态，调用该接口会返回 “该应用已经审核，请在 http://open.weixin.qq.com 中查看审核状态，此状态不可修改”），  *
        ///  请慎重操作。  *
        /// </summary>
        public bool BypassApproval;
    }
}
