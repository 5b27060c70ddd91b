// Plays the Unity host's part: runs as the platform named by the first argument, then shows
// whether the app is on that platform's store and opens its rate and buy pages.
// Arguments: RuntimePlatform name [operating-system text [Android store name]]
using System;
using Store;
using UnityEngine;

public static class Program
{
    public static int Main(string[] _Args)
    {
        try
        {
            // With no arguments the index throws, and an unknown platform name makes Enum.Parse
            // throw; both end in the catch below.
            Application.platform = Enum.Parse<RuntimePlatform>(_Args[0]);
            if (_Args.Length > 1)
            {
                SystemInfo.operatingSystem = _Args[1];
            }
            if (_Args.Length > 2)
            {
                ResourceBasedAndroidStoreService.OverrideAndroidStore(_Args[2]);
            }
            AppConfig app = new AppConfigService().GetAppConfig();
            StoreService store = new StoreService();
            Console.WriteLine("App: " + app.GetAppName());
            Console.WriteLine("IsOnStore: " + store.IsOnStore(app));
            store.OpenRateDialog(app);
            store.OpenBuyAppDialog(app);
            return 0;
        }
        catch (Exception oops)
        {
            // Only the message is printed, so any failure, such as a missing config asset, shows
            // as one line and exit code 1.
            Console.Error.WriteLine(oops.Message);
            return 1;
        }
    }
}
