/*
 * Logs page load events and errors, and stops any load that hits a certificate error. It also
 * intercepts phone and map links and hands them to other apps. Both ShouldOverrideUrlLoading
 * overloads end in the request-based one, which returns true for links it handled and false so the
 * WebView loads everything else.
 */
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Net.Http;
using Android.Util;
using Android.Views;
using Android.Webkit;
using System;
using System.Text.RegularExpressions;

namespace ClientAndroid.Utilities
{
    public class CustomWebViewClient : WebViewClient
    {
        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            Log.Debug("WebView", "Page started loading: " + url);
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            Log.Debug("WebView", "Page finished loading: " + url);
        }

        public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
            base.OnReceivedError(view, request, error);
            Log.Error("WebView", $"Error loading {request.Url}: {error.Description}");
        }

        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
        {
            Log.Warn("WebView", $"SSL Error: {error}");
            // Cancelling stops the load on any certificate error, so such a page is never shown.
            handler.Cancel();
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            // Wraps the URL in a WebResourceRequestShim so that both callbacks share the same
            // routing.
            return ShouldOverrideUrlLoading(view, new WebResourceRequestShim(url));
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            // A missing request or URL becomes an empty string, which matches no prefix and falls
            // through to false.
            var url = request?.Url?.ToString() ?? string.Empty;

            // Handle `tel:` links (for calling)
            if (url.StartsWith("tel:", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    var intent = new Intent(Intent.ActionDial, Android.Net.Uri.Parse(url));
                    view.Context.StartActivity(intent);
                }
                catch (ActivityNotFoundException)
                {
                }
                // The link counts as handled even when no dialer exists, so the WebView never
                // tries to load a tel: URL itself.
                return true;
            }

            // Handle map intents (open in map apps)
            if (url.StartsWith("geo:", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("waze://", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("neshan://", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("snapp://", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("tap30://", StringComparison.OrdinalIgnoreCase))
            {
                // If no app handles the scheme, the regex takes the value of a q= or ll=
                // parameter, or everything after geo: when the URL has no query. For
                // geo:0,0?q=35.7,51.4 it yields 35.7,51.4, and a web map search opens for that
                // value. A URL with neither part adds nothing to the search.
                try
                {
                    var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                    view.Context.StartActivity(intent);
                }
                catch (ActivityNotFoundException)
                {
                    // No app for this scheme: fallback to web maps
                    view.LoadUrl("https://www.google.com/maps/search/?api=1&query=" + Regex.Match(url, @"(?<=[?&](?:q|ll)=)[^&]+|(?<=^geo:)[^?]+$").Value);
                }
                return true;
            }

            return false; // Let web view handle all other URLs
        }
    }
}
