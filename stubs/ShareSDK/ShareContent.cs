// Stand-in for the ShareSDK plug-in's share content: the fields set, and per platform a copy
// taken when it is customized.
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public class ShareContent
    {
        Hashtable shareParams = new Hashtable();
        Hashtable customize = new Hashtable();

        public void SetTitle(string title) { shareParams["title"] = title; }
        public void SetTitleUrl(string titleUrl) { shareParams["titleUrl"] = titleUrl; }
        public void SetText(string text) { shareParams["text"] = text; }
        public void SetImageUrl(string imageUrl) { shareParams["imageUrl"] = imageUrl; }
        public void SetImagePath(string imagePath) { shareParams["imagePath"] = imagePath; }
        public void SetUrl(string url) { shareParams["url"] = url; }
        public void SetSite(string site) { shareParams["site"] = site; }
        public void SetSiteUrl(string siteUrl) { shareParams["siteUrl"] = siteUrl; }
        public void SetComment(string comment) { shareParams["comment"] = comment; }
        public void SetShareType(int shareType) { shareParams["shareType"] = shareType; }

        public void SetShareContentCustomize(PlatformType platform, ShareContent content)
        {
            customize[platform] = content.shareParams.Clone();
        }

        /// <summary>What is shared to platform.</summary>
        internal Hashtable ParamsFor(PlatformType platform)
        {
            return (Hashtable)(customize[platform] ?? shareParams);
        }
    }
}
