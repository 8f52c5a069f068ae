/*
 * Turns a bound bool into one of two strings taken from application resources, and maps those
 * strings back to bool. Setting either resource id looks up its text through
 * App.Current.TryFindResource and caches it, so Convert and ConvertBack only return or compare the
 * cached texts. ProvideValue returns the instance itself, so it can be used inline in XAML as well
 * as built in code.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    [ValueConversion(typeof(bool), typeof(string))]
    public class BooleanToResourceStringConverter : MarkupExtension, IValueConverter
    {
        private string _resourceIdTrueResult = String.Empty;

        private string _textTrueResult = String.Empty;

        private string _resourceIdFalseResult = String.Empty;

        private string _textFalseResult = String.Empty;

        public BooleanToResourceStringConverter()
        {
            ResourceIdTrueResult = String.Empty;
            ResourceIdFalseResult = String.Empty;
        }
        public string ResourceIdTrueResult
        {
            get { return _resourceIdTrueResult; }
            set
            {
                _resourceIdTrueResult = value;
                // The text is captured here, once per assignment. A resource that is missing or is
                // not a string leaves the cached text null. Later resource changes are not seen
                // until the id is set again.
                _textTrueResult = App.Current.TryFindResource(value) as string;
            }
        }

        public string ResourceIdFalseResult
        {
            get { return _resourceIdFalseResult; }
            set
            {
                _resourceIdFalseResult = value;
                _textFalseResult = App.Current.TryFindResource(value) as string;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var stringResult = String.Empty;
            try
            {
                // A null or non-bool value makes the unboxing cast throw, and the catch below then
                // leaves the result as an empty string.
                stringResult = (bool)value ? _textTrueResult : _textFalseResult;
            }
            catch(Exception)
            { }

            return stringResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object boolResult = Binding.DoNothing;
            try
            {
                var stringResult = (string)value;
                if (!String.IsNullOrEmpty(stringResult))
                {
                    // Both comparisons run, so if the true and false texts are equal, the false
                    // branch wins. A non-string value throws at the cast and yields
                    // Binding.DoNothing.
                    if (stringResult == _textTrueResult)
                    {
                        boolResult = true;
                    }
                    if (stringResult == _textFalseResult)
                    {
                        boolResult = false;
                    }
                }
            }
            catch(Exception)
            { }

            return boolResult;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
