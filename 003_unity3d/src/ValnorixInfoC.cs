/// <summary>
/// Social-login endpoints, one per provider; static and not readonly, so code can reassign them at
/// runtime.
/// </summary>
public class ValnorixInfoC
{
    public static string qqLoginInfo = "http://api.valnorix.example/ApiAccount/QQLogin";
    public static string wxLoginInfo = "http://api.valnorix.example/ApiAccount/WXLogin";
    public static string wbLoginInfo = "http://api.valnorix.example/ApiAccount/SinaWeiboLogin";
}
