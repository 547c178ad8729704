/*
 * Builds the D-model settings rows from UnitSettingUpdate.Data and writes changes through
 * UnitSettingCommand. The constructor only takes the current Data and adds itself as an update
 * observer. The rows are built only when an update result passes isSuccess with no status message,
 * or after a failed write. A write goes through Send, which shows the loading indicator, sends on
 * a worker task and attaches this view model to that command. ReceiveExecute then switches to the
 * main thread and starts a fresh UnitSettingUpdate, whose result comes back through UpdateExecute
 * to rebuild both lists. This closes the loop.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Model.Command;
using OBVELIX.Model.Update;
using OBVELIX.View;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel.Command;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// D-model unit settings page (UnitSettingEx): the rows of UnitSettingUpdate.Data. PVOnAreaList
    /// is shown while "hide PV settings" (AppSetting.McuPvInvisibleEnable) is on and so leaves out
    /// the PV rows; PVOffAreaList holds every row. Toggles and the HEMS choice are written with
    /// UnitSettingCommand; the two label rows open their pages.
    /// </summary>
    internal class UnitSettingViewModel : BaseViewModel, IObUpdater, IObReceiver
    {
        public ICommand ChangeTimerCommand { get; }
        public ICommand ChangeSocCommand { get; }
        public ICommand ChangeEchonetCommand { get; }
        public ICommand ChangeOtherCommand { get; }
        public ICommand ChangeToggleCommand { get; }

        /// <summary>
        /// Both collections are get-only and are refilled in place, so bindings keep the same
        /// instances.
        /// </summary>
        public ObservableCollection<UnitSettingItem> PVOnAreaList { get; } = new ObservableCollection<UnitSettingItem>();
        public ObservableCollection<UnitSettingItem> PVOffAreaList { get; } = new ObservableCollection<UnitSettingItem>();

        /// <summary>Rows that only concern PV (photovoltaic) charging.</summary>
        private static readonly string[] PvRows = { "TIMER_GRN", "TYPE_PVCHG" };

        public UnitSettingViewModel()
        {
            Log.dlog(START_BLOCK + "UnitSettingViewModel Start" + END_BLOCK);
            ChangeTimerCommand = new ActionStringParam(type => Log.dlog("[UnitSettingViewModel] ChangeTimer type=" + type));
            ChangeSocCommand = new ActionStringParam(type => Log.dlog("[UnitSettingViewModel] ChangeSoc type=" + type));
            ChangeEchonetCommand = new ActionStringParam(ActionChangeEchonet);
            ChangeOtherCommand = new ActionStringParam(ActionChangeOther);
            // Through ActionParam this command can execute only when the parameter is an
            // ActionGenParam1.
            ChangeToggleCommand = new ActionParam<ActionGenParam1>(ActionChangeToggle);
            // Both lists stay empty after construction; the first successful update result fills
            // them.
            Data = UnitSettingUpdate.Data;
            new UnitSettingUpdate().addUpdaterObserver(this);
            Log.dlog(START_BLOCK + "UnitSettingViewModel End" + END_BLOCK);
        }

        public override void SetDummyData()
        {
        }

        public void UpdateExecute(bool isSuccess, CommonCheckStatus status, IObUpdater observer)
        {
            Log.dlog(false, "[UnitSettingViewModel] UpdateExecute success=" + isSuccess + ", status=" + status);
            // A non-null message from checkStatus skips the refresh, so the page keeps its
            // previous rows.
            if (isSuccess && checkStatus(status) == null)
            {
                Data = UnitSettingUpdate.Data;
                // The lists must be rebuilt before InitSettingEnableSet, which sets CellEnable on
                // the rows now in PVOffAreaList; in the other order the new rows would keep the
                // default true.
                CreateDisplayList();
                InitSettingEnableSet();
            }
        }

        /// <summary>Builds both lists again from Data (the same collections are refilled).</summary>
        public void CreateDisplayList()
        {
            // Data must be set, since every row reads its fields.
            UnitSettingData d = Data;
            var rows = new List<UnitSettingItem>
            {
                Timer("IDS_COM_TIMERCHG", "TIMER_CHG", d.CHGTimer),
                Timer("IDS_COM_TIMER1SUPCHG", "TIMER_DCH1", d.DCHTimer1),
                Timer("IDS_COM_TIMER2SUPCHG", "TIMER_DCH2", d.DCHTimer2),
                Timer("IDS_COM_GRNCHG", "TIMER_GRN", d.GrnTimer),
                new UnitSettingItem { Template = "CvSOC", Title = "IDS_COM_CHGSUPSTOPRATE", Max = d.UpperSOC, Min = d.LowerSOC, CommandParameter = "SOC" },
                new UnitSettingItem { Template = "CvEchonet", Title = "IDS_COM_ECHONET", Detail = EchonetText(d.ECHONETEn), Enable = d.ECHONETEn != 0, CommandParameter = "ECHONET" },
                Toggle("IDS_COM_ADDCHG", "IDS_COM_ADDCHGDETAIL", "TYPE_ADDCHG", d.AddCHGEn),
                Toggle("IDS_COM_PVCHG", "IDS_COM_PVCHGDETAIL", "TYPE_PVCHG", d.PVChgEn),
                Toggle("IDS_COM_DISKEY", "IDS_COM_DISKEYDETAIL", "TYPE_DISKEY", d.DisKeyExec),
                Toggle("IDS_COM_PRDCHCON", "IDS_COM_PRDCHCONDETAIL", "TYPE_PRDCHCON", d.PRDCHConEn),
                Toggle("IDS_COM_SILENTMODE", "IDS_COM_SILENTMODEDETAIL", "TYPE_SILENTMODE", d.SilentMode),
                new UnitSettingItem { Template = "CvLabel", Title = "IDS_COM_INITSETTING", CommandParameter = "UNIT_INIT" },
                new UnitSettingItem { Template = "CvLabel", Title = "IDS_COM_CLOCKSETTING", CommandParameter = "CLOCK_SET" },
            };
            // Each row object is added to both lists, so a change to one row, such as CellEnable,
            // shows in both. For example, the 13 rows give 13 in PVOffAreaList and 11 in
            // PVOnAreaList, without TIMER_GRN and TYPE_PVCHG.
            PVOffAreaList.Clear();
            PVOnAreaList.Clear();
            foreach (UnitSettingItem row in rows)
            {
                PVOffAreaList.Add(row);
                if (!PvRows.Contains(row.CommandParameter))
                {
                    PVOnAreaList.Add(row);
                }
            }
        }

        /// <summary>Rows can be changed only while the unit's main state allows settings.</summary>
        public void InitSettingEnableSet()
        {
            // Both this page's data and DefaultUpdate's must allow settings. For example, true and
            // false disable every row. Walking PVOffAreaList covers PVOnAreaList too, since it
            // holds the same row objects.
            bool enable = Data.MainStateEnable && DefaultUpdate.Data.MainStateEnable;
            foreach (UnitSettingItem row in PVOffAreaList)
            {
                row.CellEnable = enable;
            }
        }

        private static UnitSettingItem Timer(string title, string type, TimerSetting timer)
        {
            return new UnitSettingItem
            {
                Template = "CvTimer", Title = title, CommandParameter = type, Enable = timer.Enable,
                StartTime = timer.StartTime.ToString("HH:mm"), EndTime = timer.EndTime.ToString("HH:mm"),
            };
        }

        private static UnitSettingItem Toggle(string title, string detail, string type, bool value)
        {
            return new UnitSettingItem { Template = "CvUnitSettingToggle", Title = title, Detail = detail, CommandParameter = type, OnOff = value };
        }

        /// <summary>Text of the HEMS choice: 1 all enabled, 2 information only, 0 disabled.</summary>
        public static string EchonetText(int value)
        {
            // Any other value, such as 3, reads as disabled. The row's Enable, by contrast, is
            // true for any nonzero value.
            return value == 1 ? "IDS_COM_ALLENABLE" : value == 2 ? "IDS_COM_OPEENABLE" : "IDS_COM_DISABLE";
        }

        private void ActionChangeEchonet(string type)
        {
            var dialog = new ECHONETSettingDialog();
            dialog.SelectIndex = Data.ECHONETEn;
            // The dialog starts on the current choice, and the chosen index is sent as it is.
            // ActionParam<int> runs the command only for an int parameter.
            dialog.SettingCommand = new ActionParam<int>(value => Send(c => c.sendECHONET(value)));
            dialog.CancelCommand = new ActionNoReturnNoParams(FoundationPage.closeDialog);
            FoundationPage.showDialog(dialog);
        }

        private void ActionChangeOther(string type)
        {
            // Any other parameter does nothing.
            switch (type)
            {
                case "UNIT_INIT":
                    FoundationPage.reloadView(PageName.UnitInitialSetting);
                    break;
                case "CLOCK_SET":
                    FoundationPage.reloadView(PageName.EVPSClockSetting);
                    break;
            }
        }

        /// <summary>param.chk is the value before the switch moved; the opposite is written.</summary>
        private void ActionChangeToggle(ActionGenParam1 param)
        {
            // For example, a switch reported with chk true sends false.
            Send(c => c.sendToggleValue(param.type, !param.chk));
        }

        private void Send(System.Func<UnitSettingCommand, bool> send)
        {
            // The indicator is shown on the calling thread before the worker task starts. A false
            // return from the send method switches the indicator at once, with TYPE28.
            FoundationPage.DispLoading(true, LoadingReq.TYPE27); // 処理中
            Task.Run(() =>
            {
                var command = new UnitSettingCommand();
                // A new command is made for each write, and this view model is attached before
                // sending so that the end of this request reaches it. The loading list is cleared
                // when notified, so each attachment serves one request.
                command.addLoadingObserver(this);
                command.addReceiverObserver(this);
                if (!send(command))
                {
                    FoundationPage.DispLoading(false, LoadingReq.TYPE28); // 処理失敗
                }
            });
        }

        /// <summary>After a write the settings are read again; a failure shows its notice.</summary>
        public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            Log.dlog("[UnitSettingViewModel] ReceiveExecute success=" + isSuccess + ", status=" + status);
            // The send ran on a worker task, so the reply may arrive off the main thread. The
            // bound collections and the message are changed on the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (!isSuccess)
                {
                    // The rows are rebuilt from the unchanged Data, so a switch the user moved
                    // shows the stored value again.
                    CreateDisplayList();
                    InitSettingEnableSet();
                    CommandMessage = checkStatus(status);
                }
                // This runs on success and on failure alike; its result arrives through
                // UpdateExecute.
                new UnitSettingUpdate().update();
            });
        }

        public UnitSettingData Data
        {
            get => (UnitSettingData)_Data;
            private set
            {
                _Data = value;
                OnPropertyChanged();
            }
        }
    }
}
