// Stand-in for Clarity's Torritix.Clarity.MVVM.ViewModel: the base of the view-models, which tells
// bindings that a property changed.
using System.ComponentModel;

namespace Torritix.Clarity.MVVM
{
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
