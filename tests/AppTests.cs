using Android;
using Android.Views;
using Android.Webkit;
using ClientAndroid.Stubs;
using ClientAndroid.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClientAndroid.Tests
{
    public abstract class AppTest
    {
        protected const string Site = "https://raltadex.com";
        protected readonly MainActivity Activity;
        protected readonly WebView Page;

        protected AppTest()
        {
            Device.Reset();
            Activity = Program.Start();
            Page = Program.PageOf(Activity);
        }
    }

    public class LaunchTests : AppTest
    {
        [Fact]
        public void OnlineLoadsTheSiteFullScreen()
        {
            Assert.True(Activity.Window.Flags.HasFlag(WindowManagerFlags.Fullscreen));
            Assert.Equal(Site, Page.Url);
            Assert.True(Page.Settings.JavaScriptEnabled);
            Assert.EndsWith(" MobileWebKit", Page.Settings.UserAgentString);
            Assert.IsType<JsBridge>(Page.JavascriptInterfaces["nativeBridge"]);
            Assert.IsType<CustomWebViewClient>(Page.WebViewClient);
            Assert.IsType<CustomChromeClient>(Page.WebChromeClient);
            Assert.Contains("D/WebView: Page started loading: " + Site, Device.Shown);
            Assert.Contains("D/WebView: Page finished loading: " + Site, Device.Shown);
        }

        [Fact]
        public void OfflineShowsAToastAndFinishes()
        {
            Device.Online = false;
            Assert.True(Program.Start().IsFinishing);
            Assert.Contains("Toast: اتصال اینترنت برقرار نیست!", Device.Shown);
        }
    }

    public class LinkTests : AppTest
    {
        [Fact]
        public void TelOpensTheDialerAndThePageStays()
        {
            Page.Tap("tel:+989121234567");
            Device.Apps.Remove("tel");
            Page.Tap("tel:+989121234568");

            Assert.Equal(new[] { "Started: Intent { act=android.intent.action.DIAL dat=tel:+989121234567 }" },
                Device.Shown.FindAll(line => line.StartsWith("Started:")));
            Assert.Equal(Site, Page.Url);
        }

        [Fact]
        public void MapLinkOpensItsAppElseGoogleMaps()
        {
            Page.Tap("geo:35.7,51.4");
            Page.Tap("waze://?ll=35.7,51.4");

            Assert.Contains("Started: Intent { act=android.intent.action.VIEW dat=geo:35.7,51.4 }", Device.Shown);
            Assert.StartsWith("https://www.google.com/maps/search/", Page.Url);
        }

        [Fact]
        public void OtherLinksLoadAndBackStepsBackThenFinishes()
        {
            Page.Tap(Site + "/x");
            Assert.Equal(Site + "/x", Page.Url);
            Activity.OnBackPressed();
            Assert.Equal(Site, Page.Url);
            Assert.False(Activity.IsFinishing);
            Activity.OnBackPressed();
            Assert.True(Activity.IsFinishing);
        }
    }
}
