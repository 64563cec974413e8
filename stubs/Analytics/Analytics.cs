// Stand-in for the crash report and analytics SDKs: each call prints a line and does nothing else.
using System;

public static class ExceptHandler
{
    public static void Init(string appId) { Console.WriteLine("ExceptHandler.Init " + appId); }
}

public static class MtaService
{
    public static void StartStatServiceWithAppKey(string appKey) { Console.WriteLine("MtaService.StartStatServiceWithAppKey " + appKey); }
}
