/*
 * Yields one boolean for a missing or empty event list and another for a list holding at least one
 * event, false and true by default, for example to enable a control only when events exist. Only
 * an ObservableCollection of OobiEventObjectViewModel is counted. Unlike the enum converters, this
 * class is not a MarkupExtension, and ConvertBack is not supported.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(Object), typeof(Boolean))]
    public class EventListNullOrCountZeroToBoolConverter : IValueConverter
    {
        #region Class Constructor
        public EventListNullOrCountZeroToBoolConverter() : base()
        {
            IsNullOrCountZeroResult = false;
            IsCountGreaterThanZeroResult = true;
        }
        #endregion

        #region Public properties
        public Boolean IsNullOrCountZeroResult { get; set; }
        public Boolean IsCountGreaterThanZeroResult { get; set; }
        #endregion

        #region Public methods implementing the IValueConverter interface
        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // The empty-list result is the starting value, so null input, any other collection
            // type or an exception all return IsNullOrCountZeroResult.
            Boolean retVal = this.IsNullOrCountZeroResult;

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
