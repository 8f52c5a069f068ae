/*
 * Wraps a two-argument action and forwards the previous value first and the current value second
 * whenever HandleValueChanged runs.
 */
using System;

namespace Torritix.Common.UI
{
    internal class ValueChangedCallback<T>
    {
        private Action<T, T> _callback;

        public ValueChangedCallback(Action<T, T> valueChangedCallback)
        {
            _callback = valueChangedCallback;
        }

        public void HandleValueChanged(T previousValue, T currentValue)
        {
            _callback(previousValue, currentValue);
        }
    }
}
