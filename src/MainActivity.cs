/*
 * Launcher activity that fills the screen with one WebView and loads a single remote site into it.
 * OnCreate checks connectivity first and closes with a toast when offline. Otherwise it configures
 * the WebView, exposes a JsBridge to page script and attaches the custom view and chrome clients,
 * and only then loads the start page. Back presses walk the WebView's history before leaving the
 * activity.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using ClientAndroid.Utilities;

namespace ClientAndroid
{
    [Activity(Label = "@string/app_name", MainLauncher = true)]
    public class MainActivity : Activity
    {
        private WebView webView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Both window changes come before base.OnCreate and SetContentView, because a window
            // feature such as NoTitle must be requested before any content is set.
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            // If there is no active network, or it is not connected, the activity ends before any
            // view is built.
            if (!IsNetworkAvailable())
            {
                Toast.MakeText(this, "اتصال اینترنت برقرار نیست!", ToastLength.Long).Show();
                Finish();
                return;
            }

            // WebView setup
            var layout = new LinearLayout(this)
            {
                Orientation = Orientation.Vertical
            };

            webView = new WebView(this);
            webView.SetLayerType(LayerType.Hardware, null);
            layout.AddView(webView);
            SetContentView(layout);

            // Enable debugging (chrome://inspect)
            WebView.SetWebContentsDebuggingEnabled(true);

            WebSettings settings = webView.Settings;
            settings.JavaScriptEnabled = true;

            // Register JS interface
            webView.AddJavascriptInterface(new JsBridge(this), "nativeBridge");            

            settings.DomStorageEnabled = true;
            settings.DatabaseEnabled = true;
            settings.AllowFileAccess = true;
            settings.AllowContentAccess = true;
            settings.SetSupportZoom(true);
            settings.UseWideViewPort = true;
            settings.LoadWithOverviewMode = true;
            // Every request this WebView sends carries the appended marker in its User-Agent
            // header.
            settings.UserAgentString += " MobileWebKit";
            settings.MixedContentMode = MixedContentHandling.CompatibilityMode;

            CookieManager.Instance.SetAcceptCookie(true);
            CookieManager.Instance.SetAcceptThirdPartyCookies(webView, true);

            // The clients are attached before LoadUrl, so the first page load already goes through
            // their URL routing and logging.
            webView.SetWebViewClient(new CustomWebViewClient());
            webView.SetWebChromeClient(new CustomChromeClient());

            webView.LoadUrl("https://raltadex.com");
        }

        private bool IsNetworkAvailable()
        {
            var connectivityManager = (ConnectivityManager)GetSystemService(ConnectivityService);
            var networkInfo = connectivityManager.ActiveNetworkInfo;
            return networkInfo != null && networkInfo.IsConnected;
        }

        public override void OnBackPressed()
        {
            // Moves back through the pages visited inside the WebView; the activity closes only
            // when there is no history left.
            if (webView.CanGoBack())
                webView.GoBack();
            else
                base.OnBackPressed();
        }
    }
}
