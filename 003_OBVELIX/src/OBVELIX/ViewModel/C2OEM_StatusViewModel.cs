using System;
using System.Windows.Input;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Model.Update;
using OBVELIX.View.CustomParts;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// OEM status page (C2OEM_Status): the same C2 status as C2_StatusViewModel, shown as a SOC
    /// circle, a power flow bar and texts; its own button opens the operation menu.
    /// </summary>
    internal class C2OEM_StatusViewModel : C2_StatusViewModel
    {
        /// <summary>Bar and circle colours (the page's ChargingColor1 and DischargeColor); idle grey.</summary>
        public const string CHARGE_COLOR = "#FFC832";
        public const string DISCHARGE_COLOR = "#32D6FF";
        public const string IDLE_COLOR = "#787878";

        public ICommand ShowOpeMenuCommand { get; }
        public ICommand DemoEndCommand { get; }

        public C2OEM_StatusViewModel()
        {
            // The page's own buttons do what the header's menu and demo buttons do.
            var frame = new FoundationPageViewModel();
            ShowOpeMenuCommand = frame.MenuCommand;
            DemoEndCommand = frame.DemoEndCommand;
        }

        public override void Show(StatusData data)
        {
            base.Show(data);
            int arrow = StatusUpdate.GetPowerArrow(data);
            IsVisibleV2hEllipse = arrow != -1;
            IsPowerOutage = data.MCUGridStatus != 0;
            // Charging: home to car (down in portrait); discharging: car to home (up).
            PowerFlowDirection = arrow == 0 ? AnimeDirection.Down : arrow == 1 ? AnimeDirection.Up : AnimeDirection.None;
            IndicatorColorID = arrow == 0 ? CHARGE_COLOR : arrow == 1 ? DISCHARGE_COLOR : IDLE_COLOR;
            bool noVehicle = StatusUpdate.GetVehicleSOC(data) == -1;
            Soc = noVehicle ? 0 : data.VehicleSOC;
            SocString = noVehicle ? "-" : data.VehicleSOC.ToString();
            PowerString = data.PowerEn ? Math.Abs(data.Power).ToString("F1") : "-";
            OnPropertyChanged(nameof(DemoIconVisible));
        }

        private bool _isVisibleV2hEllipse, _isPowerOutage;
        private AnimeDirection _powerFlowDirection;
        private string _indicatorColorID = IDLE_COLOR, _socString = "-", _powerString = "-";
        private double _soc;

        public bool IsVisibleV2hEllipse { get => _isVisibleV2hEllipse; private set => SetProperty(ref _isVisibleV2hEllipse, value); }
        public bool IsPowerOutage { get => _isPowerOutage; private set => SetProperty(ref _isPowerOutage, value); }
        public AnimeDirection PowerFlowDirection { get => _powerFlowDirection; private set => SetProperty(ref _powerFlowDirection, value); }
        public string IndicatorColorID { get => _indicatorColorID; private set => SetProperty(ref _indicatorColorID, value); }
        public double Soc { get => _soc; private set => SetProperty(ref _soc, value); }
        public string SocString { get => _socString; private set => SetProperty(ref _socString, value); }
        public string PowerString { get => _powerString; private set => SetProperty(ref _powerString, value); }
        public string StringColorID => "IDC_PRT_OEM_TEXT_W";
        public bool DemoIconVisible => AppController.GetInstance().DemoEnable;
    }
}
