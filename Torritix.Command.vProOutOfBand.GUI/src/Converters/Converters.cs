using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Converts an integer indicating the severity of the event to a string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class EventSeverityToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns the localized name of an event severity. A null value, a value that does not
        /// convert to EventSeverityTypes, or any exception during lookup gives an empty string, so
        /// the bound text shows blank rather than failing the binding.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedValue = string.Empty;

            if (value != null)
            {
                try
                {
                    // The nullable "as" form never throws on a value of another type; it leaves
                    // typeValue without a value, and the method then returns the empty string it
                    // started with.
                    Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes?;

                    if (typeValue.HasValue)
                    {
                        switch (typeValue.Value)
                        {
                            case Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Unknown:
                                convertedValue = App.LoadResource<string>("localEventSeverityUnknown");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Other:
                                convertedValue = App.LoadResource<string>("localEventSeverityOther");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Information:
                                convertedValue = App.LoadResource<string>("localEventSeverityInformation");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Warning:
                                convertedValue = App.LoadResource<string>("localEventSeverityWarning");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Minor:
                                convertedValue = App.LoadResource<string>("localEventSeverityMinor");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Major:
                                convertedValue = App.LoadResource<string>("localEventSeverityMajor");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Critical:
                                convertedValue = App.LoadResource<string>("localEventSeverityCritical");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Fatal:
                                convertedValue = App.LoadResource<string>("localEventSeverityFatal");
                                break;
                            // Numbers with no named member, for example a severity of 42 cast into
                            // the enum, are shown through the shared unknown-value format with the
                            // number as argument {0}. New names still display this way until they
                            // get a case of their own.
                            default:
                                {
                                    // The cast gives the underlying number so the format shows
                                    // digits instead of the enum's own ToString text.
                                    int convertedNumber = (int)typeValue.Value;
                                    convertedValue = string.Format(App.LoadResource<string>("localUnknownValueFormat"), convertedNumber);
                                }
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the severity of the event to a System.Windows.Visibility for displaying a question image
    /// </summary>
    [ValueConversion(typeof(int), typeof(Visibility))]
    public class EventSeverityToQuestionIconVisibilityConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Shows the question icon only for Unknown. Every other severity, a null value or a failed
        /// conversion gives Collapsed, so this icon and the information, warning and error icons
        /// below are never visible together.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isVisible = false;
            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes?;

                    // Keep this set apart from the sets in the other three severity icon
                    // converters; a severity added to two of them would show two icons at once.
                    if (typeValue.HasValue && typeValue.Value == Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Unknown)
                    {
                        isVisible = true;
                    }

                    // The return sits inside the try, so an exception skips it and falls through
                    // to the Collapsed result below.
                    return isVisible ? Visibility.Visible : Visibility.Collapsed;
                }
                catch (Exception)
                {
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the severity of the event to a System.Windows.Visibility for displaying an information image
    /// </summary>
    [ValueConversion(typeof(int), typeof(Visibility))]
    public class EventSeverityToInformationIconVisibilityConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Shows the information icon for Other and Information only. Unknown goes to the question
        /// icon, Warning and Minor to the warning icon, and Major, Critical and Fatal to the error
        /// icon.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isVisible = false;
            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes?;

                    if (typeValue.HasValue)
                    {
                        Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes type = typeValue.Value;
                        // Other counts as informational here, so it shares this icon with
                        // Information.
                        if (type == Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Other ||
                            type == Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Information)
                        {
                            isVisible = true;
                        }
                    }

                    return isVisible ? Visibility.Visible : Visibility.Collapsed;
                }
                catch (Exception)
                {
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the severity of the event to a System.Windows.Visibility for displaying a warning image
    /// </summary>
    [ValueConversion(typeof(int), typeof(Visibility))]
    public class EventSeverityToWarningIconVisibilityConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Shows the warning icon for Warning and Minor only. Null, other severities and failures
        /// give Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isVisible = false;
            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes?;

                    if (typeValue.HasValue)
                    {
                        Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes type = typeValue.Value;
                        // Minor is grouped with Warning, not with the error severities.
                        if (type == Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Minor ||
                            type == Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Warning)
                        {
                            isVisible = true;
                        }
                    }

                    return isVisible ? Visibility.Visible : Visibility.Collapsed;
                }
                catch (Exception)
                {
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the severity of the event to a System.Windows.Visibility for displaying an error image
    /// </summary>
    [ValueConversion(typeof(int), typeof(Visibility))]
    public class EventSeverityToErrorIconVisibilityConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Shows the error icon for Major, Critical and Fatal. Null, other severities and failures
        /// give Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isVisible = false;
            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes?;

                    if (typeValue.HasValue)
                    {
                        Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes type = typeValue.Value;
                        if (type == Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Major ||
                            type == Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Critical ||
                            type == Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Fatal)
                        {
                            isVisible = true;
                        }
                    }

                    return isVisible ? Visibility.Visible : Visibility.Collapsed;
                }
                catch (Exception)
                {
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the alert type of the event to a string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class EventAlertTypeToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns the localized name of an event alert type. It follows the same rules as the
        /// severity text converter: empty string for null, for a value that does not convert, or on
        /// an exception, and the unknown-value format for numbers with no named member.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedValue = string.Empty;

            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes?;

                    if (typeValue.HasValue)
                    {
                        // There is no Unknown case here, so any unnamed alert number goes to the
                        // default branch and is shown as a number.
                        switch (typeValue.Value)
                        {
                            case Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes.Other:
                                convertedValue = App.LoadResource<string>("localEventAlertTypeOther");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes.Communications:
                                convertedValue = App.LoadResource<string>("localEventAlertTypeCommunications");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes.QualityOfService:
                                convertedValue = App.LoadResource<string>("localEventAlertTypeQualityOfService");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes.ProcessingError:
                                convertedValue = App.LoadResource<string>("localEventAlertTypeProcessingError");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes.Device:
                                convertedValue = App.LoadResource<string>("localEventAlertTypeDevice");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes.Environmental:
                                convertedValue = App.LoadResource<string>("localEventAlertTypeEnvironmental");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes.ModelChange:
                                convertedValue = App.LoadResource<string>("localEventAlertTypeModelChange");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes.Security:
                                convertedValue = App.LoadResource<string>("localEventAlertTypeSecurity");
                                break;
                            default:
                                // For example, an alert type of 99 is shown through
                                // localUnknownValueFormat with 99 as its argument.
                                int convertedNumber = (int)typeValue.Value;
                                convertedValue = string.Format(App.LoadResource<string>("localUnknownValueFormat"), convertedNumber);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts a collection object to a bool indicating whether the object is null or the collection count is zero
    /// </summary>
    [ValueConversion(typeof(object), typeof(bool))]
    public class BlocklistNullOrCountZeroToBoolConverter : IValueConverter
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BlocklistNullOrCountZeroToBoolConverter"/> class
        /// </summary>
        public BlocklistNullOrCountZeroToBoolConverter()
        {
            // Initialize the conversion results
            this.IsNullOrCountZeroResult = false;
            // With these defaults an empty or missing list gives false and a list with items gives
            // true.
            this.IsCountGreaterThanZeroResult = true;    // indicating whether the object is null or the collection count is zero
        }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// Gets or sets the result of the conversion if the item is null or collection count is zero.
        /// </summary>
        public bool IsNullOrCountZeroResult { get; set; }

        /// <summary>
        /// Gets or sets the result of the conversion if the collection count is greater then zero
        /// </summary>
        public bool IsCountGreaterThanZeroResult { get; set; }

        #endregion

        #region IValueConverter

        /// <summary>
        /// Returns IsNullOrCountZeroResult unless the value is an ObservableCollection of
        /// OobiBlockListObjectViewModel holding at least one item. Any other collection type, even
        /// a non-empty one, gives the null-or-empty result.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Default is return the null or count zero result
            bool convertedValue = this.IsNullOrCountZeroResult;
            if (value != null)
            {
                try
                {
                    // The "as" cast matches this exact generic collection type only. A List or an
                    // array of the same items gives null and counts as empty.
                    System.Collections.ObjectModel.ObservableCollection<Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiBlockListObjectViewModel> collection =
                        value as System.Collections.ObjectModel.ObservableCollection<Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiBlockListObjectViewModel>;
                    // Count is read at the time of the call. A binding to the collection object
                    // alone is not refreshed when items are added later, so the result can go
                    // stale until the bound reference changes.
                    if (collection != null && collection.Count > 0)
                    {
                        // Both results come from settable properties, so markup can flip them, for
                        // example to enable a control only when the list is empty.
                        convertedValue = this.IsCountGreaterThanZeroResult;
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts a collection object to a System.Windows.Visibility indicating whether the object is null or the collection count is zero
    /// </summary>
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class SubscriptionListNullOrCountZeroToVisibilityConverter : IValueConverter
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SubscriptionListNullOrCountZeroToVisibilityConverter"/> class
        /// </summary>
        public SubscriptionListNullOrCountZeroToVisibilityConverter()
        {
            // Initialize the conversion results
            this.IsNullOrCountZeroResult = Visibility.Collapsed;
            // With these defaults an empty or missing list is collapsed and a list with items is
            // visible. Set the properties the other way round to show a placeholder only when the
            // list is empty.
            this.IsCountGreaterThanZeroResult = Visibility.Visible;    // indicating whether the object is null or the collection count is zero
        }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// Gets or sets the result of the conversion if the item is null or collection count is zero.
        /// </summary>
        public Visibility IsNullOrCountZeroResult { get; set; }

        /// <summary>
        /// Gets or sets the result of the conversion if the collection count is greater then zero
        /// </summary>
        public Visibility IsCountGreaterThanZeroResult { get; set; }

        #endregion

        #region IValueConverter

        /// <summary>
        /// Returns IsNullOrCountZeroResult unless the value is an ObservableCollection of
        /// OobiSubscriptionObjectViewModel with at least one item. Other collection types and
        /// exceptions give the null-or-empty result.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Default is return collapsed result
            Visibility convertedValue = this.IsNullOrCountZeroResult;
            if (value != null)
            {
                try
                {
                    // Only this exact collection type matches; any other value gives null here and
                    // is treated as an empty list.
                    System.Collections.ObjectModel.ObservableCollection<Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiSubscriptionObjectViewModel> collection =
                        value as System.Collections.ObjectModel.ObservableCollection<Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiSubscriptionObjectViewModel>;
                    // The count is sampled once per conversion; a change in items alone does not
                    // run this again.
                    if (collection != null && collection.Count > 0)
                    {
                        convertedValue = this.IsCountGreaterThanZeroResult;
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the operation rollup type to a string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class SubscriptionOperationRollupTypeToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns the localized name of a subscription operation rollup. Null, a value that does
        /// not convert, or an exception gives an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedValue = string.Empty;

            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionOperationRollupTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionOperationRollupTypes?;

                    if (typeValue.HasValue)
                    {
                        switch (typeValue.Value)
                        {
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionOperationRollupTypes.Unknown:
                                convertedValue = App.LoadResource<string>("localSubscriptionOperationRollupTypeUnknown");
                                break;
                            // None is shown with the "New" text, not a "None" text, so a rollup
                            // with no operation yet reads as a new subscription.
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionOperationRollupTypes.None:
                                convertedValue = App.LoadResource<string>("localSubscriptionOperationRollupTypeNew");
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionOperationRollupTypes.Subscribe:
                                convertedValue = App.LoadResource<string>("localSubscriptionOperationRollupTypeSubscribe");
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionOperationRollupTypes.Unsubscribe:
                                convertedValue = App.LoadResource<string>("localSubscriptionOperationRollupTypeUnsubscribe");
                                break;
                            default:
                                // Unnamed numbers are shown through the shared unknown-value
                                // format, for example 7 as the argument {0}.
                                int convertedNumber = (int)typeValue.Value;
                                convertedValue = string.Format(App.LoadResource<string>("localUnknownValueFormat"), convertedNumber);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the status rollup type to a string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class SubscriptionStatusRollupTypeToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns the localized name of a subscription status rollup. Null, a value that does not
        /// convert, or an exception gives an empty string, and None gives an empty string on
        /// purpose.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedValue = string.Empty;

            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes?;

                    if (typeValue.HasValue)
                    {
                        switch (typeValue.Value)
                        {
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.Unknown:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusRollupTypeUnknown");
                                break;
                            // None has no text, so the cell stays blank when there is no status;
                            // it is not passed to the unknown-value format.
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.None:
                                convertedValue = string.Empty;
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.Pending:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusRollupTypePending");
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.PendingStop:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusRollupTypePendingStop");
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.Running:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusRollupTypeRunning");
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.Stopping:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusRollupTypeStopping");
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.Completed:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusRollupTypeCompleted");
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.CompletedWithErrors:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusRollupTypeCompletedWithErrors");
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.StoppedCompletely:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusRollupTypeStoppedCompletely");
                                break;
                            // Stopped and StoppedCompletely are different members with their own
                            // texts; keep both cases if either changes.
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionStatusRollupTypes.Stopped:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusRollupTypeStopped");
                                break;
                            default:
                                // Only numbers outside the named members reach this branch, for
                                // example 50 shown as the argument of the unknown-value format.
                                int convertedNumber = (int)typeValue.Value;
                                convertedValue = string.Format(App.LoadResource<string>("localUnknownValueFormat"), convertedNumber);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the modifier rollup type to a string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class SubscriptionModifierTollupTypeToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns the localized name of a subscription modifier rollup. None gives an empty
        /// string; null, a value that does not convert, or an exception also gives an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedValue = string.Empty;

            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionModifierRollupTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionModifierRollupTypes?;

                    if (typeValue.HasValue)
                    {
                        switch (typeValue.Value)
                        {
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionModifierRollupTypes.Unknown:
                                convertedValue = App.LoadResource<string>("localSubscriptionModifierRollupTypeUnknown");
                                break;
                            // No modifier is shown as blank text, matching None in the status
                            // rollup converter.
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionModifierRollupTypes.None:
                                convertedValue = string.Empty;
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.SubscriptionModifierRollupTypes.Stop:
                                convertedValue = App.LoadResource<string>("localSubscriptionModifierRollupTypeStop");
                                break;
                            default:
                                int convertedNumber = (int)typeValue.Value;
                                convertedValue = string.Format(App.LoadResource<string>("localUnknownValueFormat"), convertedNumber);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts a collection object to a System.Windows.Visibility indicating whether the object is null or the collection count is zero
    /// </summary>
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class StatusListNullOrCountZeroToVisibilityConverter : IValueConverter
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusListNullOrCountZeroToVisibilityConverter"/> class
        /// </summary>
        public StatusListNullOrCountZeroToVisibilityConverter()
        {
            // Initialize the conversion results
            this.IsNullOrCountZeroResult = Visibility.Collapsed;
            // With these defaults an empty or missing status list is collapsed and a list with
            // items is visible.
            this.IsCountGreaterThanZeroResult = Visibility.Visible;    // indicating whether the object is null or the collection count is zero
        }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// Gets or sets the result of the conversion if the item is null or collection count is zero.
        /// </summary>
        public Visibility IsNullOrCountZeroResult { get; set; }

        /// <summary>
        /// Gets or sets the result of the conversion if the collection count is greater then zero
        /// </summary>
        public Visibility IsCountGreaterThanZeroResult { get; set; }

        #endregion

        #region IValueConverter

        /// <summary>
        /// Returns IsNullOrCountZeroResult unless the value is an ObservableCollection of
        /// OobiStatusObjectViewModel with at least one item. Other collection types and exceptions
        /// give the null-or-empty result.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Default is return collapsed result
            Visibility convertedValue = this.IsNullOrCountZeroResult;
            if (value != null)
            {
                try
                {
                    // Only this exact generic type matches; any other collection is treated as
                    // empty.
                    System.Collections.ObjectModel.ObservableCollection<Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiStatusObjectViewModel> collection =
                        value as System.Collections.ObjectModel.ObservableCollection<Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiStatusObjectViewModel>;
                    if (collection != null && collection.Count > 0)
                    {
                        convertedValue = this.IsCountGreaterThanZeroResult;
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the operation type to a string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class SubscriptionOperationTypeToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns the localized text for a subscription operation. Only create and delete are
        /// named. Any other number is shown through the unknown-value format, and null or a value
        /// that does not convert gives an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedValue = string.Empty;

            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.Indications.API.OperationTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.Indications.API.OperationTypes?;

                    if (typeValue.HasValue)
                    {
                        switch (typeValue.Value)
                        {
                            // Creating a subscription is shown with the Subscribe text and
                            // deleting one with the Unsubscribe text, matching the wording of the
                            // operation rollup converter.
                            case Torritix.Command.vProOutOfBand.Indications.API.OperationTypes.CreateSubscription:
                                convertedValue = App.LoadResource<string>("localSubscriptionOperationTypeSubscribe");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.OperationTypes.DeleteSubscription:
                                convertedValue = App.LoadResource<string>("localSubscriptionOperationTypeUnsubscribe");
                                break;
                            default:
                                int convertedNumber = (int)typeValue.Value;
                                convertedValue = string.Format(App.LoadResource<string>("localUnknownValueFormat"), convertedNumber);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the status to a string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class SubscriptionStatusTypeToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns the localized text for a subscription status. Unnamed numbers go through the
        /// unknown-value format; null, a value that does not convert, or an exception gives an
        /// empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedValue = string.Empty;

            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.Indications.API.StatusTypes? typeValue =
                        value as Torritix.Command.vProOutOfBand.Indications.API.StatusTypes?;

                    if (typeValue.HasValue)
                    {
                        switch (typeValue.Value)
                        {
                            case Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Ready:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusTypeReady");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Processing:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusTypeProcessing");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.PendingRetry:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusTypePendingRetry");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Success:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusTypeSuccess");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Failure:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusTypeFailure");
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Stopped:
                                convertedValue = App.LoadResource<string>("localSubscriptionStatusTypeStopped");
                                break;
                            default:
                                int convertedNumber = (int)typeValue.Value;
                                convertedValue = string.Format(App.LoadResource<string>("localUnknownValueFormat"), convertedNumber);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts an integer indicating the modifier to a string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class SubscriptionOperationModifierToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns the localized text for an operation modifier. None gives an empty string,
        /// StopSubscribe gives the Stop text, and other numbers go through the unknown-value
        /// format.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedValue = string.Empty;

            if (value != null)
            {
                try
                {
                    Torritix.Command.vProOutOfBand.Indications.API.OperationModifiers? typeValue =
                        value as Torritix.Command.vProOutOfBand.Indications.API.OperationModifiers?;

                    if (typeValue.HasValue)
                    {
                        switch (typeValue.Value)
                        {
                            // No modifier means no text, so the cell stays blank.
                            case Torritix.Command.vProOutOfBand.Indications.API.OperationModifiers.None:
                                convertedValue = string.Empty;
                                break;
                            case Torritix.Command.vProOutOfBand.Indications.API.OperationModifiers.StopSubscribe:
                                convertedValue = App.LoadResource<string>("localSubscriptionOperationModifierStop");
                                break;
                            default:
                                int convertedNumber = (int)typeValue.Value;
                                convertedValue = string.Format(App.LoadResource<string>("localUnknownValueFormat"), convertedNumber);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This method needs to be overridden but is not implemented because it is not used on this converter
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts a PowerManagementActionType enum value to a string indicating the action to be performed on a device
    /// </summary>
    [ValueConversion(typeof(Torritix.Command.vProOutOfBand.GUI.ViewModels.PowerManagementActionType), typeof(string))]
    public class PowerManagementActionTypeToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns a string indicating the action to be performed on a device
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the localized text for a power action. Null, a value that does not convert,
            // or an exception gives an empty string.
            string retVal = string.Empty;
            if (value != null)
            {
                try
                {
                    ViewModels.PowerManagementActionType? actionType = value as ViewModels.PowerManagementActionType?;
                    // The resource name is chosen first and loaded once after the switch, so all
                    // actions share the single lookup below.
                    string resourceName = string.Empty;
                    
                    if (actionType.HasValue)
                    {
                        switch (actionType.Value)
                        {
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.PowerManagementActionType.GetPowerState:
                                resourceName = "localGetSystemPowerState";
                                break;
                             case Torritix.Command.vProOutOfBand.GUI.ViewModels.PowerManagementActionType.AmtOn:
                                resourceName = "localAmtPowerOn";
                                break;
                             case Torritix.Command.vProOutOfBand.GUI.ViewModels.PowerManagementActionType.AmtOff:
                                resourceName = "localAmtPowerOff";
                                break;
                            case Torritix.Command.vProOutOfBand.GUI.ViewModels.PowerManagementActionType.OsShutdown:
                                resourceName = "localOsShutdown";
                                break;
                             case Torritix.Command.vProOutOfBand.GUI.ViewModels.PowerManagementActionType.OsRestart:
                                resourceName = "localOsRestart";
                                break;
                        }
                    }

                    // This lookup runs even when no case matched, so a new action type needs its
                    // own case here to get a proper text.
                    retVal = App.LoadResource<string>(resourceName);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// We don't need this, because we never convert back (from string to action type)
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }   

        #endregion
    }   

    /// <summary>
    /// Converts an int into a string
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class IntToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Converts an int to a string
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the value's ToString text for any non-null value, not only for integers.
            // Null gives an empty string.
            string retVal = string.Empty;

            try
            {
                if (null != value)
                {
                    retVal = value.ToString();
                }
            }
            catch (Exception)
            {
            }

            return retVal;
        }

        /// <summary>
        /// Converts a string to an int
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns a nullable int: a number when the text parses, otherwise null. For example,
            // "12" gives 12, while "", "abc" and "3.5" give null.
            int? retVal = null;
            try
            {
                string strVal = value as string;
                int number;

                // int.TryParse without a format provider uses the current thread culture and
                // integer number style, not the culture argument passed to this method. Leading
                // and trailing whitespace and a leading sign are accepted, so " -7 " gives -7.
                // Text outside the Int32 range fails the parse and gives null rather than
                // throwing.
                if (!string.IsNullOrEmpty(strVal) && int.TryParse(strVal, out number))
                {
                    retVal = number;
                }
            }
            catch (Exception)
            {
            }

            return retVal;
        }

        #endregion
    }

    /// <summary>
    /// Converts a ManagementType value to a string indicating the type of management a device provides
    /// </summary>
    [ValueConversion(typeof(Torritix.Command.vProOutOfBand.Defs.ManagementType), typeof(string))]
    public class ManagementTypeToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns a string indicating the type of management a device provides
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the localized text for a management type. Null or an exception gives an
            // empty string; a value that does not convert, or an unnamed number, gives the Unknown
            // text.
            string retVal = string.Empty;

            if (value != null)
            {
                try
                {
                    // Unlike the subscription converters, a value that does not convert is shown
                    // as Unknown rather than left blank.
                    Defs.ManagementType? managementType = value as Defs.ManagementType?;
                    string resourceName = string.Empty;

                    if (managementType.HasValue)
                    {
                        switch (managementType.Value)
                        {
                            case Defs.ManagementType.Standard:
                                resourceName = "localStandard";
                                break;
                            case Defs.ManagementType.AMT:
                                resourceName = "localAMT";
                                break;
                            // Unnamed management numbers show the plain Unknown text, with no
                            // number in it.
                            default:
                                resourceName = "localUnknown";
                                break;
                        }
                    }
                    else
                    {
                        resourceName = "localUnknown";
                    }

                    // An exception from the lookup is caught below and leaves the empty string.
                    retVal = App.LoadResource<string>(resourceName);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// We don't need this, because we never convert back (from string to management type)
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Converts a UserConsent value to a string indicating the amount of user consent to perform an action on the device
    /// </summary>
    [ValueConversion(typeof(Torritix.Command.vProOutOfBand.Defs.UserConsent), typeof(string))]
    public class UserConsentToStringConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// Returns a string indicating the amount of user consent
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the localized text for the user consent setting. Null or an exception gives
            // an empty string; a value that does not convert, or an unnamed number, gives the
            // Unknown text.
            string retVal = string.Empty;

            if (value != null)
            {
                try
                {
                    Defs.UserConsent? userConsent = value as Defs.UserConsent?;
                    string resourceName = string.Empty;

                    if (userConsent.HasValue)
                    {
                        switch (userConsent.Value)
                        {
                            // The enum member names are used as they stand; each maps to its own
                            // short resource name, None, All or KVM.
                            case Defs.UserConsent.NoConcentRequired:
                                resourceName = "localNone";
                                break;
                            case Defs.UserConsent.ConcentRequiredForAll:
                                resourceName = "localAll";
                                break;
                            case Defs.UserConsent.ConcentRequiredForKvm:
                                resourceName = "localKVM";
                                break;
                            // Any consent number without a named member shows Unknown rather than
                            // a number.
                            default:
                                resourceName = "localUnknown";
                                break;
                        }
                    }
                    else
                    {
                        resourceName = "localUnknown";
                    }

                    // Loaded once after the branch is chosen, so every path, including Unknown,
                    // goes through the same lookup and the same catch.
                    retVal = App.LoadResource<string>(resourceName);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// We don't need this, because we never convert back (from string to user consent)
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
