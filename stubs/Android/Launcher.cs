// Stand-in for Android starting the app from its icon. Compiled into the head as its entry
// point: it points the app at the API and Zoom base addresses given on the command line,
// creates MainActivity, calls its OnCreate and runs the main thread's queue until stopped.
using System;
using Android.OS;
using DrataVio.Helper;

namespace galriVio.Droid
{
    public static class Launcher
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: galriVio.Droid <API base address> <Zoom base address>");
                return 2;
            }
            GlobalData.serviceURL = args[0];
            GlobalData.zoomServiceURL = args[1];
            Console.WriteLine($"[start] API {args[0]} | Zoom {args[1]} | Ctrl+C stops");
            new MainActivity().PerformCreate(null);
            Looper.Loop();
            return 0;
        }
    }
}
