/*
 * Exposes a shareText method to page script. The method parses a JSON payload and opens the system
 * share chooser with the payload's fields joined into one text.
 */
using System;
using Android.Content;
using Android.OS; // Required for Handler & Looper
using Android.Util;
using Android.Webkit;
using Org.Json;
using Java.Interop;
using Android.Widget; // Required for Toast

namespace ClientAndroid.Utilities
{
    public class JsBridge : Java.Lang.Object
    {
        /// <summary>
        /// Starts the chooser; MainActivity passes itself here.
        /// </summary>
        readonly Context context;

        public JsBridge(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Together these attributes expose the method to page script as nativeBridge.shareText.
        /// </summary>
        [JavascriptInterface]
        [Export("shareText")]
        public void ShareText(string json)
        {
            try
            {
                var data = new JSONObject(json);
                string title = data.OptString("title");
                string text = data.OptString("text");
                string url = data.OptString("url");

                // OptString returns an empty string for a missing key, so {"title":"A","url":"u"}
                // becomes A, a blank line, then u.
                string fullText = $"{title}\n{text}\n{url}";

                var intent = new Intent(Intent.ActionSend);
                intent.SetType("text/plain");
                intent.PutExtra(Intent.ExtraText, fullText);

                // Bridge calls arrive on a background thread, so starting the chooser is posted to
                // the main looper.
                new Handler(Looper.MainLooper).Post(() =>
                {
                    context.StartActivity(Intent.CreateChooser(intent, "Share via"));
                });
            }
            catch (JSONException ex)
            {
                Log.Error("JsBridge", "Failed to parse share data: " + ex.Message);
            }
        }
    }
}
