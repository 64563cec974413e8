/*
 * Forwards calls from C# to static methods of one Android Java plugin class. A single
 * AndroidJavaClass handle is created the first time any method runs and is reused after that. Each
 * public method names one Java method and passes at most one string argument.
 */
using UnityEngine;
public class CallActivity : MonoBehaviour
{

    /// <summary>
    /// This handle is shared by every method and stays null until the first call, so no Java class
    /// lookup happens unless one of these methods runs.
    /// </summary>
    private static AndroidJavaClass ajc;
	public static void callPhotoActivity() {
        if (ajc == null) {
			ajc = new AndroidJavaClass("com.onevcat.uniwebview.AndroidPlugin"); 
        }
        ajc.CallStatic("StartPhotoActivity"); 
	}

    public static void callTuActivity(string data) {
        if (ajc == null) {
			ajc = new AndroidJavaClass("com.onevcat.uniwebview.AndroidPlugin"); 
        }
        ajc.CallStatic("StartTuSdkActivity", data); 
    }

    public static void callAliPay(string data)
    {
        if (ajc == null)
        {
			ajc = new AndroidJavaClass("com.onevcat.uniwebview.AndroidPlugin"); 
        }
        ajc.CallStatic("StartAliPay", data);
    }

    public static void callWxPay(string data)
    {
        if (ajc == null)
        {
			ajc = new AndroidJavaClass("com.onevcat.uniwebview.AndroidPlugin"); 
        }
        ajc.CallStatic("StartWxPay", data);
    }

    public static void openShare(string data) {
        if (ajc == null)
        {
			ajc = new AndroidJavaClass("com.onevcat.uniwebview.AndroidPlugin");
        }
        ajc.CallStatic("openBrowser", data);
    }

    public static void openPhoneCall(string phoneno) {
        if (ajc == null)
        {
			ajc = new AndroidJavaClass("com.onevcat.uniwebview.AndroidPlugin");
        }
        ajc.CallStatic("openPhoneCall", phoneno);
    }

    public static void openQQ(string qqno) {
        if (ajc == null)
        {
			ajc = new AndroidJavaClass("com.onevcat.uniwebview.AndroidPlugin"); 
        }
        ajc.CallStatic("openQQ", qqno);
    }


    public static void open2DbarcodeScan()
    {
        if (ajc == null)
        {
			ajc = new AndroidJavaClass("com.onevcat.uniwebview.AndroidPlugin"); 
        }
        // Passes an empty string so that the Java method gets a one-string argument list, the same
        // shape as the calls that carry data.
        ajc.CallStatic("open2DbarcodeScan",string.Empty);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnGUI() {
    }
}
