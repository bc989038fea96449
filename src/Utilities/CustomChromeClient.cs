/*
 * Sends page progress, titles and script console output to logcat under the WebView tag, and shows
 * script alerts as toasts.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using Org.Json;
using System;
using static Android.OS.Environment;
using View = Android.Views.View;

namespace ClientAndroid.Utilities
{
    public class CustomChromeClient : WebChromeClient
    {
        public override void OnProgressChanged(WebView view, int newProgress)
        {
            Log.Debug("WebView", $"Loading progress: {newProgress}%");
            base.OnProgressChanged(view, newProgress);
        }

        public override void OnReceivedTitle(WebView view, string title)
        {
            Log.Debug("WebView", $"Page title: {title}");
            base.OnReceivedTitle(view, title);
        }          

        public override bool OnJsAlert(WebView view, string url, string message, JsResult result)
        {
            Toast.MakeText(view.Context, $"JS Alert: {message}", ToastLength.Long).Show();
            // Confirming lets the page's alert call return; returning true stops the WebView from
            // showing its own dialog.
            result.Confirm();
            return true;
        }

        public override bool OnConsoleMessage(ConsoleMessage consoleMessage)
        {
            string log = $"Console: {consoleMessage.Message()} at {consoleMessage.SourceId()}:{consoleMessage.LineNumber()}";
            Log.Debug("WebView", log);
            // Returning true marks the message as handled, so only this formatted line, with its
            // source and line number, is logged.
            return true;
        }
    }
}
