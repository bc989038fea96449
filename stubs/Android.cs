// A plain stand-in for Android (Mono.Android), not Android itself. Device: the phone's state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Android.Content;
using Android.Graphics;
using Android.Net.Http;
using Android.OS;
using Android.Views;
using Java.Interop;

namespace Android
{
    public static class Device
    {
        public static bool Online;
        public static HashSet<string> Apps;

        static Device() => Reset();

        public static void Reset()
        {
            Online = true;
            Apps = new() { "tel", "geo" };
        }

        public static int Show(string line)
        {
            Console.WriteLine(line);
            return line.Length;
        }
    }
}

namespace Android.App
{
    public class ActivityAttribute : Attribute
    {
        public string Label;
        public bool MainLauncher;
    }

    public class Activity : Context
    {
        public Window Window { get; } = new();
        public View ContentView { get; private set; }
        public bool IsFinishing { get; private set; }

        public void PerformCreate() => OnCreate(null);
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        /// <summary>
        /// Ignores the feature and always returns true. In Android, the result tells whether the
        /// feature could be enabled.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        public void SetContentView(View view) => ContentView = view;
        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            IsFinishing = true;
            Device.Show("Activity finished");
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity";

        /// <summary>
        /// Any name other than the connectivity constant gives null here. Android serves many
        /// system services under their own names.
        /// </summary>
        public object GetSystemService(string name) => name == ConnectivityService ? new Net.ConnectivityManager() : null;

        public void StartActivity(Intent intent)
        {
            // Only the data URI's scheme is checked against Device.Apps, and action and type are
            // ignored. An intent without data always starts. Android instead resolves the whole
            // intent against the installed activities.
            if (intent.Data != null && !Device.Apps.Contains(intent.Data.Scheme))
                throw new ActivityNotFoundException();
            Device.Show("Started: " + intent);
        }
    }

    public class ActivityNotFoundException : Exception { }

    public class Intent(string action, Net.Uri uri = null)
    {
        public const string ActionDial = "android.intent.action.DIAL", ActionView = "android.intent.action.VIEW",
            ActionSend = "android.intent.action.SEND", ExtraText = "android.intent.extra.TEXT";
        string details = "";

        public Net.Uri Data => uri;

        public Intent SetType(string type) => Add(" typ=" + type);
        public Intent PutExtra(string name, object value) => Add($" {name}={value}");

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target).PutExtra("android.intent.extra.TITLE", title);

        public override string ToString() => $"Intent {{ act={action}{(uri == null ? "" : " dat=" + uri)}{details} }}";

        Intent Add(string detail)
        {
            details += detail;
            return this;
        }
    }
}

namespace Android.Graphics
{
    public class Bitmap { }

    public class Paint { }
}

namespace Android.Net
{
    public class Uri(string text)
    {
        public static Uri Parse(string uriString) => new Uri(uriString);
        /// <summary>
        /// A text with no colon yields the whole text as its scheme here. Android gives null for a
        /// relative URI.
        /// </summary>
        public string Scheme => text.Split(':')[0];
        public override string ToString() => text;
    }

    public class ConnectivityManager
    {
        public NetworkInfo ActiveNetworkInfo => Device.Online ? new NetworkInfo() : null;
    }

    public class NetworkInfo
    {
        public bool IsConnected => Device.Online;
    }
}

namespace Android.Net.Http
{
    public class SslError(int primaryError, string url)
    {
        public override string ToString() => $"primary error: {primaryError} on URL: {url}";
    }
}

namespace Android.OS
{
    public class Bundle { }

    public class Environment { }

    public class Looper
    {
        public static Looper MainLooper { get; } = new();
    }

    public class Handler
    {
        public Handler(Looper looper) { }

        /// <summary>
        /// Runs the action at once on the caller's thread and ignores the looper. Android queues it
        /// to run later on the looper's thread.
        /// </summary>
        public bool Post(Action action)
        {
            action();
            return true;
        }
    }
}

namespace Android.Runtime
{
}

namespace Android.Util
{
    public class Log
    {
        public static int Debug(string tag, string msg) => Device.Show($"D/{tag}: {msg}");
        public static int Warn(string tag, string msg) => Device.Show($"W/{tag}: {msg}");
        public static int Error(string tag, string msg) => Device.Show($"E/{tag}: {msg}");
    }
}

namespace Android.Views
{
    public class View(Context context)
    {
        public Context Context => context;
    }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    public enum WindowManagerFlags { Fullscreen = 1024 }

    public enum WindowFeatures { NoTitle = 1 }

    public enum LayerType { Hardware = 2 }
}

