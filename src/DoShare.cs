/*
 * Connects a Unity scene to ShareSDK for social sharing and for third-party login on QQ, WeChat
 * and Sina Weibo. Start takes the ShareSDK component on the same GameObject and registers the five
 * result callbacks, so it must run before any share or user-info call. The share methods build a
 * ShareContent, attach variants for individual platforms and open the platform picker. getUserInfo
 * requests a profile, and its callback exchanges that profile with the app's login service for a
 * user id. Share and login outcomes go by SendMessage to the GameObject named in the static
 * productWebViewShowName, which must be set first through setProductWebViewShowName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using LitJson;
	
public class DoShare : MonoBehaviour
{
    public GUISkin demoSkin;
    /// <summary>
    /// The handlers look this name up with GameObject.Find each time they report back.
    /// GameObject.Find returns only active objects, so this must name an active GameObject, or the
    /// SendMessage calls on the null result throw.
    /// </summary>
    public static string productWebViewShowName;
	/// <summary>
	/// Start sets this from this GameObject's components, so any value assigned in the inspector is
	/// replaced.
	/// </summary>
	public ShareSDK ssdk;
	
	void Start()
    {
        // GetComponent returns null when no ShareSDK is attached, and every later use of ssdk
        // would then throw, so the component must sit on this same GameObject.
        ssdk = this.gameObject.GetComponent<ShareSDK>();
        // The handlers are assigned before any request is made, so callbacks from the first share
        // or login reach this object.
        ssdk.authHandler = OnAuthResultHandler;
        ssdk.shareHandler = OnShareResultHandler;
        ssdk.showUserHandler = OnGetUserInfoResultHandler;
        ssdk.getFriendsHandler = OnGetFriendsResultHandler;
        ssdk.followFriendHandler = OnFollowFriendResultHandler;
	}
	void Update()
    {
		// On Android the back button is reported as Escape, so backing out of this scene quits the
		// application.
		if (Input.GetKeyDown(KeyCode.Escape))
        {
			Application.Quit();
		}
	}
    
	void OnGUI()
    {
	}


    public static void setProductWebViewShowName(string name)
    {
        UnityEngine.Debug.Log("setProductWebViewShowName");
        // The handlers resolve the receiver by this name when the callback runs, not when the
        // request is made, so the name must be set before the first share or login result arrives.
        productWebViewShowName = name;
    }


    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="contentStr">Content string.</param>
    /// <param name="picUrl">Pic URL.</param>
    public void shareInfo(string title, string contentStr, string picUrl)
    {
        UnityEngine.Debug.Log("shareMenuBarcode");

        UnityEngine.Debug.Log(title);

        UnityEngine.Debug.Log(contentStr);

        UnityEngine.Debug.Log(picUrl);
        
        // The title is also used as the site name and the body as the comment, so platforms that
        // read either field show the same text. This path uses share type 0 and no per-platform
        // variants.
        ShareContent content = new ShareContent();

        content.SetTitle(title);
        content.SetSite(title);
        content.SetText(contentStr);
        content.SetComment(contentStr);

        content.SetImageUrl(picUrl);
        content.SetShareType(0);

        // The first argument is passed as null and the last two as 100. The chosen platform's
        // outcome comes back through OnShareResultHandler.
        ssdk.ShowPlatformList(null, content, 100, 100);
    }
    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="data">Data.</param>
    public void shareMenu(string data)
    {
        UnityEngine.Debug.Log(data);

        ShareContent content = new ShareContent();
        // data is appended to the fixed share link base, and the same link goes into the text,
        // title URL, site URL and URL. A work id of 123 therefore ends every link with 123.
        content.SetText("小伙伴快来围观我的设计大作！ http://m.valnorix.example/H5/Share/" + data + " 爱定客专门做定制的平台，一件起订，七天发货。");
        // The preview image is read from the local file web/img/preimg/pre0.png under
        // persistentDataPath, so that file must already exist when sharing.
        content.SetImagePath(Application.persistentDataPath + "/" + "web" + "/" +"img"+"/"+"preimg" + "/" + "pre0.png");
        content.SetTitle("小伙伴快来围观我的设计大作！");
        content.SetTitleUrl("http://m.valnorix.example/H5/Share/" + data);
        content.SetSite("小伙伴快来围观我的设计大作！");
        content.SetSiteUrl("http://m.valnorix.example/H5/Share/" + data);
        content.SetUrl("http://m.valnorix.example/H5/Share/" + data);
        content.SetComment("爱定客专门做定制的平台，一件起订，七天发货。");
        content.SetShareType(0);

        // A second content, with share type 4 and only the slogan as text, is built for WeChat,
        // QZone and QQ and overrides the default content on those platforms.
        ShareContent weChatShareContent = new ShareContent();
        weChatShareContent.SetTitle("小伙伴快来围观我的设计大作！");
        weChatShareContent.SetTitleUrl("http://m.valnorix.example/H5/Share/" + data);
        weChatShareContent.SetText("爱定客专门做定制的平台，一件起订，七天发货。");
        weChatShareContent.SetImagePath(Application.persistentDataPath + "/" + "web" + "/" + "img" + "/" + "preimg" + "/" + "pre0.png");
        weChatShareContent.SetSite("小伙伴快来围观我的设计大作！");
        weChatShareContent.SetSiteUrl("http://m.valnorix.example/H5/Share/" + data);
        weChatShareContent.SetUrl("http://m.valnorix.example/H5/Share/" + data);
        weChatShareContent.SetComment("爱定客专门做定制的平台，一件起订，七天发货。");
        weChatShareContent.SetShareType(4);

        content.SetShareContentCustomize(PlatformType.WeChat, weChatShareContent);
        content.SetShareContentCustomize(PlatformType.QZone, weChatShareContent);
        content.SetShareContentCustomize(PlatformType.QQ, weChatShareContent);

        // The title is changed after the three earlier registrations and before the WeChat Moments
        // one, so Moments is registered with the long combined title.
        weChatShareContent.SetTitle("小伙伴快来围观我的设计大作！爱定客专门做定制的平台，一件起订，七天发货。");
        content.SetShareContentCustomize(PlatformType.WeChatMoments, weChatShareContent);

        ssdk.ShowPlatformList(null, content, 100, 100);

    }

    /// <summary>
    /// Shares the menu2.
    /// </summary>
    /// <param name="picUrl">Pic URL.</param>
    /// <param name="workid">Workid.</param>
    public void shareMenu2(string picUrl,string workid)
    {
        UnityEngine.Debug.Log("shareMenu2");
        UnityEngine.Debug.Log(picUrl);
        UnityEngine.Debug.Log(workid);

        // This follows the same layout as shareMenu, except that the image comes from the remote
        // picUrl instead of the local preview file and workid supplies the link suffix.
        ShareContent content = new ShareContent();
        content.SetText("小伙伴快来围观我的设计大作！ http://m.valnorix.example/H5/Share/" + workid + " 爱定客专门做定制的平台，一件起订，七天发货。");
        content.SetImageUrl(picUrl);
        content.SetTitle("小伙伴快来围观我的设计大作！");
        content.SetTitleUrl("http://m.valnorix.example/H5/Share/" + workid);
        content.SetSite("小伙伴快来围观我的设计大作！");
        content.SetSiteUrl("http://m.valnorix.example/H5/Share/" + workid);
        content.SetUrl("http://m.valnorix.example/H5/Share/" + workid);
        content.SetComment("爱定客专门做定制的平台，一件起订，七天发货。");
        content.SetShareType(0);

        ShareContent weChatShareContent = new ShareContent();
        weChatShareContent.SetTitle("小伙伴快来围观我的设计大作！");
        weChatShareContent.SetTitleUrl("http://m.valnorix.example/H5/Share/" + workid);
        weChatShareContent.SetText("爱定客专门做定制的平台，一件起订，七天发货。");
        weChatShareContent.SetImageUrl( picUrl);
        weChatShareContent.SetSite("小伙伴快来围观我的设计大作！");
        weChatShareContent.SetSiteUrl("http://m.valnorix.example/H5/Share/" + workid);
        weChatShareContent.SetUrl("http://m.valnorix.example/H5/Share/" + workid);
        weChatShareContent.SetComment("爱定客专门做定制的平台，一件起订，七天发货。");
        weChatShareContent.SetShareType(4);

        content.SetShareContentCustomize(PlatformType.WeChat, weChatShareContent);
        content.SetShareContentCustomize(PlatformType.QZone, weChatShareContent);
        content.SetShareContentCustomize(PlatformType.QQ, weChatShareContent);

        weChatShareContent.SetTitle("小伙伴快来围观我的设计大作！爱定客专门做定制的平台，一件起订，七天发货。");
        content.SetShareContentCustomize(PlatformType.WeChatMoments, weChatShareContent);

        ssdk.ShowPlatformList(null, content, 100, 100);

    }

    public void shareMenu3(string picUrl, string url,string text)
    {
        UnityEngine.Debug.Log("shareMenu3");
        UnityEngine.Debug.Log(picUrl);
        UnityEngine.Debug.Log(url);
        UnityEngine.Debug.Log(text);

        ShareContent content = new ShareContent();
        // Text and URL are joined with no separator, so text "Look " with url "u" gives "Look u".
        // A null url adds nothing, because C# concatenation treats null as empty.
        content.SetText(text+url);
        // Image and URL fields are set only for values that are neither null nor empty, so an
        // empty picUrl shares text alone.
        if(picUrl!=null&&!picUrl.Equals(string.Empty))
        {
            content.SetImageUrl(picUrl);
        }
        content.SetTitle(text);
        if (url != null && !url.Equals(string.Empty))
        {
            content.SetTitleUrl(url);
        }
        content.SetSite(text);
        if (url != null && !url.Equals(string.Empty))
        {
            content.SetSiteUrl(url);
            content.SetUrl(url); 
        }

        content.SetComment(text);
        content.SetShareType(0);

        ShareContent weChatShareContent = new ShareContent();
        weChatShareContent.SetTitle(text);
        if (url != null && !url.Equals(string.Empty))
        {
            weChatShareContent.SetTitleUrl(url);
        }
        // The variant's text leaves out the URL, which the URL fields carry instead when one was
        // given.
        weChatShareContent.SetText(text);
        if(picUrl!=null&&!picUrl.Equals(string.Empty))
        {
            weChatShareContent.SetImageUrl(picUrl);
        }
        weChatShareContent.SetSite(text);
        if (url != null && !url.Equals(string.Empty))
        {
            weChatShareContent.SetSiteUrl(url);
            weChatShareContent.SetUrl(url);
        }
        weChatShareContent.SetComment(text);
        weChatShareContent.SetShareType(4);

        content.SetShareContentCustomize(PlatformType.WeChat, weChatShareContent);
        content.SetShareContentCustomize(PlatformType.QZone, weChatShareContent);
        content.SetShareContentCustomize(PlatformType.QQ, weChatShareContent);

        // Moments gets the fixed combined headline as its title rather than the caller's text.
        weChatShareContent.SetTitle("小伙伴快来围观我的设计大作！爱定客专门做定制的平台，一件起订，七天发货。");
        content.SetShareContentCustomize(PlatformType.WeChatMoments, weChatShareContent);

        ssdk.ShowPlatformList(null, content, 100, 100);
    }

    /// <summary>
    /// 获取用户信息
    /// </summary>
    /// <param name="platformTypeStr">Platform type string.</param>
    public void getUserInfo(string platformTypeStr)
    {
        UnityEngine.Debug.Log("getUserInfo");

        // Matching is exact and case-sensitive. Only qq, weixin and weibo start a request, any
        // other string does nothing, and a null argument throws on Equals. The profile comes back
        // later through OnGetUserInfoResultHandler.
        if(platformTypeStr.Equals("qq"))
        {
            ssdk.GetUserInfo(PlatformType.QQ);
        }else if(platformTypeStr.Equals("weixin"))
        {
            ssdk.GetUserInfo(PlatformType.WeChat);
        }else if(platformTypeStr.Equals("weibo"))
        {
            ssdk.GetUserInfo(PlatformType.SinaWeibo);
        }
    }
    /// <summary>
    /// 取消授权
    /// </summary>
    public void cancelAuthorize()
    {

        // Clears the stored authorization on all three login platforms at once, whichever one was
        // used.
        ssdk.CancelAuthorize(PlatformType.SinaWeibo);
        ssdk.CancelAuthorize(PlatformType.QQ);
        ssdk.CancelAuthorize(PlatformType.WeChat);
    }

    /// <summary>
    /// Returns a shallow copy of the table with the token and secret keys removed, and returns null
    /// for a null source. It is applied only to printed logs; the unfiltered tables are still the
    /// ones parsed in the user-info handler.
    /// </summary>
    static Hashtable WithoutSecrets(Hashtable source)
    {
        if (source == null)
        {
            return null;
        }
        Hashtable copy = (Hashtable)source.Clone();
        copy.Remove("token");
        copy.Remove("secret");
        return copy;
    }

    #region API API API API API API API API API API API API API API API API API API API API API API API API API API API 

    /// <summary>
    /// API回调方法
    /// </summary>
    /// <param name="reqID">Req I.</param>
    /// <param name="state">State.</param>
    /// <param name="type">Type.</param>
    /// <param name="result">Result.</param>
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        UnityEngine.Debug.Log("OnAuthResultHandler");

        // This handler only logs; authorization outcomes are not forwarded to the web view object,
        // unlike share and user-info results.
        if (state == ResponseState.Success)
        {
            UnityEngine.Debug.Log("OnAuthResultHandler Success");
            print("authorize success !" + "Platform :" + type);
        }
        else if (state == ResponseState.Fail)
        {
            UnityEngine.Debug.Log("OnAuthResultHandler Fail");
            // On failure the result is expected to hold stack and msg entries. A missing key gives
            // null from the Hashtable, which concatenates as empty.
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            UnityEngine.Debug.Log("OnAuthResultHandler Cancel");
        }
        else
        {
            UnityEngine.Debug.Log("OnAuthResultHandler else");
        }
    }

    /// <summary>
    /// 获取用户信息回调方法
    /// </summary>
    /// <param name="reqID">Req I.</param>
    /// <param name="state">State.</param>
    /// <param name="type">Type.</param>
    /// <param name="result">Result.</param>
    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        UnityEngine.Debug.Log("OnGetUserInfoResultHandler");

        if (state == ResponseState.Success)
        {
            UnityEngine.Debug.Log("OnGetUserInfoResultHandler Success");

            print("get user info result :");
            // Only these printed copies have the token and secret removed.
            print(MiniJSON.jsonEncode(WithoutSecrets(result)));
            print("Get userInfo success !" + "Platform :" + type);
            // Auth info for the same platform is fetched because some ids and profile fields are
            // read from it rather than from the profile result.
            Hashtable authInfoTemp = ssdk.GetAuthInfo(type);

			print ("share result :");
			print (MiniJSON.jsonEncode (WithoutSecrets(authInfoTemp)));

            // Both tables are turned into MiniJSON text and parsed back as LitJson data, so fields
            // can be read by key and converted with ToString.
            JsonData data = JsonMapper.ToObject(MiniJSON.jsonEncode(result));
            JsonData authInfo = JsonMapper.ToObject(MiniJSON.jsonEncode(authInfoTemp));


            // Any field the branch below does not fill stays an empty string and is sent to the
            // login service that way.
            string nickName = string.Empty;
            string sex = string.Empty;
            string headImgUrl = string.Empty;
            string openId = string.Empty;

            string jsonData = string.Empty;

            if (type == PlatformType.QQ)
            {
                print("type == QQ ");
                // QQ profile fields are read without a presence check, unlike the Weibo branch.
                nickName = data["nickname"].ToString();
                sex = data["gender"].ToString();
                headImgUrl = data["figureurl_qq_1"].ToString();
                // The id comes from auth info. When both userID and uid are present, uid wins
                // because it is checked second.
                if (((IDictionary)authInfo).Contains ("userID")) {
                    openId= authInfo ["userID"].ToString ();
                }
                if (((IDictionary)authInfo).Contains ("uid")) {
                    openId= authInfo ["uid"].ToString ();
                }

				// Nickname and avatar URL are escaped for the query string, while openId and sex
				// are inserted as they are. The service's reply text is kept in jsonData.
				jsonData = NetUtil.doGetXml(ValnorixInfo.qqLoginInfo + "?openId=" + openId + "&nickname=" + System.Uri.EscapeDataString(nickName) + "&sex=" + sex + "&headimgurl=" +MathUtil.Escape(headImgUrl));
            }
            else if (type == PlatformType.WeChat)
            {
                print("type == WeChat ");
                nickName = data["nickname"].ToString();
                headImgUrl = data["headimgurl"].ToString();
                // For WeChat the unionid identifies the user and is sent as the unionId parameter.
                openId = data["unionid"].ToString();
                sex = data["sex"].ToString();

				jsonData = NetUtil.doGetXml(ValnorixInfo.wxLoginInfo + "?unionId=" + openId + "&nickname=" + System.Uri.EscapeDataString(nickName) + "&sex=" + sex + "&headimgurl=" + MathUtil.Escape(headImgUrl));            }
            else if (type == PlatformType.SinaWeibo)
            {
                print("type == sinaWeiBo ");

                // Each Weibo field is read from the profile first and then overwritten by auth
                // info when that key exists, so auth info wins: profile name A with auth userName
                // B gives nickname B. For the id, userID overrides uid.
                if (((IDictionary)data).Contains ("name")) {
                    nickName = data ["name"].ToString ();
                }
                if (((IDictionary)authInfo).Contains ("userName")) {
                    nickName = authInfo ["userName"].ToString ();
                }
                if (((IDictionary)data).Contains ("avatar_hd")) {
                    headImgUrl = data ["avatar_hd"].ToString ();
                }
                if (((IDictionary)authInfo).Contains ("userIcon")) {
                    headImgUrl = authInfo ["userIcon"].ToString ();
                }
                if (((IDictionary)data).Contains ("gender")) {
                    sex = data ["gender"].ToString ();
                }
                if (((IDictionary)authInfo).Contains ("userGender")) {
                    sex = authInfo ["userGender"].ToString ();
                }
                if (((IDictionary)authInfo).Contains ("uid")) {
                    openId = authInfo ["uid"].ToString ();
                }
                if (((IDictionary)authInfo).Contains ("userID")) {
                    openId = authInfo ["userID"].ToString ();
                }

                jsonData = NetUtil.doGetXml(ValnorixInfo.wbLoginInfo + "?openId=" + openId + "&nickname=" + System.Uri.EscapeDataString(nickName) + "&sex=" + sex + "&headimgurl=" + MathUtil.Escape(headImgUrl));            }

            print("nickName=" + nickName);
            print("headImgUrl=" + headImgUrl);
            print("sex=" + sex);
            print("openId=" + openId);

			print(jsonData);


            // The login service reply must be JSON with a Code field. Code 0 means success, and
            // Data.userId then carries the app's own user id.
            JsonData valnorixMap = JsonMapper.ToObject(jsonData);

            if (valnorixMap["Code"].ToString().Equals("0"))
            {
                JsonData valnorixMapMap = valnorixMap["Data"];
                string userId = valnorixMapMap["userId"].ToString();


                print("userId=" + userId);

                // SendMessage runs the receiver's method immediately, so setUserId completes
                // before call3thLoginSuccess is delivered with the same id.
                GameObject.Find(productWebViewShowName).SendMessage("setUserId", userId);
                GameObject.Find(productWebViewShowName).SendMessage("call3thLoginSuccess", userId);
            }
            else
            {
                // Any Code other than 0 reports a login error with an empty argument.
                GameObject.Find(productWebViewShowName).SendMessage("call3thLoginError", string.Empty);
            }


        } else if (state == ResponseState.Fail) {
            // On failure all three authorizations are cleared, so the next login attempt starts
            // from a fresh authorization, and the web view is told the login failed.
            ssdk.CancelAuthorize(PlatformType.SinaWeibo);
            ssdk.CancelAuthorize(PlatformType.QQ);
            ssdk.CancelAuthorize(PlatformType.WeChat);

			UnityEngine.Debug.Log ("OnGetUserInfoResultHandler Fail");
			
			print ("fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);

            GameObject.Find(productWebViewShowName).SendMessage("call3thLoginError", string.Empty);
		} else if (state == ResponseState.Cancel) {
            // A cancel clears the authorizations the same way but sends nothing to the web view,
            // so the receiver gets neither a success nor an error message.
            ssdk.CancelAuthorize(PlatformType.SinaWeibo);
            ssdk.CancelAuthorize(PlatformType.QQ);
            ssdk.CancelAuthorize(PlatformType.WeChat);

			UnityEngine.Debug.Log ("OnGetUserInfoResultHandler Cancel");
			
			print ("cancel !");
		} else {
            ssdk.CancelAuthorize(PlatformType.SinaWeibo);
            ssdk.CancelAuthorize(PlatformType.QQ);
            ssdk.CancelAuthorize(PlatformType.WeChat);

			UnityEngine.Debug.Log ("OnGetUserInfoResultHandler else");
		}
	}
	
	/// <summary>
	/// API回调方法
	/// </summary>
	/// <param name="reqID">Req I.</param>
	/// <param name="state">State.</param>
	/// <param name="type">Type.</param>
	/// <param name="result">Result.</param>
	void OnShareResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		UnityEngine.Debug.Log ("OnShareResultHandler");

        // Only success sends openShareSuccess. Failure, cancel and any other state all send
        // openShareError, so the receiver cannot tell a user cancel from a failure.
        if (state == ResponseState.Success) {
            UnityEngine.Debug.Log ("OnShareResultHandler Success");

            GameObject.Find(productWebViewShowName).SendMessage("openShareSuccess", string.Empty);

			print ("share successfully - share result :");
			print (MiniJSON.jsonEncode (result));
		}
		else if (state == ResponseState.Fail)
		{
			UnityEngine.Debug.Log ("OnShareResultHandler Fail");
			
			print ("fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);

            GameObject.Find(productWebViewShowName).SendMessage("openShareError", string.Empty);
			
		} else if (state == ResponseState.Cancel) {
			UnityEngine.Debug.Log ("OnShareResultHandler Cancel");
			
			print ("cancel !");

            GameObject.Find(productWebViewShowName).SendMessage("openShareError", string.Empty);

        } else {
			UnityEngine.Debug.Log ("OnShareResultHandler else");

            GameObject.Find(productWebViewShowName).SendMessage("openShareError", string.Empty);
		}
	}
	
	/// <summary>
	/// 获取好友信息时回调方法
	/// </summary>
	/// <param name="reqID">Req I.</param>
	/// <param name="state">State.</param>
	/// <param name="type">Type.</param>
	/// <param name="result">Result.</param>
	void OnGetFriendsResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		UnityEngine.Debug.Log ("OnGetFriendsResultHandler");

		// This handler only logs the outcome; nothing here passes the friend list on to another
		// object.
		if (state == ResponseState.Success) {
			UnityEngine.Debug.Log ("OnGetFriendsResultHandler Success");

			print ("get friend list result :");
			print (MiniJSON.jsonEncode (result));
		} else if (state == ResponseState.Fail) {
			UnityEngine.Debug.Log ("OnGetFriendsResultHandler Fail");

			print ("fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);
		} else if (state == ResponseState.Cancel) {
			UnityEngine.Debug.Log ("OnGetFriendsResultHandler Cancel");

			print ("cancel !");
		} else {
			UnityEngine.Debug.Log ("OnGetFriendsResultHandler else");
		}
	}
	
	/// <summary>
	/// 关注指定好友时回调方法
	/// </summary>
	/// <param name="reqID">Req I.</param>
	/// <param name="state">State.</param>
	/// <param name="type">Type.</param>
	/// <param name="result">Result.</param>
	void OnFollowFriendResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		UnityEngine.Debug.Log ("OnFollowFriendResultHandler");

		// This handler only logs the outcome and reads the same stack and msg fields on failure as
		// the other handlers.
		if (state == ResponseState.Success) {
			UnityEngine.Debug.Log ("OnGetFriendsResultHandler Success");

			print ("Follow friend successfully !");
		} else if (state == ResponseState.Fail) {
			UnityEngine.Debug.Log ("OnGetFriendsResultHandler Fail");

			print ("fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);
		} else if (state == ResponseState.Cancel) {
			UnityEngine.Debug.Log ("OnGetFriendsResultHandler Cancel");

			print ("cancel !");
		} else {
			UnityEngine.Debug.Log ("OnGetFriendsResultHandler else");
		}
    }
    #endregion
}
