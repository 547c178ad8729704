using System;
using System.Windows.Input;

namespace OBVELIX.ViewModel.Command
{
    /// <summary>
    /// ICommand whose parameter is handed to the handler as a string (a CommandParameter such as
    /// "MODE_CHG"); it can always execute.
    /// </summary>
    public class ActionStringParam : ICommand
    {
        public delegate void ActionWithStringParam(string param);

        private readonly ActionWithStringParam action;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public ActionStringParam(ActionWithStringParam action)
        {
            this.action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            action?.Invoke(parameter as string);
        }
    }
}
