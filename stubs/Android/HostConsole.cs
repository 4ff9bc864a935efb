// Stand-in for the phone's screen and its user: prints each page, popup, alert and action sheet
// the application shows, answers the alerts and action sheets (with queued answers, otherwise
// the accept button and the cancel button), and keeps a log of every line printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.OS;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android.App
{
    public static class HostConsole
    {
        private static readonly object gate = new object();
        // The alerts' subscriber; MessagingCenter holds subscribers weakly, so this keeps it.
        private static readonly object screen = new object();
        private static readonly List<string> lines = new List<string>();
        private static readonly Queue<object> answers = new Queue<object>();
        private static readonly List<NavigationPage> navigationPages = new List<NavigationPage>();
        private static Application application;
        private static Page mainPage;
        private static bool installed;

        /// <summary>Every line printed since the app started.</summary>
        public static IReadOnlyList<string> Log
        {
            get
            {
                lock (gate)
                    return lines.ToArray();
            }
        }

        /// <summary>The page on top: the last popup, else the current page of the main page.</summary>
        public static Page CurrentPage
        {
            get
            {
                IReadOnlyList<Rg.Plugins.Popup.Pages.PopupPage> popups = PopupNavigation.Instance.PopupStack;
                if (popups.Count > 0)
                    return popups[popups.Count - 1];
                return application?.MainPage == null ? null : Top(application.MainPage);
            }
        }

        /// <summary>The answer to the next alert: true taps accept, false cancel.</summary>
        public static void EnqueueAnswer(bool accept)
        {
            lock (gate)
                answers.Enqueue(accept);
        }

        /// <summary>The button to tap in the next action sheet.</summary>
        public static void EnqueueAnswer(string button)
        {
            lock (gate)
                answers.Enqueue(button);
        }

        internal static void Start()
        {
            if (!installed)
            {
                installed = true;
                Console.SetOut(TextWriter.Synchronized(new LogWriter(Console.Out)));
                MessagingCenter.Subscribe<Page, AlertArguments>(screen, Page.AlertSignalName, (page, args) => ShowAlert(args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(screen, Page.ActionSheetSignalName, (page, args) => ShowActionSheet(args));
                PopupNavigation.Instance.Pushed += (sender, e) => Console.WriteLine("[popup] " + e.Page.GetType().FullName);
                PopupNavigation.Instance.Popped += (sender, e) => Console.WriteLine("[popup closed] " + e.Page.GetType().FullName);
            }
            // A new start has no popups open, no answers waiting and nothing printed yet.
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(false);
            lock (gate)
            {
                lines.Clear();
                answers.Clear();
            }
        }

        internal static void Show(Application app)
        {
            application = app;
            mainPage = null;
            app.PropertyChanged += (sender, e) =>
            {
                if (sender == application && e.PropertyName == nameof(Application.MainPage))
                    ShowMainPage();
            };
            ShowMainPage();
            Looper.MainLooper.Post(app.SendStart);
        }

        private static void ShowMainPage()
        {
            mainPage?.SendDisappearing();
            foreach (NavigationPage navigationPage in navigationPages)
            {
                navigationPage.Pushed -= OnPushed;
                navigationPage.Popped -= OnPopped;
                navigationPage.PoppedToRoot -= OnPopped;
            }
            navigationPages.Clear();
            mainPage = application.MainPage;
            if (mainPage != null)
                Appear(mainPage);
        }

        private static void OnPushed(object sender, NavigationEventArgs e)
        {
            IReadOnlyList<Page> stack = ((NavigationPage)sender).Navigation.NavigationStack;
            if (stack.Count > 1)
                stack[stack.Count - 2].SendDisappearing();
            Appear(e.Page);
        }

        private static void OnPopped(object sender, NavigationEventArgs e)
        {
            if (e is PoppedToRootEventArgs toRoot)
                foreach (Page page in toRoot.PoppedPages)
                    page.SendDisappearing();
            else
                e.Page.SendDisappearing();
            Appear(((NavigationPage)sender).CurrentPage);
        }

        private static void Appear(Page page)
        {
            Enable(page);
            Console.WriteLine("[page] " + Top(mainPage).GetType().FullName);
            page.SendAppearing();
        }

        private static Page Top(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
                page = container.CurrentPage;
            return page;
        }

        /// <summary>Gives the page and the pages it holds a platform, as their renderers would.</summary>
        private static void Enable(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigationPage && !navigationPages.Contains(navigationPage))
            {
                navigationPage.Pushed += OnPushed;
                navigationPage.Popped += OnPopped;
                navigationPage.PoppedToRoot += OnPopped;
                navigationPages.Add(navigationPage);
            }
            foreach (Page child in ((IElementController)page).LogicalChildren.OfType<Page>())
                Enable(child);
        }

        private static void ShowAlert(AlertArguments args)
        {
            // A device waits for the user's tap, but here the alert is settled at once. A queued
            // bool answer wins. Otherwise accept is chosen only when the alert has an accept
            // button, so a cancel-only alert returns false.
            bool accept = Answer(typeof(bool)) is bool answer ? answer : args.Accept != null;
            string buttons = string.Join("/", new[] { args.Accept, args.Cancel }.Where(b => b != null));
            Console.WriteLine($"[alert] {args.Title} | {args.Message} | {buttons} -> {(accept ? args.Accept : args.Cancel)}");
            Looper.MainLooper.Post(() => args.SetResult(accept));
        }

        private static void ShowActionSheet(ActionSheetArguments args)
        {
            string choice = Answer(typeof(string)) as string ?? args.Cancel;
            string buttons = string.Join(", ", new[] { args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null));
            Console.WriteLine($"[sheet] {args.Title} | {buttons} | {args.Cancel} -> {choice}");
            Looper.MainLooper.Post(() => args.SetResult(choice));
        }

        private static object Answer(Type type)
        {
            lock (gate)
                return answers.Count > 0 && type.IsInstanceOfType(answers.Peek()) ? answers.Dequeue() : null;
        }

        /// <summary>Passes the console's output on and keeps each line in the log.</summary>
        private sealed class LogWriter : TextWriter
        {
            private readonly TextWriter inner;
            private readonly StringBuilder line = new StringBuilder();

            public LogWriter(TextWriter inner)
            {
                this.inner = inner;
            }

            public override Encoding Encoding => inner.Encoding;

            public override void Write(char value)
            {
                inner.Write(value);
                Keep(value);
            }

            public override void Write(string value)
            {
                inner.Write(value);
                foreach (char c in value ?? "")
                    Keep(c);
            }

            public override void Flush()
            {
                inner.Flush();
            }

            private void Keep(char c)
            {
                if (c == '\r')
                    return;
                if (c != '\n')
                {
                    line.Append(c);
                    return;
                }
                lock (gate)
                    lines.Add(line.ToString());
                line.Clear();
            }
        }
    }
}
