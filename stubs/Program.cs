// The start: launches MainActivity, then taps each typed link, or presses `back`.
using System;
using Android.Webkit;
using Android.Widget;

namespace ClientAndroid.Stubs
{
    public static class Program
    {
        public static void Main()
        {
            var activity = Start();
            // Ends at end of input or once back finishes the activity.
            for (string line; !activity.IsFinishing && (line = Console.ReadLine()) != null;)
            {
                if (line == "back")
                    activity.OnBackPressed();
                else
                    PageOf(activity).Tap(line);
            }
        }

        public static MainActivity Start()
        {
            var activity = new MainActivity();
            activity.PerformCreate();
            return activity;
        }

        public static WebView PageOf(MainActivity activity) => ((LinearLayout)activity.ContentView).GetChildAt(0) as WebView;
    }
}
