// The start: launches MainActivity, then taps each typed link, or presses `back`.
using System;
using Android.App;
using Android.Widget;
using Android.Webkit;

namespace ClientAndroid.Stubs
{
    public static class Program
    {
        public static void Main()
        {
            var activity = Start();
            string line;
            while (!activity.IsFinishing && (line = Console.ReadLine()?.Trim()) != null)
            {
                if (line == "back")
                    activity.OnBackPressed();
                else if (line != "")
                    PageOf(activity).Tap(line);
            }
        }

        public static MainActivity Start()
        {
            var activity = new MainActivity();
            activity.PerformCreate(null);
            return activity;
        }

        public static WebView PageOf(Activity activity) => ((LinearLayout)activity.ContentView).GetChildAt(0) as WebView;
    }
}
