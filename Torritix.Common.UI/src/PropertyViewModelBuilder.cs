/*
 * Fluent builder that gathers validation rules and value-changed callbacks, then hands both lists
 * to a new PropertyViewModel when Build is called. Each configuring method appends to its own list
 * and returns the same builder, so calls can be chained in any order before Build.
 */
using System;
using System.Collections.Generic;

namespace Torritix.Common.UI
{
    public class PropertyViewModelBuilder<T>
    {
        public PropertyViewModelBuilder()
        {
            _valueChangedHandlers = new List<ValueChangedCallback<T>>();
            _validationRules = new List<ValidationRule<T>>();
        }

        private readonly List<ValueChangedCallback<T>> _valueChangedHandlers;
        private readonly List<ValidationRule<T>> _validationRules;

        public PropertyViewModelBuilder<T> ValidWhile(Predicate<T> validationCheck, string validationCheckFailedMessage)
        {
            var newRule = new ValidationRule<T>(validationCheck, validationCheckFailedMessage);
            _validationRules.Add(newRule);
            return this;
        }
        public PropertyViewModelBuilder<T> WhenValueChanged(Action<T, T> callback)
        {
            var handler = new ValueChangedCallback<T>(callback);
            _valueChangedHandlers.Add(handler);
            return this;
        }
        /// <summary>
        /// A callback that needs only the new value is wrapped in a two-argument action that
        /// ignores the old value, so every handler is stored in one form.
        /// </summary>
        public PropertyViewModelBuilder<T> WhenValueChanged(Action<T> callback)
        {
            var handler = new Action<T, T>((oldValue, newValue) => callback(newValue));
            return WhenValueChanged(handler);
        }
        /// <summary>
        /// The same adaptation applies to a callback that takes neither value.
        /// </summary>
        public PropertyViewModelBuilder<T> WhenValueChanged(Action callback)
        {
            var handler = new Action<T, T>((oldValue, newValue) => callback());
            return WhenValueChanged(handler);
        }

        public IPropertyViewModel<T> Build()
        {
            return new PropertyViewModel<T>(_validationRules, _valueChangedHandlers);
        }
    }
}
