using System.Xml.Serialization;
using OBVELIX.Common;
using OBVELIX.DataModel;
using OBVELIX.Model.Storage;
using OBVELIX.Model.Telegram;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Controller
{
    /// <summary>
    /// The app's controller: the saved data, the connection state and the one AppUpdater.
    /// </summary>
    public class AppController
    {
        /// <summary>The saved data's file, in the app's root folder.</summary>
        public const string SAVED_DATA_FILE = "ApplicationSavedData.xml";

        private static AppController instance = null;
        private static readonly object lockObject = new object();

        private AppUpdater updater = null;

        public ApplicationSavedData SavedData { get; private set; }

        public AdapterConnectStates AdapterConnectEnabled { get; set; } = AdapterConnectStates.DisConnect;

        /// <summary>true suspends the page polling of the AppUpdater.</summary>
        public bool ModelUpdatePaused { get; set; } = false;

        /// <summary>Updates that timed out one after another.</summary>
        public int ModelUpdateTimeoutCount { get; set; } = 0;

        /// <summary>The demo adapter is paired (the app answers its own requests).</summary>
        public bool DemoEnable
        {
            get { return SavedData.Pairing.DemoEnable; }
        }

        /// <summary>
        /// The AppUpdater, created at its first use. The C2 receiver is created before it: only the
        /// receiver takes the replies to the requests the updates send.
        /// </summary>
        public AppUpdater Updater
        {
            get
            {
                lock (lockObject)
                {
                    if (updater == null)
                    {
                        C2_AdapterReceiver.GetInstance();
                        updater = new AppUpdater();
                    }
                    return updater;
                }
            }
        }

        public static AppController GetInstance()
        {
            lock (lockObject)
            {
                return instance ??= new AppController();
            }
        }

        private AppController()
        {
            SavedData = Load();
        }

        private static string SavedDataPath
        {
            get { return FileOperationModelBase.getRootFolder(SAVED_DATA_FILE); }
        }

        /// <summary>
        /// Reads the saved data; a new one when there is no file or it cannot be read.
        /// </summary>
        private static ApplicationSavedData Load()
        {
            try
            {
                string path = SavedDataPath;
                if (File.Exists(path))
                {
                    using (FileStream stream = File.OpenRead(path))
                    {
                        return (ApplicationSavedData)new XmlSerializer(typeof(ApplicationSavedData)).Deserialize(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.exlog(ex, "[AppController] Load");
            }
            return new ApplicationSavedData();
        }

        /// <summary>
        /// Writes the saved data (pairing and app settings) to its file.
        /// </summary>
        public void SaveForPairing()
        {
            try
            {
                string path = SavedDataPath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // Saves come from several threads; one writes the file at a time.
                lock (lockObject)
                {
                    using (FileStream stream = File.Create(path))
                    {
                        new XmlSerializer(typeof(ApplicationSavedData)).Serialize(stream, SavedData);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.exlog(ex, "[AppController] SaveForPairing");
            }
        }

        /// <summary>
        /// Applies the saved screen-sleep setting and starts the update loop.
        /// </summary>
        public void Start()
        {
            Log.dlog("[AppController] Start");
            SleepScreen.GetInstance().SleepSetting(SavedData.AppSetting.MobileSleepDisable);
            Updater.ModelUpdateStart();
        }

        /// <summary>
        /// Stops the update loop and saves the settings changed since the last save (the toggles).
        /// </summary>
        public void Sleep()
        {
            Log.dlog("[AppController] Sleep");
            Updater.ModelUpdateStop();
            SaveForPairing();
        }

        public void Resume()
        {
            Log.dlog("[AppController] Resume");
            C2_Adapter.Resume();
            Updater.ModelUpdateStart();
        }

        /// <summary>
        /// Forgets the pairing (after it was deleted on the adapter or by force) and saves.
        /// </summary>
        public void Reset()
        {
            Log.dlog("[AppController] Reset");
            C2_AdapterReceiver.GetInstance().ResetSettingData();
            AdapterConnectEnabled = AdapterConnectStates.DisConnect;
            ModelUpdateTimeoutCount = 0;
            SaveForPairing();
        }
    }
}
