using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// Shows one of two localized strings depending on whether the bound enum equals
    /// ConverterParameter.
    /// </summary>
    [ValueConversion(typeof(Boolean), typeof(string))]
    public class EnumIsValueToResourceStringConverter : MarkupExtension, IValueConverter
    {
        // These private variables are used for efficient translation
        private string _resourceIdTrueResult = string.Empty;
        private string _textTrueResult = string.Empty;
        private string _resourceIdFalseResult = string.Empty;
        private string _textFalseResult = string.Empty;

        #region Class Constructor
        public EnumIsValueToResourceStringConverter(): base()
        {
            // The empty ids set here are looked up at once, so both texts start as whatever that
            // lookup returns.
            ResourceIdTrueResult = string.Empty;
            ResourceIdFalseResult = string.Empty;
        }
        #endregion

        #region Public properties
        public string ResourceIdTrueResult
        {
            get
            {
                return _resourceIdTrueResult;
            }
            set
            {
                _resourceIdTrueResult = value;
                // Text is resolved once, when the id is set, rather than on every conversion. A
                // later language change is not picked up, and an id with no resource leaves null.
                _textTrueResult = Application.Current.TryFindResource(value) as string;
            }
        }
        public string ResourceIdFalseResult
        {
            get
            {
                return _resourceIdFalseResult;
            }
            set
            {
                _resourceIdFalseResult = value;
                _textFalseResult = Application.Current.TryFindResource(value) as string;
            }
        }
        #endregion

        #region Public methods implementing the IValueConverter interface
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Boolean retVal = false;

            // If the enum is not null, test whether the enum is equal to the parameter passed to the converter
            if (null != value)
            {
                try
                {
                    retVal = value.Equals(parameter);
                }
                catch (Exception)
                {
                }
            }

            // If the result is false, do not translate the text - simply return the string from the string table
            if (!retVal)
            {
                // A null value or a value not equal to the parameter both give the false text.
                return _textFalseResult;
            }

            // True result - return text
            return _textTrueResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object result = Binding.DoNothing;
            try
            {
                // A non-string value throws, and the catch keeps DoNothing.
                string text = (string)value;

                // The incoming string may not have been translated, so test both with bool to text
                if (!String.IsNullOrEmpty(text))
                {
                    if (text == _textTrueResult)
                    {
                        result = true;
                    }

                    // This check comes second, so if both texts are equal, false wins.
                    if (text == _textFalseResult)
                    {
                        result = false;
                    }
                }
            }
            catch (Exception)
            {
            }

            // The result is a bool, not the enum, so a two-way binding receives true or false
            // rather than the parameter.
            return result;
        }
        #endregion

        #region Public methods inherited from the MarkupExtension class
        /// <summary>
        /// Returning this lets XAML set the resource ids inline.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        #endregion
    }
}
