using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Torritix.Common.UI
{
    internal class PropertyViewModel<T> : IPropertyViewModel<T>, INotifyPropertyChanged, IDataErrorInfo
    {
        private List<ValidationRule<T>> _validationRules;
        private List<ValueChangedCallback<T>> _valueChangedCallbacks;

        private const string ValuePropertyName = "Value";
        private const string ErrorPropertyName = "Error";

        private string _error;
        private T _currentValue;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// General-purpose constructor, should never be required to be used, generally
        /// a <see cref="IPropertyViewModelFactory"/> should be used to create a <see cref="IPropertyViewModel{T}"/>.
        /// </summary>
        /// <param name="rules">Rules to be used when validating the value</param>
        /// <param name="callbacks">Callbacks called when value changes</param>
        public PropertyViewModel(
            IEnumerable<ValidationRule<T>> rules,
            IEnumerable<ValueChangedCallback<T>> callbacks)
        {
            // The rules and callbacks are copied into new lists, so later changes to the passed
            // sequences have no effect here.
            _validationRules = new List<ValidationRule<T>>(rules);
            _valueChangedCallbacks = new List<ValueChangedCallback<T>>(callbacks);
        }

        /// <summary>
        /// Mapping of column name to error message for data binding
        /// </summary>
        /// <param name="columnName">Name of column to check</param>
        /// <returns>Error string if an error is present, otherwise string.Empty</returns>
        public string this[string columnName] => columnName == ValuePropertyName ? Error : string.Empty;

        /// <summary>
        /// Error after running the validation rules as a string
        /// </summary>
        public string Error
        {
            get { return _error; }
            private set
            {
                // Error starts as null, so the first validation always signals Error, even when it
                // sets string.Empty. After that, repeated identical messages raise no signal.
                if (_error == value)
                {
                    return;
                }

                _error = value;
                SignalPropertyChanged(ErrorPropertyName);
            }
        }

        /// <summary>
        /// Value contained in this property view model, setting this value
        /// runs the validation rules immediately.
        /// </summary>
        public T Value
        {
            get { return _currentValue; }
            set
            {
                // Just return if the value is unchanged.
                if ((_currentValue == null && value == null) ||
                    (_currentValue != null && _currentValue.Equals(value)))
                {
                    return;
                }

                ChangeValue(value);
            }
        }

        private void ChangeValue(T value)
        {
            var oldValue = _currentValue;
            _currentValue = value;

            // Validation runs first so that Error, and its change signal, are already current when
            // the callbacks and the Value bindings see the new value.
            ValidateValue();
            // Callbacks run in registration order and receive the previous and new value, before
            // bindings are told that Value changed.
            PerformValueChangedCallbacks(oldValue);
            SignalPropertyChanged(ValuePropertyName);
        }

        /// <summary>
        /// Perform the validation of the <see cref="Value"/> of this property view model
        /// </summary>
        /// <remarks>Usually this method is not needed, as it is automatically called
        /// immediately after a <see cref="Value"/> change.</remarks>
        public void ValidateValue()
        {
            // Only the first failing rule is reported, so rule order sets which message shows.
            // With no rules or no failure, Error becomes string.Empty.
            ValidationRule<T> failedRule = _validationRules.FirstOrDefault(rule => !rule.Obeyed(_currentValue));
            Error = failedRule != null ? failedRule.ErrorExplanation : string.Empty;
        }

        private void PerformValueChangedCallbacks(T oldValue)
        {
            foreach (var callback in _valueChangedCallbacks)
            {
                callback.HandleValueChanged(oldValue, _currentValue);
            }
        }

        private void SignalPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Signals to all bindings that the <see cref="Value"/> and <see cref="Error"/>
        /// properties have changed, refreshing all UI elements.
        /// </summary>
        public void SignalAllPropertiesChanged()
        {
            // Both properties are signalled even when unchanged, forcing bindings to re-read them.
            SignalPropertyChanged(ValuePropertyName);
            SignalPropertyChanged(ErrorPropertyName);
        }
    }
}
