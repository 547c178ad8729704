/*
 * Runs the C2 unit settings page from the unit's polled settings to a write and its reply. The
 * constructor builds a fixed list of rows, fills them from the data already held, and then
 * subscribes to polling, so each successful poll runs Show again. A tapped row opens a dialog
 * through ShowSettingDialog, which records that dialog in settingDialog; the dialog's
 * SettingCommand calls Send, which runs a new C2_UnitSettingCommand on a worker thread.
 * ReceiveExecute then runs on the main thread and reads the shared settingDialog and
 * timerOffNotice to decide whether to close the dialog, show a notice, or undo the row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Command;
using OBVELIX.Model.Update;
using OBVELIX.View;
using OBVELIX.View.CustomView;
using OBVELIX.View.Dialog;
using OBVELIX.ViewModel.Command;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.ViewModel
{
    /// <summary>
    /// C2 unit settings page (C2_UnitSetting): one row per setting (UnitSettingList, each row
    /// naming its CvC2* template), showing C2_UnitSettingUpdate.Data (F7 user settings and F2
    /// timers) on every poll. A tapped row opens its setting dialog; the dialog's choice, or a
    /// flipped toggle, is written with C2_UnitSettingCommand; a NAK or timeout shows its notice in
    /// the dialog (through DialogUtility) or, for a toggle, as the common notice.
    /// </summary>
    internal class C2_UnitSettingViewModel : BaseViewModel, IObUpdater, IObReceiver
    {
        // CommandParameter of each row; the toggles' are C2_UnitSettingCommand.ToggleTypeDictionary's keys.
        public const string TYPE_TIMER = "TYPE_TIMER";   // + timer number 0..3
        /// <summary>
        /// Each constant below is the CommandParameter of exactly one row; Item and
        /// ActionChangeSetting find rows and dialogs by these strings, so a renamed value must
        /// match in both places.
        /// </summary>
        public const string TYPE_CHARGESTOP = "TYPE_CHARGESTOP";
        public const string TYPE_DISCHARGESTOP = "TYPE_DISCHARGESTOP";
        public const string TYPE_SURPLUSSTOP = "TYPE_SURPLUSSTOP";
        public const string TYPE_INTELLIGENT_DIS = "TYPE_INTELLIGENT_DIS";
        public const string TYPE_INTELLIGENT_GREEN = "TYPE_INTELLIGENT_GREEN";
        public const string TYPE_SWITCHSELFOPERATION = "TYPE_SWITCHSELFOPERATION";
        public const string TYPE_AUTOCHARGE = "TYPE_AUTOCHARGE";
        public const string TYPE_ECHONET_LITE = "TYPE_ECHONET_LITE";
        public const string TYPE_BUTTONDIS = "TYPE_BUTTONDIS";
        public const string TYPE_AUTO_CONNECTORLOCK = "TYPE_AUTO_CONNECTORLOCK";
        public const string TYPE_UNITCLOCK = "TYPE_UNITCLOCK";
        public const string TYPE_CONNECTVEHICLE = "TYPE_CONNECTVEHICLE";
        public const string TYPE_SELF = "TYPE_SELF";
        public const string TYPE_INIT = "TYPE_INIT";

        public ICommand ChangeSettingCommand { get; }
        public ICommand ChangeToggleCommand { get; }
        /// <summary>
        /// The rows keep the order of the Add calls in the constructor, and each type appears once,
        /// which Item depends on.
        /// </summary>
        public ObservableCollection<UnitSettingItem> UnitSettingList { get; } = new ObservableCollection<UnitSettingItem>();

        /// <summary>The setting dialog whose write is in progress (null for a toggle).</summary>
        private CustomViewDialog settingDialog;

        /// <summary>Set while a new connected vehicle is written: the unit turns every timer off.</summary>
        private bool timerOffNotice;

        /// <summary>The SOC choices of the SOC pickers.</summary>
        private static readonly List<string> SocList = Enumerable.Range(1, 10).Select(i => i * 10 + "%").ToList();

        /// <summary>
        /// Rows must all exist before the first Show, because Show looks every row up with Item and
        /// throws on a missing one.
        /// </summary>
        public C2_UnitSettingViewModel()
        {
            Log.dlog(START_BLOCK + "C2_UnitSettingViewModel Start" + END_BLOCK);
            ChangeSettingCommand = new ActionStringParam(ActionChangeSetting);
            ChangeToggleCommand = new ActionParam<ActionGenParam1>(ActionChangeToggle);
            // Adds TYPE_TIMER0..TYPE_TIMER3, titled with 1..4 (TYPE_TIMER2 gets
            // IDS_C2_DETAILTXT_TIMER3); ActionChangeSetting reads the digit back as the timer
            // index.
            for (int i = 0; i < 4; i++)
            {
                Add("CvC2UnitSetTimer", TYPE_TIMER + i, "IDS_C2_DETAILTXT_TIMER" + (i + 1));
            }
            Add("CvC2UnitSetSocStop", TYPE_CHARGESTOP, "IDS_C2_DETAILTXT_CHARGESTOP");
            Add("CvC2UnitSetSocStop", TYPE_DISCHARGESTOP, "IDS_C2_DETAILTXT_DISCHARGESTOP");
            Add("CvC2UnitSetSurplusStop", TYPE_SURPLUSSTOP, "IDS_C2_DETAILTXT_SURPLUSSTOP", "IDS_C2_DETAILTXT_SURPLUSSTOP_SENTENCE");
            Add("CvC2Toggle", TYPE_INTELLIGENT_DIS, "IDS_C2_DETAILTXT_INTELLIGENT_DISCHARGE", "IDS_C2_DETAILTXT_INTELLIGENT_DISCHARGE_SENTENCE");
            Add("CvC2Toggle", TYPE_INTELLIGENT_GREEN, "IDS_C2_DETAILTXT_INTELLIGENT_GREEN", "IDS_C2_DETAILTXT_INTELLIGENT_GREEN_SENTENCE");
            Add("CvC2Toggle", TYPE_SWITCHSELFOPERATION, "IDS_C2_DETAILTXT_SWITCH_SELFOPERATION", "IDS_C2_DETAILTXT_SWITCH_SELFOPERATION_SENTENCE");
            Add("CvC2UnitSetAutoCharge", TYPE_AUTOCHARGE, "IDS_C2_DETAILTXT_AUTOCHARGE", "IDS_C2_DETAILTXT_AUTOCHARGE_SENTENCE");
            Add("CvC2Toggle", TYPE_ECHONET_LITE, "IDS_C2_DETAILTXT_ECHONETLIGHT", "IDS_C2_DETAILTXT_ECHONETLIGHT_SENTENCE");
            Add("CvC2UnitSetButtonDis", TYPE_BUTTONDIS, "IDS_C2_DETAILTXT_DISKEY");
            Add("CvC2Toggle", TYPE_AUTO_CONNECTORLOCK, "IDS_C2_DETAILTXT_AUTO_CONNECTORLOCK", "IDS_C2_DETAILTXT_AUTO_CONNECTORLOCK_SENTENCE");
            Add("CvC2UnitSetUnitClock", TYPE_UNITCLOCK, "IDS_C2_DETAILTXT_UNITCLOCK");
            Add("CvC2UnitSetConnectVehicle", TYPE_CONNECTVEHICLE, "IDS_C2_DETAILTXT_CONNECTVEHICLE");
            Add("CvC2UnitSetSelfContainedCommission", TYPE_SELF, "IDS_C2_DETAILTXT_SELF");
            Add("CvC2UnitSetInit", TYPE_INIT, "IDS_C2_DETAILTXT_INIT");
            // Fills the rows from the data already polled, so the page does not open empty while
            // it waits for the next poll.
            Show(C2_UnitSettingUpdate.Data);
            new C2_UnitSettingUpdate().addUpdaterObserver(this);
            Log.dlog(START_BLOCK + "C2_UnitSettingViewModel End" + END_BLOCK);
        }

        public override void SetDummyData()
        {
        }

        /// <summary>
        /// Only rows using the CvC2Toggle template are bound to ChangeToggleCommand; every other
        /// template gets ChangeSettingCommand, which opens a dialog.
        /// </summary>
        private void Add(string template, string type, string title, string detail = null)
        {
            UnitSettingList.Add(new UnitSettingItem
            {
                Template = template,
                CommandParameter = type,
                Title = title,
                Detail = detail,
                Command = template == "CvC2Toggle" ? ChangeToggleCommand : ChangeSettingCommand,
            });
        }

        /// <summary>The row of a setting.</summary>
        public UnitSettingItem Item(string type)
        {
            // First throws InvalidOperationException when no row has the type, for example
            // TYPE_TIMER4 if the data held five timers.
            return UnitSettingList.First(i => i.CommandParameter == type);
        }

        public void UpdateExecute(bool isSuccess, CommonCheckStatus status, IObUpdater observer)
        {
            Log.dlog(false, "[C2_UnitSettingViewModel] UpdateExecute success=" + isSuccess + ", status=" + status);
            if (isSuccess)
            {
                Show(C2_UnitSettingUpdate.Data);
            }
        }

        /// <summary>Puts the unit's settings into the rows.</summary>
        public void Show(C2_UnitSettingData data)
        {
            Data = data;
            // Walks every timer in the data, but rows exist only for indexes 0..3, so a longer
            // array would make Item throw.
            for (int i = 0; i < data.TimerSettings.Length; i++)
            {
                C2_TimerSetting t = data.TimerSettings[i];
                UnitSettingItem timer = Item(TYPE_TIMER + i);
                timer.Value = t.TimerEnable ? "IDS_C2_DLGTXT_TIMER_ON" : "IDS_C2_DLGTXT_TIMER_OFF";
                // The detail line is rebuilt from the timer on each poll, so it follows the unit
                // even when the user changed nothing.
                timer.Detail = C2_TimerSettingDialog.Describe(t);
            }
            SetSoc(Item(TYPE_CHARGESTOP), "IDS_C2_DETAILTXT_CHARGESTOP", data.ChargeStop.ChargeStopGeneral, data.ChargeStop.ChargeStopSpecial);
            SetSoc(Item(TYPE_DISCHARGESTOP), "IDS_C2_DETAILTXT_DISCHARGESTOP", data.DischargeStop.DischargeStopGeneral, data.DischargeStop.DischargeStopSpecial);
            // Zero reads as automatic; any other value is shown as a negative percent whatever its
            // sign, so 20 and -20 both show "-20%".
            Item(TYPE_SURPLUSSTOP).Value = data.Surplus.SurplusStopPercent == 0 ? "自動" : (-Math.Abs(data.Surplus.SurplusStopPercent)) + "%";
            Item(TYPE_INTELLIGENT_DIS).OnOff = data.IntelligentDischargeEnable;
            Item(TYPE_INTELLIGENT_GREEN).OnOff = data.IntelligentGreenEnable;
            Item(TYPE_SWITCHSELFOPERATION).OnOff = data.SwitchSelfOperationEnable;
            // When auto charge is off, the row shows the OFF text key and not the stored SOC.
            Item(TYPE_AUTOCHARGE).Value = data.AutoCharge.AutoChargeEnable ? data.AutoCharge.AutoChargeSOC + "%" : "IDS_COM_OFF";
            Item(TYPE_ECHONET_LITE).OnOff = data.EchonetLiteEnable;
            // Builds the key from the stored value: ButtonDis 3 gives
            // IDS_C2_DETAILTXT_DISKEY_SENTENCE_3, the same key the picker in ActionChangeSetting
            // uses at index 3.
            Item(TYPE_BUTTONDIS).Detail = "IDS_C2_DETAILTXT_DISKEY_SENTENCE_" + data.ButtonDis.ButtonDis;
            Item(TYPE_AUTO_CONNECTORLOCK).OnOff = data.AutoConnectorLockEnable;
            // An invalid unit clock shows "-" and not a date.
            Item(TYPE_UNITCLOCK).Value = data.UnitClockValid ? data.UnitClock.UnitClockDate.ToString("yyyy/MM/dd HH:mm") : "-";
            Item(TYPE_CONNECTVEHICLE).Value = data.ConnectVehicle.ConnectVehicle.ToString();
        }

        /// <summary>
        /// Sets the two subtitle keys from the title (IDS_C2_DETAILTXT_CHARGESTOP becomes
        /// IDS_C2_DETAILTXT_CHARGESTOP_GENERAL and _SPECIAL) and the two values as percent text.
        /// </summary>
        private static void SetSoc(UnitSettingItem item, string title, int general, int special)
        {
            item.SubTitleGeneral = title + "_GENERAL";
            item.SubTitleSpecial = title + "_SPECIAL";
            item.GeneralVal = general + "%";
            item.SpecialVal = special + "%";
        }

        /// <summary>A tapped row: opens the dialog of its setting.</summary>
        private void ActionChangeSetting(string type)
        {
            Log.dlog("[C2_UnitSettingViewModel] ActionChangeSetting type=" + type);
            if (type.StartsWith(TYPE_TIMER))
            {
                // Reads the single digit after the prefix: "TYPE_TIMER2"[10] is '2', and '2' - '0'
                // is 2. This works only for indexes 0..9.
                int num = type[TYPE_TIMER.Length] - '0';
                var timer = new C2_TimerSettingDialog((C2_TimerSettingTypes)num, Data.TimerSettings[num]);
                // The closure sends the dialog's timer type as the timer number, together with the
                // setting the dialog returns.
                timer.SettingCommand = new ActionParam<C2_TimerSetting>(s => Send(c => c.sendChangeTimerInfo((uint)timer.TimerType, s)));
                ShowSettingDialog(timer);
                return;
            }
            switch (type)
            {
                case TYPE_CHARGESTOP:
                case TYPE_DISCHARGESTOP:
                    bool charge = type == TYPE_CHARGESTOP;
                    string name = charge ? "CHARGESTOP" : "DISCHARGESTOP";
                    int general = charge ? Data.ChargeStop.ChargeStopGeneral : Data.DischargeStop.DischargeStopGeneral;
                    int special = charge ? Data.ChargeStop.ChargeStopSpecial : Data.DischargeStop.DischargeStopSpecial;
                    var soc = new C2_UnitSettingDialog("IDS_C2_DLGTITLETXT_" + name);
                    soc.AddPicker("IDS_C2_DLGTXT_" + name + "_GENERAL", SocList, general + "%");
                    soc.AddPicker("IDS_C2_DLGTXT_" + name + "_SPECIAL", SocList, special + "%");
                    soc.SettingCommand = new ActionParam<int[]>(i =>
                    {
                        // The array holds one picker index per AddPicker call, in order; a
                        // negative index keeps the current value, and "40%" at index 3 becomes 40.
                        int g = Pick(SocList, i[0], general), s = Pick(SocList, i[1], special);
                        // a charge stop stays above the discharge stop of the same line (1: normal, 2: the other)
                        C2_SOCSetting other = charge ? Data.DischargeStop : Data.ChargeStop;
                        // With a discharge general stop of 30, choosing 30% as the charge general
                        // stop makes bad1 true; the dialog shows IDS_C2_DLGERROR_CHARGESTOP1,
                        // stays open and nothing is sent.
                        bool bad1 = charge ? g <= other.DischargeStopGeneral : g >= other.ChargeStopGeneral;
                        bool bad2 = charge ? s <= other.DischargeStopSpecial : s >= other.ChargeStopSpecial;
                        if (bad1 || bad2)
                        {
                            soc.WarTextString = "IDS_C2_DLGERROR_" + name + (bad1 ? "1" : "2");
                            return;
                        }
                        // The chosen pair goes into both the charge and the discharge fields, and
                        // SocStopTypes marks which stop this write is for.
                        Send(c => c.sendChargeStop(new C2_SOCSetting
                        {
                            SocStopTypes = charge ? C2_SOCSetting.SOCStopTypes.ChargeStop : C2_SOCSetting.SOCStopTypes.DischargeStop,
                            ChargeStopGeneral = g, ChargeStopSpecial = s, DischargeStopGeneral = g, DischargeStopSpecial = s,
                        }));
                    });
                    ShowSettingDialog(soc);
                    break;
                case TYPE_AUTOCHARGE:
                    // Index 0 is the OFF text and indexes 1..10 are 10%..100%, so an autoList
                    // index is one more than the matching SocList index.
                    var autoList = new[] { Resource.lang_id.getTextID("IDS_COM_OFF") }.Concat(SocList).ToList();
                    var auto = new C2_UnitSettingDialog("IDS_C2_DLGTITLETXT_AUTOCHARGE", "IDS_C2_DLGTXT_AUTOCHARGE_SENTENCE");
                    auto.AddPicker("IDS_C2_DLGTXT_AUTOCHARGE_BATTELY", autoList, Data.AutoCharge.AutoChargeEnable ? Data.AutoCharge.AutoChargeSOC + "%" : autoList[0]);
                    // A negative index keeps both values; index 0 turns auto charge off and keeps
                    // the old SOC; index 3 turns it on with Pick reading "30%" as 30. Pick is
                    // never called with index 0, whose OFF text has no number to parse.
                    auto.SettingCommand = new ActionParam<int[]>(i => Send(c => c.sendAutoCharge(new C2_AutoChargeSetting
                    {
                        AutoChargeEnable = i[0] < 0 ? Data.AutoCharge.AutoChargeEnable : i[0] > 0,
                        AutoChargeSOC = i[0] > 0 ? Pick(autoList, i[0], 0) : Data.AutoCharge.AutoChargeSOC,
                    })));
                    ShowSettingDialog(auto);
                    break;
                case TYPE_BUTTONDIS:
                    // Seven key texts, values 0..6; a picker index is the ButtonDis value itself,
                    // and ElementAtOrDefault gives null for a stored value outside 0..6.
                    var keys = Enumerable.Range(0, 7).Select(i => Resource.lang_id.getTextID("IDS_C2_DETAILTXT_DISKEY_SENTENCE_" + i)).ToList();
                    var buttonDis = new C2_UnitSettingDialog("IDS_C2_DLGTITLETXT_DISKEY", "IDS_C2_DLGTXT_BUTTONDIS_SENTENCE");
                    buttonDis.AddPicker("IDS_C2_DLGTXT_BUTTONDIS", keys, keys.ElementAtOrDefault(Data.ButtonDis.ButtonDis));
                    buttonDis.SettingCommand = new ActionParam<int[]>(i => Send(c => c.sendButtonDis(new C2_ButtonDisSetting { ButtonDis = i[0] < 0 ? Data.ButtonDis.ButtonDis : i[0] })));
                    ShowSettingDialog(buttonDis);
                    break;
                case TYPE_CONNECTVEHICLE:
                    var vehicles = Enumerable.Range(0, 10).Select(i => i.ToString()).ToList();
                    var vehicle = new C2_UnitSettingDialog("IDS_C2_DLGTITLETXT_CONNECTVEHICLE", "IDS_C2_DLGTXT_CONNECTVEHICLE_SENTENCE1", "IDS_C2_DLGTXT_CONNECTVEHICLE_SENTENCE2");
                    vehicle.AddPicker("IDS_C2_DLGTXT_CONNECTVEHICLE", vehicles, Data.ConnectVehicle.ConnectVehicle.ToString());
                    vehicle.SettingCommand = new ActionParam<int[]>(i =>
                    {
                        int chosen = i[0] < 0 ? Data.ConnectVehicle.ConnectVehicle : i[0];
                        // The timer-off notice is armed only when the chosen vehicle differs from
                        // the current one; ShowSettingDialog had already cleared it when the
                        // dialog opened.
                        timerOffNotice = chosen != Data.ConnectVehicle.ConnectVehicle;
                        Send(c => c.sendConnectVehicle(new C2_ConnectVehicleSetting { ConnectVehicle = chosen }));
                    });
                    ShowSettingDialog(vehicle);
                    break;
                case TYPE_SURPLUSSTOP:
                    var surplus = new C2_SurplusStopDialog();
                    surplus.SurplusStopPercent = Data.Surplus.SurplusStopPercent;
                    surplus.SettingCommand = new ActionParam<C2_SurplusSetting>(s => Send(c => c.sendSurplusStop(s)));
                    ShowSettingDialog(surplus);
                    break;
                case TYPE_UNITCLOCK:
                    var clock = new C2_UnitClockDialog();
                    // An invalid unit clock starts the dialog at the phone's time, and the edited
                    // value starts equal to that shown time.
                    clock.UnitClockNowDate = Data.UnitClockValid ? Data.UnitClock.UnitClockDate : DateTime.Now;
                    clock.UnitClockDate = clock.UnitClockNowDate;
                    clock.SettingCommand = new ActionParam<C2_UnitClockSetting>(s => Send(c => c.sendUnitClock(s)));
                    ShowSettingDialog(clock);
                    break;
                case TYPE_SELF:
                    var self = new C2_SelfContainedCommissionDialog();
                    self.SettingCommand = new ActionNoReturnNoParams(() => Send(c => c.sendSelfContainedCommission()));
                    ShowSettingDialog(self);
                    break;
                case TYPE_INIT:
                    // Initialising uses a plain yes/no dialog; yes sends the init write, and the
                    // reply is handled like any other write.
                    var init = new ConfirmDialog { TitleText = "IDS_C2_DLGTITLETXT_INIT", BodyText = Resource.lang_id.getTextID("IDS_C2_DLGTXT_INIT_SENTENCE") };
                    init.YesCommand = new ActionNoReturnNoParams(() => Send(c => c.sendInit()));
                    ShowSettingDialog(init);
                    break;
                default:
                    break;
            }
        }

        /// <summary>A flipped toggle: writes its new value (chk).</summary>
        private void ActionChangeToggle(ActionGenParam1 param)
        {
            Log.dlog("[C2_UnitSettingViewModel] ActionChangeToggle type=" + param.type + ", value=" + param.chk);
            // Clears any earlier dialog, so a failed toggle goes to the common notice branch, and
            // Show(Data) there turns the row back.
            settingDialog = null;
            Send(c => c.sendToggleValue(param.type, param.chk));
        }

        /// <summary>The number a picker's chosen item shows ("30%" -> 30), or now when none is chosen.</summary>
        private static int Pick(List<string> items, int index, int now)
        {
            // A negative index returns now unchanged; otherwise the trailing % is stripped and the
            // rest parsed, and int.Parse throws on text with no number.
            return index < 0 ? now : int.Parse(items[index].TrimEnd('%'));
        }

        private void ShowSettingDialog(CustomViewDialog dialog)
        {
            // Records the dialog whose write may follow, so ReceiveExecute knows whether to close
            // it or report into it.
            settingDialog = dialog;
            timerOffNotice = false;
            // Cancel forgets the dialog before closing it, so a late reply does not close a
            // different dialog.
            dialog.CancelCommand = new ActionNoReturnNoParams(() =>
            {
                settingDialog = null;
                FoundationPage.closeDialog();
            });
            FoundationPage.showDialog(dialog);
        }

        /// <summary>Writes a setting from a worker thread; the reply comes to ReceiveExecute.</summary>
        private void Send(Func<C2_UnitSettingCommand, bool> send)
        {
            // The loading state is raised on the calling thread before the worker starts.
            FoundationPage.DispLoading(true, LoadingReq.TYPE27); // 処理中
            Task.Run(() =>
            {
                var command = new C2_UnitSettingCommand();
                command.addLoadingObserver(this);
                command.addReceiverObserver(this);
                // When the send call returns false, the loading display switches straight to the
                // failure state (TYPE28).
                if (!send(command))
                {
                    FoundationPage.DispLoading(false, LoadingReq.TYPE28); // 処理失敗
                }
            });
        }

        /// <summary>
        /// Reply to a write: on success the dialog closes and the settings are read again; on a
        /// NAK or timeout the dialog shows why (through its NotifyToDialogFunc); without one, the common
        /// notice is shown and a toggle's row goes back to the unit's value.
        /// </summary>
        public void ReceiveExecute(bool isSuccess, CommonCheckStatus status, IObReceiver observer)
        {
            Log.dlog("[C2_UnitSettingViewModel] ReceiveExecute success=" + isSuccess + ", status=" + status);
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Reads the dialog as it stands when the reply arrives; cancelling or another
                // write may have changed the field since the send.
                CustomViewDialog dialog = settingDialog;
                if (isSuccess)
                {
                    if (dialog != null)
                    {
                        settingDialog = null;
                        FoundationPage.closeDialog();
                    }
                    // The timer-off notice is shown only after a successful vehicle change, and is
                    // cleared before it is shown so that it appears once.
                    if (timerOffNotice)
                    {
                        timerOffNotice = false;
                        FoundationPage.showDialog(new C2_TimerOffDialog { TitleText = "IDS_C2_DLGERROR_TIMER_OFF", BodyText = Resource.lang_id.getTextID("IDS_C2_DLGERROR_TIMER_OFF_SENTENCE") });
                    }
                    // Re-reads the settings at once, so the rows show the written value without
                    // waiting for the next poll.
                    new C2_UnitSettingUpdate().update();
                }
                else if (dialog?.NotifyToDialogFunc != null)
                {
                    // The failure status goes to the open dialog as an int; the dialog stays open
                    // so the user can retry or cancel.
                    dialog.NotifyToDialogFunc((int)status);
                }
                else
                {
                    if (dialog != null)
                    {
                        settingDialog = null;
                        FoundationPage.closeDialog();
                    }
                    // Redraws every row from the last polled data, which turns a flipped toggle
                    // back to the unit's value before the notice is shown.
                    Show(Data);
                    DisplayCommunicationErrorDialog(status);
                }
            });
        }

        /// <summary>
        /// Kept in the base class's _Data field; the cast assumes only a C2_UnitSettingData has
        /// been stored there.
        /// </summary>
        public C2_UnitSettingData Data
        {
            get => (C2_UnitSettingData)_Data;
            private set
            {
                _Data = value;
                OnPropertyChanged();
            }
        }
    }
}
