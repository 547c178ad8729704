using System;
using System.Windows.Input;

namespace OBVELIX.ViewModel.Command
{
    /// <summary>
    /// ICommand that runs an action with no parameter and no result; it can always execute.
    /// </summary>
    public class ActionNoReturnNoParams : ICommand
    {
        private readonly Action action;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public ActionNoReturnNoParams(Action action)
        {
            this.action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            action?.Invoke();
        }
    }
}
