using System.Windows.Input;
using OBVELIX.ViewModel.Command;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// Button test page (DebugButtonTestPage): each button's debuugCommand shows its parameter in
    /// Test.
    /// </summary>
    internal class DebugViewModel : BaseViewModel
    {
        private string _test;

        public ICommand debuugCommand { get; }

        public DebugViewModel()
        {
            debuugCommand = new ActionStringParam(param => Test = param);
        }

        public override void SetDummyData()
        {
        }

        public string Test
        {
            get => _test;
            set
            {
                _test = value;
                OnPropertyChanged();
            }
        }
    }
}
