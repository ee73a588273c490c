// Stand-in for DevExpress.Mvvm commands (DevExpress MVVM library): written from the client's calls.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public abstract class CommandBase<T> : IDelegateCommand
    {
        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(T parameter);

        public abstract void Execute(T parameter);

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(Convert(parameter));
        }

        void ICommand.Execute(object parameter)
        {
            Execute(Convert(parameter));
        }

        static T Convert(object parameter)
        {
            if (parameter == null || parameter is T)
                return parameter == null ? default(T) : (T)parameter;
            return (T)System.Convert.ChangeType(parameter, typeof(T));
        }
    }

    public class DelegateCommand<T> : CommandBase<T>
    {
        readonly Action<T> executeMethod;
        readonly Func<T, bool> canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, null) { }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        public override bool CanExecute(T parameter)
        {
            return canExecuteMethod == null || canExecuteMethod(parameter);
        }

        /// <summary>Runs the action only when CanExecute allows it.</summary>
        public override void Execute(T parameter)
        {
            if (CanExecute(parameter))
                executeMethod(parameter);
        }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, null) { }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(executeMethod == null ? (Action<object>)null : o => executeMethod(),
                   canExecuteMethod == null ? (Func<object, bool>)null : o => canExecuteMethod())
        {
        }
    }
}
