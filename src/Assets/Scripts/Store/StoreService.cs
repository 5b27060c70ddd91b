/*
 * Sends the user to the current platform's store page for an app, picking the URL scheme by Unity
 * platform, on iOS by OS version, and on Android by the store ResourceBasedAndroidStoreService
 * reports. Public methods read the app id for the running platform from IApp and route to private
 * helpers that build a URL and open it, either through Application.OpenURL or, on Android, by
 * starting a view intent over JNI. Platforms not listed in a method do nothing.
 */
using System;
using UnityEngine;

namespace Store
{
    public class StoreService : IStoreService
    {
        private RuntimePlatform GetCurrentPlatform()
        {
            return Application.platform;
        }

        /// <summary>
        /// Editors always count as on a store; iPhone, Android and macOS players need a non-empty
        /// id for their platform, and every other platform returns false.
        /// </summary>
        public bool IsOnStore(IApp _App)
        {
            return GetCurrentPlatform() == RuntimePlatform.OSXEditor ||
                   GetCurrentPlatform() == RuntimePlatform.WindowsEditor ||
                   (GetCurrentPlatform() == RuntimePlatform.IPhonePlayer && !String.IsNullOrEmpty(_App.GetAppIdIOS())) ||
                   (GetCurrentPlatform() == RuntimePlatform.Android && !String.IsNullOrEmpty(_App.GetAppIdAndroid())) ||
                   (GetCurrentPlatform() == RuntimePlatform.OSXPlayer && !String.IsNullOrEmpty(_App.GetAppIdOSX()));
        }

        /// <summary>
        /// Each check is a separate if, but only the one matching the running platform fires;
        /// Windows Store players pass the WinRT id as a package family name.
        /// </summary>
        public void OpenRateDialog(IApp _App)
        {
            if (GetCurrentPlatform() == RuntimePlatform.IPhonePlayer)
            {
                OpenRateDialogIOS(_App.GetAppIdIOS());
            }
            if (GetCurrentPlatform() == RuntimePlatform.Android)
            {
                OpenRateDialogAndroid(_App.GetAppIdAndroid());
            }
            if (GetCurrentPlatform() == RuntimePlatform.OSXPlayer)
            {
                OpenRateDialogOSX(_App.GetAppIdOSX());
            }
            if (GetCurrentPlatform() == RuntimePlatform.WSAPlayerX86 ||
                GetCurrentPlatform() == RuntimePlatform.WSAPlayerX64 ||
                GetCurrentPlatform() == RuntimePlatform.WSAPlayerARM)
            {
                OpenRateDialogMetro(_App.GetAppIdWinRT());
            }
        }

        /// <summary>
        /// Android and macOS reuse the rating helpers, so buy and rate open the same URL there;
        /// only iOS has its own path.
        /// </summary>
        public void OpenBuyAppDialog(IApp _App)
        {
            if (GetCurrentPlatform() == RuntimePlatform.IPhonePlayer)
            {
                OpenAppStoreDialogIOS(_App.GetAppIdIOS());
            }
            if (GetCurrentPlatform() == RuntimePlatform.Android)
            {
                OpenRateDialogAndroid(_App.GetAppIdAndroid());
            }
            if (GetCurrentPlatform() == RuntimePlatform.OSXPlayer)
            {
                OpenRateDialogOSX(_App.GetAppIdOSX());
            }
        }

        /// <summary>
        /// Both branches end in OpenAppstoreSiteIOS, via the popup helper on iOS 6 or newer.
        /// </summary>
        private static void OpenAppStoreDialogIOS(string appID)
        {
            if (IsIOS6OrNewer())
            {
                OpenAppStoreDialogPopupIOS(appID);
            }
            else
            {
                OpenAppstoreSiteIOS(appID);
            }
        }

        private static void OpenAppStoreDialogPopupIOS(string appID)
        {
            OpenAppstoreSiteIOS(appID);
        }

        /// <summary>
        /// Only called on iPhone player paths, where OSes can read a version; elsewhere OSes
        /// throws.
        /// </summary>
        private static bool IsIOS6OrNewer()
        {
            bool isIOS6OrNewer = OSes.CompareIOSVersionTo("6.0") >= 0;
            Debug.Log("IsIOS6OrNewer: " + isIOS6OrNewer);
            return isIOS6OrNewer;
        }

