// Stand-in for Clarity's Torritix.Clarity.MVVM.DelegateCommand: a command that calls the view-model's
// methods (DelegateCommand: without the command parameter). Unless automatic requery is disabled, WPF
// asks CanExecute again whenever input changes.
using System;
using System.Windows.Input;

namespace Torritix.Clarity.MVVM
{
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action execute) : this(execute, null, false) { }

        public DelegateCommand(Action execute, Func<bool> canExecute) : this(execute, canExecute, false) { }

        public DelegateCommand(Action execute, Func<bool> canExecute, bool isAutomaticRequeryDisabled)
            : base(parameter => execute(), canExecute == null ? null : new Func<object, bool>(parameter => canExecute()), isAutomaticRequeryDisabled)
        {
        }
    }

    /// <summary>A command whose methods take the command parameter (a window, a list view...).</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;
        private readonly bool _isAutomaticRequeryDisabled;

        public DelegateCommand(Action<T> execute) : this(execute, null, false) { }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute) : this(execute, canExecute, false) { }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute, bool isAutomaticRequeryDisabled)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
            _isAutomaticRequeryDisabled = isAutomaticRequeryDisabled;
        }

        public event EventHandler CanExecuteChanged
        {
            add { if (!_isAutomaticRequeryDisabled) CommandManager.RequerySuggested += value; }
            remove { if (!_isAutomaticRequeryDisabled) CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            _execute(Cast(parameter));
        }

        private static T Cast(object parameter)
        {
            return parameter is T value ? value : default(T);
        }
    }
}
