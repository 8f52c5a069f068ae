using System;
using System.Security;
using ServiceContracts.Security;
using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// One field of a remote provisioning screen: its label, its value (and the value it had when it
    /// was loaded, to undo changes), whether it must be filled, and its error.
    /// </summary>
    public class RpDataFieldViewModel<T> : ViewModel
    {
        private readonly Func<T, string> _validate;
        private T _value;
        private T _loadedValue;
        private bool _isError;
        private string _errorMessage = string.Empty;

        /// <param name="label">The field's label.</param>
        /// <param name="validate">Gives the error message for a value (empty when the value is right); null for none.</param>
        /// <param name="isRequired">True when the field must be filled.</param>
        /// <param name="value">The first value.</param>
        public RpDataFieldViewModel(string label, Func<T, string> validate, bool isRequired, T value)
        {
            Label = label;
            _validate = validate;
            IsRequired = isRequired;
            SetValue(value);
        }

        public string Label { get; }

        public bool IsRequired { get; }

        /// <summary>The value; setting it checks it.</summary>
        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged(() => Value);
                RaisePropertyChanged(() => Text);
                RaisePropertyChanged(() => IsSpecified);
                RaisePropertyChanged(() => IsChanged);
                Validate();
            }
        }

        /// <summary>The value as typed in a text field (a secret is typed in clear and kept as a SecureString).</summary>
        public string Text
        {
            get { return _value is SecureString ? string.Empty : Convert.ToString(_value); }
            set { Value = typeof(T) == typeof(SecureString) ? (T)(object)(value ?? string.Empty).ToSecureString() : (T)(object)value; }
        }

        /// <summary>Loads a value: it becomes the value changes are undone to.</summary>
        public void SetValue(T value)
        {
            _loadedValue = value;
            _isError = false;
            _errorMessage = string.Empty;
            Value = value;
        }

        /// <summary>Puts back the value last loaded.</summary>
        public void CancelChanges()
        {
            SetValue(_loadedValue);
        }

        /// <summary>True when the field holds a value (non-empty text or secret).</summary>
        public bool IsSpecified
        {
            get
            {
                object value = _value;
                if (value is string text)
                    return !string.IsNullOrWhiteSpace(text);
                if (value is SecureString secret)
                    return secret.Length > 0;
                return value != null;
            }
        }

        public bool IsChanged => !Equals(_value, _loadedValue);

        public bool IsError
        {
            get { return _isError; }
            set
            {
                _isError = value;
                RaisePropertyChanged(() => IsError);
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value ?? string.Empty;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        private void Validate()
        {
            string message = _validate?.Invoke(_value) ?? string.Empty;
            if (string.IsNullOrEmpty(message) && IsRequired && !IsSpecified && IsChanged)
            {
                message = string.Format(App.TryLoadResource<string>("localRequiredFieldFormat") ?? "{0}", Label);
            }
            ErrorMessage = message;
            IsError = !string.IsNullOrEmpty(message);
        }
    }
}