namespace Android.Widget
{
    public class LinearLayout(Context context) : View(context)
    {
        readonly List<View> children = new();

        public Orientation Orientation { get; set; }

        public void AddView(View child) => children.Add(child);
        public View GetChildAt(int index) => children[index];
    }

    public enum Orientation { Vertical = 1 }

    public enum ToastLength { Long = 1 }

    public class Toast(string text)
    {
        /// <summary>
        /// Context and duration are ignored, and Show only writes a console line instead of drawing
        /// on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => Device.Show("Toast: " + text);
    }
}

namespace Android.Webkit
{
    public class JavascriptInterfaceAttribute : Attribute { }

    public enum MixedContentHandling { CompatibilityMode = 2 }

    public class WebSettings
    {
        public bool JavaScriptEnabled, DomStorageEnabled, DatabaseEnabled, AllowFileAccess, AllowContentAccess;
        public bool UseWideViewPort, LoadWithOverviewMode;
        public string UserAgentString = "Mozilla/5.0 (Linux; Android)";
        public MixedContentHandling MixedContentMode;

        public void SetSupportZoom(bool support) { }
    }

    public class CookieManager
    {
        public static CookieManager Instance { get; } = new();

        public void SetAcceptCookie(bool accept) { }
        public void SetAcceptThirdPartyCookies(WebView webview, bool accept) { }
    }

    public interface IWebResourceRequest
    {
        Net.Uri Url { get; }
    }

    public class WebResourceError(string description)
    {
        public string Description => description;
    }

    public class SslErrorHandler
    {
        public void Cancel() => Device.Show("SSL error: load cancelled");
    }

    public class JsResult
    {
        public void Confirm() => Device.Show("JS alert confirmed");
    }

    public class ConsoleMessage(string message, string sourceId, int lineNumber)
    {
        public string Message() => message;
        public string SourceId() => sourceId;
        public int LineNumber() => lineNumber;
    }

    public class WebViewClient
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error) { }
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebChromeClient
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
        public virtual void OnReceivedTitle(WebView view, string title) { }
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result) => false;
        public virtual bool OnConsoleMessage(ConsoleMessage consoleMessage) => false;
    }

    public class WebView(Context context) : View(context)
    {
        readonly List<string> history = new();

        public WebSettings Settings { get; } = new();
        public WebViewClient WebViewClient { get; private set; }
        public WebChromeClient WebChromeClient { get; private set; }
        public Dictionary<string, Java.Lang.Object> JavascriptInterfaces { get; } = new();
        public string Url => history.LastOrDefault();

        public static void SetWebContentsDebuggingEnabled(bool enabled) { }
        public void SetLayerType(LayerType layerType, Paint paint) { }
        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;
        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => JavascriptInterfaces[interfaceName] = obj;
        public bool CanGoBack() => history.Count > 1;

        /// <summary>
        /// Nothing is fetched. Loading runs the client callbacks at once, in the order started,
        /// progress 100, finished. Android loads asynchronously and reports progress over time.
        /// </summary>
        public void LoadUrl(string url)
        {
            history.Add(url);
            Open(url);
        }

        public void GoBack()
        {
            history.RemoveAt(history.Count - 1);
            Open(Url);
        }

        // As Android before 7.0 follows a tapped link.
        public void Tap(string url)
        {
            if (WebViewClient?.ShouldOverrideUrlLoading(this, url) != true)
                LoadUrl(url);
        }

        public void CallJavascript(string interfaceName, string method, string argument)
        {
            var bridge = JavascriptInterfaces[interfaceName];
            bridge.GetType().GetMethods().First(m => m.GetCustomAttribute<ExportAttribute>()?.Name == method
                && m.IsDefined(typeof(JavascriptInterfaceAttribute))).Invoke(bridge, new[] { argument });
        }

        void Open(string url)
        {
            WebViewClient?.OnPageStarted(this, url, null);
            WebChromeClient?.OnProgressChanged(this, 100);
            WebViewClient?.OnPageFinished(this, url);
        }
    }
}

namespace Org.Json
{
    public class JSONException(string message) : Exception(message) { }

    public class JSONObject
    {
        readonly JsonObject values;

        public JSONObject(string json)
        {
            try
            {
                values = JsonNode.Parse(json).AsObject();
            }
            catch (Exception ex)
            {
                throw new JSONException(ex.Message);
            }
        }

        public string OptString(string name) => values[name]?.ToString() ?? "";
    }
}

namespace Java.Interop
{
    public class ExportAttribute(string name) : Attribute
    {
        public string Name => name;
    }
}

namespace Java.Lang
{
    public class Object { }
}
