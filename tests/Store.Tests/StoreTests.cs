using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

// The Unity stand-in's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Store.Tests
{
    public class StoreTests
    {
        private static string ResourcePath(string _Name)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", "Store", _Name);
        }

        private static string Opened(RuntimePlatform _Platform, string _OperatingSystem, bool _Rate)
        {
            // Host state is set before the config and dialogs are created, since both read it.
            Application.platform = _Platform;
            SystemInfo.operatingSystem = _OperatingSystem;
            AppConfig app = new AppConfigService().GetAppConfig();
            // Console output is swapped for a StringWriter to capture what OpenURL or
            // AndroidJavaObject.Call prints.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                if (_Rate)
                {
                    new StoreService().OpenRateDialog(app);
                }
                else
                {
                    new StoreService().OpenBuyAppDialog(app);
                }
            }
            finally
            {
                // Restored even when a dialog throws, so later tests and the test runner keep the
                // real console.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void ConfigIsReadFromTheShippedAssetAndHandedOutAsACopy()
        {
            AppConfigService service = new AppConfigService();
            AppConfig config = service.GetAppConfig();
            Assert.Equal("Store Example", config.GetAppName());
            Assert.Equal("com.example.store", config.m_ProductId);
            Assert.Equal("Example", config.m_ShortProductName);
            Assert.Equal("123456789", config.GetAppIdIOS());
            Assert.Equal("987654321", config.GetAppIdOSX());
            Assert.Equal("Example.StoreExample_abc123", config.GetAppIdWinRT());
            Assert.Equal("com.example.store", config.GetAppIdAndroid());
            // Changing the returned object must not reach the service's own config, which the next
            // call shows.
            config.m_FullProductName = "changed";
            Assert.Equal("Store Example", service.GetAppConfig().GetAppName());
        }

        [Fact]
        public void MissingConfigAssetIsReported()
        {
            string asset = ResourcePath("AppConfig.asset");
            // With no .asset file, Resources.Load returns null and the constructor is expected to
            // throw.
            File.Move(asset, asset + ".away");
            try
            {
                Exception oops = Assert.Throws<Exception>(() => new AppConfigService());
                Assert.Equal("Resources/Store/AppConfig.asset missing", oops.Message);
            }
            finally
            {
                File.Move(asset + ".away", asset);
            }
        }

        [Theory]
        [InlineData(RuntimePlatform.OSXEditor, "", true)]
        [InlineData(RuntimePlatform.IPhonePlayer, "1", true)]
        [InlineData(RuntimePlatform.IPhonePlayer, "", false)]
        [InlineData(RuntimePlatform.Android, "1", true)]
        [InlineData(RuntimePlatform.OSXPlayer, "", false)]
        public void IsOnStoreNeedsTheCurrentPlatformsAppId(RuntimePlatform _Platform, string _AppId, bool _OnStore)
        {
            // Only the iOS, Android and OSX ids are set; per the data, an empty id means off the
            // store on iPhone and OSXPlayer, while OSXEditor counts as on the store even with an
            // empty id.
            AppConfig app = new AppConfig { m_AppIdIOS = _AppId, m_AppIdAndroid = _AppId, m_AppIdOSX = _AppId };
            Application.platform = _Platform;
            Assert.Equal(_OnStore, new StoreService().IsOnStore(app));
        }

        [Theory]
        [InlineData(RuntimePlatform.OSXPlayer, "", true, "macappstore://itunes.apple.com/app/id987654321")]
        [InlineData(RuntimePlatform.OSXPlayer, "", false, "macappstore://itunes.apple.com/app/id987654321")]
        [InlineData(RuntimePlatform.WSAPlayerX64, "", true, "ms-windows-store:REVIEW?PFN=Example.StoreExample_abc123")]
        [InlineData(RuntimePlatform.IPhonePlayer, "iPhone OS 6.1", true, "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=123456789")]
        [InlineData(RuntimePlatform.IPhonePlayer, "iOS 12.1", true, "itms-apps://itunes.apple.com/app/id123456789?at=AFFILIATE_TOKEN")]
        [InlineData(RuntimePlatform.IPhonePlayer, "iPhone OS 5.1", false, "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=123456789")]
        [InlineData(RuntimePlatform.IPhonePlayer, "iPhone OS 7.0.4", false, "itms-apps://itunes.apple.com/app/id123456789?at=AFFILIATE_TOKEN")]
        public void RateAndBuyOpenTheStorePage(RuntimePlatform _Platform, string _OperatingSystem, bool _Rate, string _Url)
        {
            // The trailing newline makes the URL match only as a whole line end. For example,
            // iPhone OS 6.1 rates through the old reviews page, iOS 12.1 through the app link with
            // its token.
            Assert.Contains("Application.OpenURL " + _Url + Environment.NewLine, Opened(_Platform, _OperatingSystem, _Rate));
        }

        [Theory]
        [InlineData("GooglePlay", "market://details?id=com.example.store")]
        [InlineData("Amazon", "http://www.amazon.com/gp/mas/dl/android?p=com.example.store")]
        [InlineData("AndroidPit", "appcenter://package/com.example.store")]
        public void AndroidRateAndBuyStartTheStoresActivity(string _Store, string _Uri)
        {
            // The override stays in effect for the later calls in this test.
            ResourceBasedAndroidStoreService.OverrideAndroidStore(_Store);
            string intent = "startActivity(android.content.Intent(android.intent.action.VIEW, android.net.Uri.parse(" + _Uri + ")))";
            Assert.Contains(intent, Opened(RuntimePlatform.Android, "", true));
            Assert.Contains(intent, Opened(RuntimePlatform.Android, "", false));
        }

        [Theory]
        [InlineData("Amazon\n", AndroidStore.Amazon)]
        [InlineData("Nowhere", AndroidStore.GooglePlay)]
        public void AndroidStoreIsReadFromTheResource(string _Text, AndroidStore _Store)
        {
            string resource = ResourcePath("AndroidStore.txt");
            string shipped = File.ReadAllText(resource);
            // Amazon followed by a newline checks that the trailing line end is ignored; an
            // unknown name falls back to GooglePlay.
            File.WriteAllText(resource, _Text);
            try
            {
                // A fresh load of the scripts, as at the app's start.
                Assembly scripts = new AssemblyLoadContext(null, true).LoadFromAssemblyPath(typeof(AndroidStore).Assembly.Location);
                MethodInfo getAndroidStore = scripts.GetType(typeof(ResourceBasedAndroidStoreService).FullName).GetMethod("GetAndroidStore");
                // Compared as text because the enum from the second load is a different type from
                // this test's AndroidStore.
                Assert.Equal(_Store.ToString(), getAndroidStore.Invoke(null, null).ToString());
            }
            finally
            {
                File.WriteAllText(resource, shipped);
            }
        }

        [Fact]
        public void UnknownAndroidStoreOverrideIsRefused()
        {
            // An unknown store name throws rather than falling back as the resource does.
            Exception oops = Assert.Throws<Exception>(() => ResourceBasedAndroidStoreService.OverrideAndroidStore("Nowhere"));
            Assert.Equal("Nowhere not a known AndroidStore", oops.Message);
        }
    }
}
