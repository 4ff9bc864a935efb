// Stand-in for the Rg.Plugins.Popup package, which no registry serves.
// PopupPage is a ContentPage shown above the current page; PopupNavigation keeps the
// stack of shown popups, makes each one appear and disappear as the real platform does,
// and raises Pushed and Popped so that the host can show what is on screen.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]
[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Animations")]

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(MoveAnimation), typeof(PopupPage));

        public MoveAnimation Animation
        {
            get { return (MoveAnimation)GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }

    public class MoveAnimation
    {
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page)
        {
            Page = page;
        }

        public PopupPage Page { get; }
    }

    /// <summary>
    /// Only push, pop and the Pushed and Popped events exist here; the real interface also has
    /// Pushing and Popping events, PopAllAsync and RemovePageAsync.
    /// </summary>
    public interface IPopupNavigation
    {
        event EventHandler<PopupNavigationEventArgs> Pushed;
        event EventHandler<PopupNavigationEventArgs> Popped;

        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        private class PopupNavigationImpl : IPopupNavigation
        {
            private readonly List<PopupPage> stack = new List<PopupPage>();

            public event EventHandler<PopupNavigationEventArgs> Pushed;
            public event EventHandler<PopupNavigationEventArgs> Popped;

            public IReadOnlyList<PopupPage> PopupStack => stack;

            /// <summary>
            /// Both animate and the page's Animation are ignored and the returned task is already
            /// complete, while the real plugin plays the MoveAnimation before its task finishes.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                if (stack.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already.");
                stack.Add(page);
                page.Parent = Application.Current;
                page.IsPlatformEnabled = true;
                page.SendAppearing();
                Pushed?.Invoke(this, new PopupNavigationEventArgs(page));
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (stack.Count == 0)
                    throw new IndexOutOfRangeException("No page in the popup stack.");
                PopupPage page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                page.SendDisappearing();
                page.Parent = null;
                Popped?.Invoke(this, new PopupNavigationEventArgs(page));
                return Task.CompletedTask;
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }

        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
        {
            return PopupNavigation.Instance.PopAsync(animate);
        }
    }
}
