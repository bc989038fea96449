/*
 * A minimal IWebResourceRequest built from a URL string, which lets the older string-based URL
 * callback reuse the request-based logic. Only Url carries data; every other property returns a
 * fixed value for a main-frame GET.
 */
using System;
using System.Collections.Generic;
using Android.Net;
using Android.Runtime;
using Android.Webkit;
using Java.Lang;

namespace ClientAndroid.Utilities
{
    public class WebResourceRequestShim : Java.Lang.Object, IWebResourceRequest
    {
        private readonly string _url;

        public WebResourceRequestShim(string url) => _url = url;

        public Android.Net.Uri Url => Android.Net.Uri.Parse(_url);

        public bool HasGesture => false;

        public bool IsForMainFrame => true;

        public bool IsRedirect => false;

        public string Method => "GET";

        public IDictionary<string, string> RequestHeaders => new Dictionary<string, string>();
    }
}