        private static bool IsIOS7OrNewer()
        {
            bool isIOS7OrNewer = OSes.CompareIOSVersionTo("7.0") >= 0;
            Debug.Log("IsIOS7OrNewer: " + isIOS7OrNewer);
            return isIOS7OrNewer;
        }

        private static void OpenAppstoreSiteIOS(string appId)
        {
            Debug.LogWarning("SystemInfo.operatingSystem = " + SystemInfo.operatingSystem);
            String url = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=" + appId;
            // On iOS 7 or newer, the older viewSoftware URL is replaced by the direct app link.
            if (IsIOS7OrNewer())
            {
                url = "itms-apps://itunes.apple.com/app/id" + appId + "?at=AFFILIATE_TOKEN";
            }
            OpenURL(url);
        }

        private static void OpenRateDialogOSX(string appId)
        {
            OpenURL("macappstore://itunes.apple.com/app/id" + appId);
        }

        private static void OpenRateDialogIOS(string appId)
        {
            String url = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + appId;
            // From iOS 7 the review URL is dropped for the app page link, the same URL
            // OpenAppstoreSiteIOS builds.
            if (IsIOS7OrNewer())
            {
                url = "itms-apps://itunes.apple.com/app/id" + appId + "?at=AFFILIATE_TOKEN";
            }
            OpenURL(url);
        }

        private static void OpenRateDialogMetro(string packageFamilyName)
        {
            OpenURL("ms-windows-store:REVIEW?PFN=" + packageFamilyName);
        }

        /// <summary>
        /// Every URL opened by these helpers is logged first.
        /// </summary>
        private static void OpenURL(string url)
        {
            Debug.Log("opening " + url);
            Application.OpenURL(url);
        }

        private void OpenRateDialogAndroid(string appId)
        {
            // This guard keeps the JNI calls below from running off Android.
            if (GetCurrentPlatform() != RuntimePlatform.Android)
            {
                return;
            }

            // The store is chosen at first class use or by an override; GooglePlay uses a market
            // URI, Amazon a web URL, AndroidPit an appcenter URI.
            switch (ResourceBasedAndroidStoreService.GetAndroidStore())
            {
                case AndroidStore.GooglePlay:
                    OpenRateDialogAndroidGooglePlay(appId);
                    break;
                case AndroidStore.Amazon:
                    OpenRateDialogAndroidAmazon(appId);
                    break;
                case AndroidStore.AndroidPit:
                    OpenRateDialogAndroidAndroidPit(appId);
                    break;
            }
        }

        private void OpenRateDialogAndroidGooglePlay(string appId)
        {
            AndroidStartActionViewActivity(String.Concat("market://details?id=", appId));
        }


        private void OpenRateDialogAndroidAmazon(string appId)
        {
            AndroidStartActionViewActivity(String.Concat("http://www.amazon.com/gp/mas/dl/android?p=", appId));
        }

        private void OpenRateDialogAndroidAndroidPit(string appId)
        {
            AndroidStartActionViewActivity(String.Concat("appcenter://package/", appId));
        }

        /// <summary>
        /// Builds an android.content.Intent with the VIEW action and the parsed Uri and starts it
        /// from Unity's current activity; the using blocks dispose each Java reference.
        /// </summary>
        private void AndroidStartActionViewActivity(string uri)
        {
            using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var uriClass = new AndroidJavaClass("android.net.Uri"))
            using (var currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            using (var uriClassInstance = uriClass.CallStatic<AndroidJavaObject>("parse", uri))
            using (var intentClassInstance = new AndroidJavaObject("android.content.Intent", new object[] { "android.intent.action.VIEW", uriClassInstance }))
            {
                currentActivity.Call("startActivity", intentClassInstance);

                // A Java exception from startActivity, such as no activity handling the URI, stays
                // pending until cleared; describing and clearing it lets later JNI calls proceed.
                if (AndroidJNI.ExceptionOccurred() != IntPtr.Zero)
                {
                    Debug.LogError("Exception occurred while attempting to start the activity");
                    AndroidJNI.ExceptionDescribe();
                    AndroidJNI.ExceptionClear();
                }
            }
        }
    }
}
