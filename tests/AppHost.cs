using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.App;
using Android.OS;
using DrataVio.Helper;
using galriVio.Droid;
using MemberPortalServer;
using Plugin.Settings;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrataVio.Tests
{
    /// <summary>
    /// Starts the app as the program does, against the server stand-in on a free local port:
    /// MainActivity's OnCreate on the calling thread, which becomes the app's main thread.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;
        private readonly CultureInfo uiCulture = CultureInfo.CurrentUICulture;
        private readonly WebApplication server;

        public AppHost()
        {
            // The server starts outside the app's main thread queue, which does not run yet.
            SynchronizationContext.SetSynchronizationContext(null);
            CrossSettings.Current = new FileSettings(Path.Combine(Path.GetTempPath(), "galriVio-tests", Guid.NewGuid() + ".txt"));
            BaseAddress = "http://127.0.0.1:" + FreePort();
            server = PortalServer.StartAsync(BaseAddress).GetAwaiter().GetResult();
            GlobalData.serviceURL = BaseAddress + "/api/";
            GlobalData.zoomServiceURL = BaseAddress + "/v2/";
            new MainActivity().PerformCreate(null);
        }

        public string BaseAddress { get; }

        /// <summary>The page on top: the last popup, else the current page of the main page.</summary>
        public Page CurrentPage => HostConsole.CurrentPage;

        /// <summary>Every line printed since the start: [page], [popup], [alert], [sheet], [open], [share]...</summary>
        public IReadOnlyList<string> Log => HostConsole.Log;

        /// <summary>The answer to the next alert: true taps accept, false cancel.</summary>
        public void Answer(bool accept)
        {
            HostConsole.EnqueueAnswer(accept);
        }

        /// <summary>The button to tap in the next action sheet.</summary>
        public void Answer(string button)
        {
            HostConsole.EnqueueAnswer(button);
        }

        /// <summary>
        /// Runs the main thread's queue until the condition holds (10 s unless told), then runs what
        /// was already posted by then, such as the binding updates of the same change.
        /// </summary>
        public void RunUntil(Func<bool> condition, TimeSpan? timeout = null)
        {
            bool settled = false;
            if (!Looper.MainLooper.RunUntil(condition, timeout ?? TimeSpan.FromSeconds(10)))
                throw new TimeoutException("Timed out. Last lines shown:\n" + string.Join("\n", Log.TakeLast(15)));
            Looper.MainLooper.Post(() => settled = true);
            Looper.MainLooper.RunUntil(() => settled, TimeSpan.FromSeconds(10));
        }

        /// <summary>Runs the queue until a page of type T is on top, and returns it.</summary>
        public T WaitFor<T>(TimeSpan? timeout = null) where T : Page
        {
            RunUntil(() => CurrentPage is T, timeout);
            return (T)CurrentPage;
        }

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            server.StopAsync().GetAwaiter().GetResult();
            server.DisposeAsync().AsTask().GetAwaiter().GetResult();
            SynchronizationContext.SetSynchronizationContext(context);
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = uiCulture;
            Resources.AppResources.Culture = null;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
