// Stand-in for Clarity's Torritix.Clarity.MVVM.ViewModel: the base of the view-models, which tells
// bindings that a property changed.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Torritix.Clarity.MVVM
{
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Tells bindings that the property the expression names (() => Property) changed.</summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            MemberExpression member = property.Body as MemberExpression;
            if (member == null && property.Body is UnaryExpression unary)
            {
                member = unary.Operand as MemberExpression;
            }
            RaisePropertyChanged(member?.Member.Name);
        }

        /// <summary>Tells bindings that every property may have changed.</summary>
        protected void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(String.Empty);
        }

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
