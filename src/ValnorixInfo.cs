/// <summary>
/// The shop's server endpoints: updates, models, uploads, works, cart and social logins; static and not readonly, so code can reassign them at
/// runtime.
/// </summary>
public class ValnorixInfo
{
    /// <summary>
    /// The shop's server, from the VALNORIX_SERVER setting; every URL below is built from it.
    /// </summary>
    public static string server = System.Environment.GetEnvironmentVariable("VALNORIX_SERVER") ?? "http://api.valnorix.example";
    public static string qqLoginInfo = server + "/ApiAccount/QQLogin";
    public static string wxLoginInfo = server + "/ApiAccount/WXLogin";
    public static string wbLoginInfo = server + "/ApiAccount/SinaWeiboLogin";
    public static string updateUrl = server + "/update";
    public static string modelUrl = server + "/Server4mobile/model";
    public static string upProductShotImageUrl = server + "/Work/UploadProductShot";
    public static string uploadImageUrl = server + "/Image/Upload";
    public static string addToShopCartUrl = server + "/Cart/Add";
    public static string upDataUrl = server + "/Work/Submit";
    public static string uploadUserIcon = server + "/ApiAccount/UploadIcon";
    public static string workIdUrl = server + "/Work/Get";
    public static string tattooUrl = server + "/tattoo";
}
