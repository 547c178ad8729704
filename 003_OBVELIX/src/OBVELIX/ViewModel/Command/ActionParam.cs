using System;
using System.Windows.Input;

namespace OBVELIX.ViewModel.Command
{
    /// <summary>
    /// ICommand that hands its parameter, as a T, to the action; it executes only for a T.
    /// </summary>
    public class ActionParam<T> : ICommand
    {
        private readonly Action<T> action;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public ActionParam(Action<T> action)
        {
            this.action = action;
        }

        public bool CanExecute(object parameter)
        {
            return parameter is T;
        }

        public void Execute(object parameter)
        {
            action?.Invoke((T)parameter);
        }
    }
}
