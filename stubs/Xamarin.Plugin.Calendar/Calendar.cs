// Stand-in for the Xamarin.Plugin.Calendar package, which no registry serves.
// The Calendar view carries the bindable properties the pages set; EventCollection holds
// the day markers by date, as the real plugin's does. No renderer draws it here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Enums;
using Xamarin.Plugin.Calendar.Models;

namespace Xamarin.Plugin.Calendar.Enums
{
    public enum DaysTitleMaxLength
    {
        None,
        OneChar,
        TwoChars,
        ThreeChars
    }
}

namespace Xamarin.Plugin.Calendar.Models
{
    public class EventCollection : Dictionary<DateTime, ICollection>
    {
    }

    public class DayEventCollection<T> : List<T>
    {
        public DayEventCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public Color EventIndicatorColor { get; set; }

        public Color EventIndicatorSelectedColor { get; set; }
    }
}

namespace Xamarin.Plugin.Calendar.Controls
{
    public class Calendar : ContentView
    {
        /// <summary>
        /// Nothing here ever runs DayTappedCommand, SwipeLeftCommand or SwipeRightCommand, since no
        /// day grid is shown to tap or swipe, whereas the real control runs them when a day is
        /// tapped and on horizontal swipes.
        /// </summary>
        public static readonly BindableProperty DayTappedCommandProperty = Create<ICommand>(nameof(DayTappedCommand), null);
        public static readonly BindableProperty EventsProperty = Create<EventCollection>(nameof(Events), null);
        public static readonly BindableProperty CultureProperty = Create(nameof(Culture), CultureInfo.CurrentCulture);
        /// <summary>
        /// SelectedDate changes here only when code sets it; the real control also sets it when the
        /// user taps a day, which flows back through this TwoWay binding.
        /// </summary>
        public static readonly BindableProperty SelectedDateProperty = Create(nameof(SelectedDate), DateTime.Today, BindingMode.TwoWay);
        public static readonly BindableProperty MinimumDateProperty = Create(nameof(MinimumDate), DateTime.MinValue);
        public static readonly BindableProperty SwipeLeftCommandProperty = Create<ICommand>(nameof(SwipeLeftCommand), null);
        public static readonly BindableProperty SwipeRightCommandProperty = Create<ICommand>(nameof(SwipeRightCommand), null);
        public static readonly BindableProperty ArrowsColorProperty = Create(nameof(ArrowsColor), Color.Default);
        public static readonly BindableProperty EventIndicatorColorProperty = Create(nameof(EventIndicatorColor), Color.Default);
        public static readonly BindableProperty ShowMonthPickerProperty = Create(nameof(ShowMonthPicker), true);
        public static readonly BindableProperty ShowYearPickerProperty = Create(nameof(ShowYearPicker), true);
        public static readonly BindableProperty FooterSectionVisibleProperty = Create(nameof(FooterSectionVisible), true);
        public static readonly BindableProperty DayViewCornerRadiusProperty = Create(nameof(DayViewCornerRadius), 0f);
        public static readonly BindableProperty DaysTitleMaximumLengthProperty = Create(nameof(DaysTitleMaximumLength), DaysTitleMaxLength.ThreeChars);

        public ICommand DayTappedCommand { get => (ICommand)GetValue(DayTappedCommandProperty); set => SetValue(DayTappedCommandProperty, value); }
        public EventCollection Events { get => (EventCollection)GetValue(EventsProperty); set => SetValue(EventsProperty, value); }
        public CultureInfo Culture { get => (CultureInfo)GetValue(CultureProperty); set => SetValue(CultureProperty, value); }
        public DateTime SelectedDate { get => (DateTime)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public DateTime MinimumDate { get => (DateTime)GetValue(MinimumDateProperty); set => SetValue(MinimumDateProperty, value); }
        public ICommand SwipeLeftCommand { get => (ICommand)GetValue(SwipeLeftCommandProperty); set => SetValue(SwipeLeftCommandProperty, value); }
        public ICommand SwipeRightCommand { get => (ICommand)GetValue(SwipeRightCommandProperty); set => SetValue(SwipeRightCommandProperty, value); }
        public Color ArrowsColor { get => (Color)GetValue(ArrowsColorProperty); set => SetValue(ArrowsColorProperty, value); }
        public Color EventIndicatorColor { get => (Color)GetValue(EventIndicatorColorProperty); set => SetValue(EventIndicatorColorProperty, value); }
        public bool ShowMonthPicker { get => (bool)GetValue(ShowMonthPickerProperty); set => SetValue(ShowMonthPickerProperty, value); }
        public bool ShowYearPicker { get => (bool)GetValue(ShowYearPickerProperty); set => SetValue(ShowYearPickerProperty, value); }
        public bool FooterSectionVisible { get => (bool)GetValue(FooterSectionVisibleProperty); set => SetValue(FooterSectionVisibleProperty, value); }
        public float DayViewCornerRadius { get => (float)GetValue(DayViewCornerRadiusProperty); set => SetValue(DayViewCornerRadiusProperty, value); }
        public DaysTitleMaxLength DaysTitleMaximumLength { get => (DaysTitleMaxLength)GetValue(DaysTitleMaximumLengthProperty); set => SetValue(DaysTitleMaximumLengthProperty, value); }

        private static BindableProperty Create<T>(string name, T defaultValue, BindingMode mode = BindingMode.OneWay)
        {
            return BindableProperty.Create(name, typeof(T), typeof(Calendar), defaultValue, mode);
        }
    }
}
