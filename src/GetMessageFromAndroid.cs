/*
 * Takes string results from native code and applies them. Returned photos go to TypeCtl or
 * SendData, depending on Model2DAssets.photoAction. Product, work and type references read from
 * the clipboard or a scanned code switch the model in the product view. Start must find the Main
 * Camera, webView and ProductWebView objects. The payment and start-up callbacks take no action
 * beyond logging.
 */
using UnityEngine;
using System;
using System.Collections;

public class GetMessageFromAndroid : MonoBehaviour {
    private TypeCtl _typeCtl;
    private UniWebViewShow _UniWebViewShow;
    private ProductWebViewShow _ProductWebViewShow;
    private SendData _sendData;
	
	// Use this for initialization
	void Start () {
        _typeCtl = (TypeCtl)GameObject.Find("Main Camera").GetComponent("TypeCtl");
        _UniWebViewShow = (UniWebViewShow)GameObject.Find("webView").GetComponent("UniWebViewShow");
        _ProductWebViewShow = (ProductWebViewShow)GameObject.Find("ProductWebView").GetComponent("ProductWebViewShow");
        _sendData = (SendData)GameObject.Find("Main Camera").GetComponent("SendData");
	}

	
	// Update is called once per frame
	void Update () {
		
	}

    void OnGUI()
    {
    }

    /// <summary>
    /// Runs as a coroutine. str is either a file path or the text false. The picture name is the
    /// last path segment, so a/b/c.jpg gives c.jpg. For upIcon, the path is loaded with WWW and the
    /// coroutine waits for it before passing on the texture.
    /// </summary>
    IEnumerator doneTakePic(string str)
    {
        Debug.Log("获得message" + str);
        string[] tempNames = str.Split(new char[] { '/' });
        string picName = tempNames[tempNames.Length - 1];
        if (!str.Equals("false"))
        {

            if (Model2DAssets.photoAction.Equals("upPic"))
            {
                _typeCtl.setTexture2DPic("fromUser", str, picName);
                

            }
            else if (Model2DAssets.photoAction.Equals("upIcon"))
            {
                Debug.Log("upIcon");
                WWW www = new WWW(str);
                yield return www;
                _sendData.upIcon(www.texture);

            }


        }

    }

    /// <summary>
    /// iOS variant: str is Base64 image data that DrawTexCtl turns into a texture. It uses the same
    /// photoAction dispatch but has no false check.
    /// </summary>
    private void doneTakeIosPic(string str)
    {
        if (Model2DAssets.photoAction.Equals("upPic"))
        {
            _typeCtl.setTexture2DPicForIos(DrawTexCtl.Base64StrToTex(str));
        }
        else if (Model2DAssets.photoAction.Equals("upIcon"))
        {
            Debug.Log("upIcon");
            _sendData.upIcon(DrawTexCtl.Base64StrToTex(str));
        }
    }

    private void aliPayResult(string str)
    {
        Debug.Log("获得message:" + str);
        if (str.Equals("success"))
        {
        }
        else if (str.Equals("waiting"))
        {
        }
        else if (str.Equals("faile"))
        {
        }
    }

    private void wxPayResult(string str) { 
        Debug.Log("获得message:" + str);
        if (str.Equals("success")) {
        }
        else if (str.Equals("cancel"))
        {
        }
        else if (str.Equals("faile"))
        {
        }
    }

    /// <summary>
    /// The text is Base64 of the system default encoding. Once decoded, it must hold at least three
    /// key=value pairs split by |, in the order product, work, type, or the indexing throws. Keys
    /// are not checked, so p=1|w=2|t=3 gives 1, 2 and 3.
    /// </summary>
    private void getDataFromClipboard(string clipboardData) {
        byte[] outputb = System.Convert.FromBase64String(clipboardData);
        string orgStr = System.Text.Encoding.Default.GetString(outputb);
        Debug.Log("u3d 获取后解密的明文:" + orgStr);
        string[] tempStrs = orgStr.Split(new char[] { '|' });
        string productId = tempStrs[0].Split(new char[] { '=' })[1];
        string workId = tempStrs[1].Split(new char[] { '=' })[1];
        string typeId = tempStrs[2].Split(new char[] { '=' })[1];
        Debug.Log("productid="+productId+" workId="+workId+" typeId="+typeId);
        _ProductWebViewShow.changeModel(productId, workId, typeId);
       
    }

    private void getDataFrom2Dbarcode(string codedContent)
    {
        Debug.Log("codedContent=" + codedContent);
        if (codedContent.IndexOf("@valnorix@") != -1)
        {
            int index = codedContent.IndexOf("@valnorix@");

            // The 10-character marker is followed by a three-digit length and then that many
            // Base64 characters. For example, with the marker at index 4, the length is read from
            // 14–16 and the payload starts at 17.
            int count = int.Parse(codedContent.Substring(index + 10, 3));
            string tempStrs = codedContent.Substring(index + 13, count);
            byte[] outputb = System.Convert.FromBase64String(tempStrs);
            string orgStr = System.Text.Encoding.Default.GetString(outputb);
            Debug.Log("u3d 获取后解密的明文:" + orgStr);
            // The decoded payload has the same three-pair format as the clipboard data above.
            string[] tempStrs2 = orgStr.Split(new char[] { '|' });
            string productId = tempStrs2[0].Split(new char[] { '=' })[1];
            string workId = tempStrs2[1].Split(new char[] { '=' })[1];
            string typeId = tempStrs2[2].Split(new char[] { '=' })[1];
            Debug.Log("productid=" + productId + " workId=" + workId + " typeId=" + typeId);
            _ProductWebViewShow.changeModel(productId, workId, typeId);
        }
    }

    private void appFirstStart(string str)
    {

    }

    private void appNotFirstStart(string str)
    {

    }
}
