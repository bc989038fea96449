/*
 * xUnit tests that drive MainActivity through the console-backed stubs and check what it prints.
 * The constructor sends Console output into a StringWriter and resets the static Device state to
 * online, with tel and geo handlers. It then starts the activity and takes the WebView it shows.
 * Logs, toasts and started intents all pass through Device.Show to the console, so each test
 * checks the collected text in full, by suffix or by substring. xUnit builds a new instance for
 * each test, so each test starts from this same fresh launch.
 */
using System;
using System.IO;
using Android;
using Android.Net.Http;
using Android.Views;
using Android.Webkit;
using ClientAndroid.Stubs;
using ClientAndroid.Utilities;
using Xunit;

namespace ClientAndroid.Tests
{
    public class AppTests
    {
        /// <summary>
        /// Context.StartActivity prints "Started: " and then the intent's text, so tests add the
        /// action's tail (DIAL, VIEW, CHOOSER) to this prefix.
        /// </summary>
        const string Site = "https://raltadex.com", Started = "Started: Intent { act=android.intent.action.";
        readonly StringWriter shown = new();
        readonly MainActivity activity;
        readonly WebView page;

        string Shown => shown.ToString();

        public AppTests()
        {
            Console.SetOut(shown);
            // Device is static and tests change Online and Apps. The reset must come before Start,
            // because the launch already reads both.
            Device.Reset();
            activity = Program.Start();
            page = Program.PageOf(activity);
        }

        [Fact]
        public void LaunchOnlineLoadsTheSiteFullScreen()
        {
            Assert.True(activity.Window.Flags.HasFlag(WindowManagerFlags.Fullscreen));
            Assert.True(page.Settings.JavaScriptEnabled);
            Assert.EndsWith(" MobileWebKit", page.Settings.UserAgentString);
            // Exact equality holds because the launch is the only output so far: started, progress
            // 100, finished, each logged with the D/WebView prefix.
            Assert.Equal("D/WebView: Page started loading: " + Site + "\nD/WebView: Loading progress: 100%\n"
                + "D/WebView: Page finished loading: " + Site + "\n", Shown);
        }

        [Fact]
        public void LaunchOfflineShowsAToastAndFinishes()
        {
            Device.Online = false;
            // This is a second launch, made after going offline. The first launch's output is
            // still in the writer, so Contains is used here and not Equal.
            Assert.True(Program.Start().IsFinishing);
            Assert.Contains("Toast: اتصال اینترنت برقرار نیست!", Shown);
        }

        [Fact]
        public void PhoneAndMapLinksOpenTheirAppsElseStayOrFallBack()
        {
            page.Tap("tel:+989121234567");
            page.Tap("geo:35.7,51.4");
            Assert.EndsWith(Started + "DIAL dat=tel:+989121234567 }\n"
                + Started + "VIEW dat=geo:35.7,51.4 }\n", Shown);
            // With no handlers, StartActivity throws ActivityNotFoundException. A tel tap must
            // leave the page on Site, and a waze link must land on a maps search URL with the same
            // coordinates.
            Device.Apps.Clear();
            page.Tap("tel:1");
            Assert.Equal(Site, page.Url);
            page.Tap("waze://?ll=35.7,51.4");
            Assert.EndsWith("/maps/search/?api=1&query=35.7,51.4", page.Url);
        }

        [Fact]
        public void OtherLinksLoadAndBackStepsBackThenFinishes()
        {
            page.Tap(Site + "/x");
            Assert.Equal(Site + "/x", page.Url);
            activity.OnBackPressed();
            Assert.Equal(Site, page.Url);
            // The first back press steps back from two history entries to one. The second press
            // finds nothing to go back to and finishes the activity.
            activity.OnBackPressed();
            Assert.True(activity.IsFinishing);
        }

        [Fact]
        public void ShareOpensAChooserAndMalformedJsonIsLogged()
        {
            // "{bad" makes JSONObject throw JSONException. The error must be logged and no intent
            // may start.
            page.CallJavascript("nativeBridge", "shareText", "{bad");
            Assert.Contains("E/JsBridge: Failed to parse share data: ", Shown);
            Assert.DoesNotContain("Started:", Shown);
            page.CallJavascript("nativeBridge", "shareText", "{\"title\":\"T\",\"text\":\"X\",\"url\":\"https://raltadex.com/p\"}");
            // PutExtra formats its value with ToString, so the SEND intent's text appears nested
            // inside the chooser's. Its text extra joins title, text and URL with newlines.
            Assert.EndsWith(Started + "CHOOSER android.intent.extra.INTENT=Intent { act=android.intent.action.SEND"
                + " typ=text/plain android.intent.extra.TEXT=T\nX\nhttps://raltadex.com/p } android.intent.extra.TITLE=Share via }\n", Shown);
        }

        [Fact]
        public void ClientsShowAlertsCancelSslErrorsAndLogDiagnostics()
        {
            var chrome = page.WebChromeClient;
            // Drops the launch output, so the exact check below covers only the calls made after
            // this point.
            shown.GetStringBuilder().Clear();
            Assert.True(chrome.OnJsAlert(page, Site, "Hi", new JsResult()));
            page.WebViewClient.OnReceivedSslError(page, new SslErrorHandler(), new SslError(3, "u"));
            page.WebViewClient.OnReceivedError(page, new WebResourceRequestShim("u"), new WebResourceError("timeout"));
            chrome.OnReceivedTitle(page, "Home");
            chrome.OnConsoleMessage(new ConsoleMessage("boom", "s.js", 7));
            Assert.Equal("Toast: JS Alert: Hi\nJS alert confirmed\nW/WebView: SSL Error: primary error: 3 on URL: u\nSSL error: load cancelled\n"
                + "E/WebView: Error loading u: timeout\nD/WebView: Page title: Home\nD/WebView: Console: boom at s.js:7\n", Shown);
        }
    }
}
