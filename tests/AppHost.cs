using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.View;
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

        /// <summary>Types the credentials on the Login page and presses Log in; returns that page.</summary>
        public Login TypeLogin(string email, string password)
        {
            var login = WaitFor<Login>();
            login.FindByName<Entry>("EmailEntry").Text = email;
            login.FindByName<Entry>("PasswordEntry").Text = password;
            var button = login.FindByName<Button>("LoginButton");
            button.Command.Execute(button.CommandParameter);
            return login;
        }

        /// <summary>Logs in through the Login page (the seeded member unless told) and waits for the Dashboard.</summary>
        public Dashboard LogIn(string email = "member@example.com", string password = "Member123")
        {
            TypeLogin(email, password);
            return WaitFor<Dashboard>();
        }

        /// <summary>Builds the Dashboard tile with this title, as its list's template draws it, and taps it.</summary>
        public void OpenTile(Dashboard dashboard, string title)
        {
            var tiles = All<CollectionView>(dashboard).First(c => c.ItemsSource is IEnumerable<DashboardModel>);
            var tile = (Xamarin.Forms.View)tiles.ItemTemplate.CreateContent();
            tile.BindingContext = ((IEnumerable<DashboardModel>)tiles.ItemsSource).First(t => t.Title == title);
            Tap(tile);
        }

        /// <summary>The element and everything below it, depth first.</summary>
        public static IEnumerable<Element> All(Element root)
        {
            return new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(All));
        }

        /// <summary>The elements of type T among the element and everything below it, depth first.</summary>
        public static IEnumerable<T> All<T>(Element root) where T : Element
        {
            return All(root).OfType<T>();
        }

        /// <summary>Taps the view's first TapGestureRecognizer, the view as the sender.</summary>
        public static void Tap(Xamarin.Forms.View view)
        {
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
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

        /// <summary>Points the app's requests at a local port nothing listens on, as when the network is down.</summary>
        public static void ServerGone()
        {
            GlobalData.serviceURL = "http://127.0.0.1:" + FreePort() + "/api/";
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

    /// <summary>
    /// A local address that takes one request and holds it two seconds without an answer, then
    /// drops it. Accepted is when the request came in.
    /// </summary>
    public sealed class SilentServer : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public SilentServer()
        {
            listener.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            Task.Run(async () =>
            {
                using (var client = await listener.AcceptTcpClientAsync())
                {
                    Accepted = DateTime.UtcNow;
                    await Task.Delay(2000);
                }
            });
        }

        public string Address { get; }

        public DateTime? Accepted { get; private set; }

        /// <summary>Whether the main thread ran its queue again at once after the request came in.</summary>
        public bool MainThreadFree(AppHost app)
        {
            app.RunUntil(() => Accepted != null);
            return DateTime.UtcNow - Accepted < TimeSpan.FromSeconds(1);
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
