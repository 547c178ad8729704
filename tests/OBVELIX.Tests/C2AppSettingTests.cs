/*
 * Tests the C2 app setting and software information pages of the launched app against the unit
 * that C2JobTests starts. Each test reaches its page through Show. The log export starts with
 * three taps on the version text, and Export waits until the sender's skip flag drops again.
 * Shared app state (the pairing, the toggles, the builder ID, the registered mail sender and any
 * open dialog) is changed inside try and put back in finally. This keeps the tests that follow in
 * the same launched app unaffected.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Android.OS;
using Android.Runtime;
using Ionic.Zip;
using Microsoft.Maui.Controls;
using OBVELIX.Controller;
using OBVELIX.Droid;
using OBVELIX.Droid.Dependencys;
using OBVELIX.Interface;
using OBVELIX.Model.Command;
using OBVELIX.Model.Storage;
using OBVELIX.Model.Telegram;
using OBVELIX.Resource;
using OBVELIX.View;
using Xunit;
using static OBVELIX.Tests.Waiting;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Tests
{
    /// <summary>
    /// The C2 app settings and software information pages in the launched app, against the unit
    /// stand-in: the toggles, the log export (zip and e-mail) and the pass code's refusals.
    /// </summary>
    [Collection("DroidLauncher")]
    public class C2AppSettingTests
    {
        /// <summary>
        /// The zip's folder is the temporary folder that the zip-error test replaces with a plain
        /// file.
        /// </summary>
        private static readonly string ZipPath = Path.Combine(FileOperationModelBase.getRootFolder(Path.Combine("EvpsController", "temporary")), "EVPS_VSG3.zip");

        /// <summary>
        /// Every test starts from the foundation page, with the pairing set to the local unit, demo
        /// mode off and no dialog left open.
        /// </summary>
        public C2AppSettingTests()
        {
            RuntimeHelpers.RunClassConstructor(typeof(C2JobTests).TypeHandle); // the unit stand-in, started once
            Host.Launch(typeof(MainApplication).Assembly);
            Assert.True(WaitFor(() => Host.Screen().Contains("==== FoundationPage ====")));
            AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = "127.0.0.2";
            AppController.GetInstance().SavedData.Pairing.DemoEnable = false;
            Looper.MainLooper.Invoke(FoundationPage.closeDialog);
        }

        /// <summary>
        /// The page is switched on the main looper, and the call then blocks until the app reports
        /// that page as current.
        /// </summary>
        private static void Show(PageName page)
        {
            Looper.MainLooper.Invoke(() => FoundationPage.reloadView(page));
            Assert.True(WaitFor(() => FoundationPage.nowPage == page));
        }

        /// <summary>
        /// Counts the SEND intents recorded so far. The tests compare the count before and after,
        /// so mails from earlier tests do not matter.
        /// </summary>
        private static int MailIntents() => StandIn.Records.Count(r => r.StartsWith("intent android.intent.action.SEND"));

        /// <summary>Three quick taps on the version; true when the export has ended (polling is let go).</summary>
        private static bool Export()
        {
            // The skip flag is set as soon as the taps land. It is cleared again in the success,
            // zip-error, mail-error and timeout cases, so every export test can wait on it.
            Show(PageName.C2_AppSoftwareInfo);
            for (int i = 0; i < 3; i++)
            {
                Assert.True(Host.Tap("Ver" + Host.VersionName));
            }
            Assert.True(C2_AdapterSender.GetInstance().SkipUpdateCommandSend);   // polling is held back while the export reads the unit
            return WaitFor(() => !C2_AdapterSender.GetInstance().SkipUpdateCommandSend, 30);
        }

        [Fact]
        public void TogglesSetTheScreenSleepAndTheUnitTimeSync()
        {
            var setting = AppController.GetInstance().SavedData.AppSetting;
            // Both toggles are kept so that finally can restore them.
            var before = (setting.MobileSleepDisable, setting.unitTimeUpdate.Enable);
            var window = Host.CurrentActivity.Window;
            try
            {
                (setting.MobileSleepDisable, setting.unitTimeUpdate.Enable) = (false, false);
                Show(PageName.C2_AppSetting);
                // Both rows show "off" at the start, and the first tap turns the light-out row to
                // "on". The order of the taps therefore decides which row each one hits.
                Assert.True(Host.Tap("off"));       // light-out row: the screen stays on
                Assert.True(setting.MobileSleepDisable);
                // Only the KeepScreenOn bit of the window flags is compared.
                Assert.Equal(Android.Views.WindowManagerFlags.KeepScreenOn, window.Attributes.Flags & Android.Views.WindowManagerFlags.KeepScreenOn);
                Assert.True(Host.Tap("off"));       // time-sync row
                Assert.True(setting.unitTimeUpdate.Enable);
                Assert.True(Host.Tap("on"));        // light-out off again
                Assert.Equal(0, (int)(window.Attributes.Flags & Android.Views.WindowManagerFlags.KeepScreenOn));
                Host.Home(true);                     // the app sleeps: the next start reads the toggles
                Host.Home(false);
                // A controller made through the non-public constructor reads the saved file again,
                // which shows that the sleep wrote the toggle.
                var next = (AppController)Activator.CreateInstance(typeof(AppController), true);
                Assert.True(next.SavedData.AppSetting.unitTimeUpdate.Enable);
            }
            finally
            {
                (setting.MobileSleepDisable, setting.unitTimeUpdate.Enable) = before;
                // The screen setting is applied again so that the window flag matches the restored
                // toggle.
                OBVELIX.Common.SleepScreen.GetInstance().SleepSetting(before.MobileSleepDisable);
            }
        }

        [Fact]
        public void ExportZipsTheUnitsDataWithItsPasswordAndHandsItToTheMailApp()
        {
            // The init write is sent first so that the unit's access log has an entry ("SET FD")
            // to export.
            var init = new C2JobTests.Receiver();   // a write for the unit's access log
            var command = new C2_UnitSettingCommand();
            command.addReceiverObserver(init);
            command.sendInit();
            Assert.True(init.Done.Wait(TimeSpan.FromSeconds(10)));
            int mails = MailIntents();
            Assert.True(Export());
            Assert.True(WaitFor(() => MailIntents() > mails));
            // The mail intent carries the zip through the app's file provider URI.
            Assert.EndsWith("STREAM=content://" + Host.PackageName + ".provider/EVPS_VSG3.zip", StandIn.Records.Last(r => r.StartsWith("intent android.intent.action.SEND")));

            using (ZipFile zip = ZipFile.Read(ZipPath))
            {
                // The archive has twelve entries, and five of them are checked below.
                Assert.Equal(12, zip.Count);
                byte[] Read(string name)
                {
                    var stream = new MemoryStream();
                    ZipEntry entry = zip[name];
                    Assert.Equal(EncryptionAlgorithm.WinZipAes256, entry.Encryption);
                    // Each entry must be AES-256 encrypted and open with the unit's password.
                    entry.ExtractWithPassword(stream, "VSG3 log_000001");   // the unit's sales number
                    return stream.ToArray();
                }
                // The setting dumps have exactly the sizes of the service and factory telegrams.
                Assert.Equal(C2_TelegramDefine.TELEGRAM_DATA_SIZE_FB, Read("SettingServiceData.dat").Length);
                Assert.Equal(C2_TelegramDefine.TELEGRAM_DATA_SIZE_FA, Read("SettingFactoryData.dat").Length);
                int events = Read("EventHistoryData.dat").Length;   // one 224-byte block a history read
                Assert.True(events > 0 && events % 224 == 0, events.ToString());
                Assert.Contains("SET FD", Encoding.ASCII.GetString(Read("AccessLogData.txt")));
                Assert.Contains("IP Address = 127.0.0.2", Encoding.ASCII.GetString(Read("LANData.txt")));
            }
            // No dialog is left open after a successful export.
            Assert.False(FoundationPage.checkDlg());

            Assert.True(Host.Tap(lang_id.getTextID("IDS_C2_COM_BACK")));
            Assert.Equal(PageName.C2_AppSetting, FoundationPage.nowPage);
        }

        [Fact]
        public void ZipThatCannotBeSavedShowsTheZipErrorAndNoMail()
        {
            // The temporary folder is removed, its parent is created, and an empty file is put at
            // the folder's path, so the zip cannot be written there.
            string folder = Path.GetDirectoryName(ZipPath);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(Path.GetDirectoryName(folder));
            File.WriteAllText(folder, "");           // a file where the folder must go
            int mails = MailIntents();
            try
            {
                Assert.True(Export());
                Assert.True(WaitFor(() => Host.Screen().Contains(lang_id.getTextID("IDS_C2_DLGERROR_ZIP_LOG_ERROR"))));
                // No mail intent is sent when the zip fails.
                Assert.Equal(mails, MailIntents());
            }
            finally
            {
                // The file is removed so that later exports can create the folder again.
                File.Delete(folder);
                Looper.MainLooper.Invoke(FoundationPage.closeDialog);
            }
        }

        /// <summary>
        /// A mail sender that always reports failure.
        /// </summary>
        private class NoMailApp : ISendEmail
        {
            public bool OpenEmailApp(string recipient, string subject, string body, string path) => false;
        }

        [Fact]
        public void NoMailAppShowsTheEmailError()
        {
            // Registering this type replaces the app's mail sender until finally registers the
            // Android one again.
            DependencyService.Register<ISendEmail, NoMailApp>();
            try
            {
                Assert.True(Export());
                Assert.True(WaitFor(() => Host.Screen().Contains(lang_id.getTextID("IDS_C2_DLGERROR_SEND_EMAIL_ERROR"))));
                // The zip is still written, because the failure comes only at the mail step.
                Assert.True(File.Exists(ZipPath));
            }
            finally
            {
                DependencyService.Register<ISendEmail, AndroidSendEmail>();
                Looper.MainLooper.Invoke(FoundationPage.closeDialog);
            }
        }

        [Fact]
        public void SilentUnitStopsTheExportWithoutAZip()
        {
            // Model updates are paused and the pairing points where nothing answers, so the
            // export's reads time out.
            AppController.GetInstance().ModelUpdatePaused = true;
            AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = "127.0.0.6";   // nothing answers there
            try
            {
                if (File.Exists(ZipPath)) File.Delete(ZipPath);
                Assert.True(Export());
                Assert.True(WaitFor(() => FoundationPage.checkDlg()));   // the timeout notice
                // The extra half second shows that no zip appears late, after the timeout notice.
                Thread.Sleep(500);
                Assert.False(File.Exists(ZipPath));
            }
            finally
            {
                AppController.GetInstance().SavedData.Pairing.AdapterIpAddress = "127.0.0.2";
                AppController.GetInstance().ModelUpdatePaused = false;
                Looper.MainLooper.Invoke(FoundationPage.closeDialog);
            }
        }

        [Fact]
        public void PassCodeDialogRefusesAShortBuilderIdAndAWrongPassCode()
        {
            var setting = AppController.GetInstance().SavedData.AppSetting;
            var before = (setting.BuilderID, setting.AuthorityType);
            try
            {
                // With the builder ID null, an accepted code would be visible as a set ID.
                setting.BuilderID = null;
                Show(PageName.C2_AppSetting);
                string refused = lang_id.getTextID("IDS_C2_DLGERROR_PASSCODE_UNMATCH");
                foreach (var (id, code) in new[] { ("BUILDER1", "2580"), ("BUILDER001", "1234") })   // too short; wrong code
                {
                    // The previous dialog is closed first, so the dialog that the tap opens is the
                    // one checked.
                    Looper.MainLooper.Invoke(FoundationPage.closeDialog);
                    Assert.True(Host.Tap(lang_id.getTextID("IDS_C2_DETAILTXT_APPSET_SERVICE")));
                    var dialog = Assert.IsType<OBVELIX.View.Dialog.C2_PassCodeDialog>(FoundationPage.getShowingDialog());
                    // The dialog's fields are set on the main looper, as all view changes here
                    // are.
                    Looper.MainLooper.Invoke(() => { dialog.BuildId = id; dialog.PassCode = code; });
                    // The refusal text is absent before OK, so the match that follows comes from
                    // this attempt.
                    Assert.False(Host.Screen().Contains(refused));
                    Assert.True(Host.Tap("OK"));
                    Assert.True(WaitFor(() => Host.Screen().Contains(refused), 15));
                    // After a refusal the same dialog stays open, and neither the builder ID, the
                    // authority type nor the page changes.
                    Assert.Same(dialog, FoundationPage.getShowingDialog());
                    Assert.Null(setting.BuilderID);
                    Assert.Equal(before.AuthorityType, setting.AuthorityType);
                    Assert.Equal(PageName.C2_AppSetting, FoundationPage.nowPage);
                }
            }
            finally
            {
                (setting.BuilderID, setting.AuthorityType) = before;
                // Closes any dialog still open, so the next test starts without one.
                Looper.MainLooper.Invoke(FoundationPage.closeDialog);
            }
        }
    }
}
