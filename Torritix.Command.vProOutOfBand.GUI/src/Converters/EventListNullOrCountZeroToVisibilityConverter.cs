/*
 * Collapses an element while the event list is null or empty and shows it once the list holds an
 * event. Both Visibility results can be set from XAML. It mirrors the boolean event-list converter
 * and counts only an ObservableCollection of OobiEventObjectViewModel. Other collection types,
 * even non-empty ones, fall back to IsNullOrCountZeroResult. Conversion is one-way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Collections.ObjectModel;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(Object), typeof(Visibility))]
    public class EventListNullOrCountZeroToVisibilityConverter : IValueConverter
    {
        #region Class Constructor
        public EventListNullOrCountZeroToVisibilityConverter() : base()
        {
            IsNullOrCountZeroResult = Visibility.Collapsed;
            IsCountGreaterThanZeroResult = Visibility.Visible;
        }
        #endregion

        #region Public properties
        public Visibility IsNullOrCountZeroResult { get; set; }
        public Visibility IsCountGreaterThanZeroResult { get; set; }
        #endregion

        #region Public methods implementing the IValueConverter interface
        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a successful cast with Count above zero changes this starting result. With the
            // defaults, 3 events give Visible and 0 events give Collapsed.
            Visibility retVal = this.IsNullOrCountZeroResult;

            // If the collection is not null, test whether the collection count is zero
            if (null != value)
            {
                try
                {
                    ObservableCollection<OobiEventObjectViewModel> events = value as ObservableCollection<OobiEventObjectViewModel>;
                    if (null != events && events.Count > 0)
                    {
                        retVal = IsCountGreaterThanZeroResult;
                    }
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
