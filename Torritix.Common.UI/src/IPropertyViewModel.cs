/*
 * Describes one bindable value with change notification and validation-error reporting for data
 * binding.
 */
using System.ComponentModel;

namespace Torritix.Common.UI
{
    public interface IPropertyViewModel<T> : INotifyPropertyChanged, IDataErrorInfo
    {
        T Value { get; set; }

        void SignalAllPropertiesChanged();
    }
}
