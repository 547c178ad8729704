using OBVELIX.Common;
using OBVELIX.ViewModel.Observer;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Model.Storage
{
    /// <summary>
    /// Base of the classes that write the app's files under its root folder.
    /// </summary>
    public abstract class FileOperationModelBase
    {
        private readonly List<IObStorage> storageObservers = new List<IObStorage>();

        protected abstract void readResponse(bool isSuccess, CommonCheckStatus status, string data);
        protected abstract void writeResponse(bool isSuccess, CommonCheckStatus status);

        /// <summary>
        /// A path under the app's root folder.
        /// </summary>
        public static string getRootFolder(string subPath)
        {
            return Path.Combine(FileSystem.GetInstance().getExternalPath(), subPath);
        }

        public void addStorageObserver(IObStorage observer)
        {
            storageObservers.Add(observer);
        }

        /// <summary>
        /// Writes text to folder/fileName under the root folder (the folder is created) and
        /// reports the result to callback.
        /// </summary>
        protected void FileWrite(string folder, string fileName, string text, Action<bool, CommonCheckStatus> callback)
        {
            try
            {
                string dir = getRootFolder(folder);
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, fileName), text);
                callback(true, CommonCheckStatus.NoError);
            }
            catch (Exception ex)
            {
                Log.exlog(ex, "[FileOperationModelBase] FileWrite " + fileName);
                callback(false, CommonCheckStatus.FileAccessPermissionError);
            }
        }

        /// <summary>
        /// Hands a finished file operation on to the storage observers.
        /// </summary>
        protected void ResponseProces(bool isSuccess, CommonCheckStatus status)
        {
            foreach (IObStorage observer in storageObservers.ToList())
            {
                observer.StorageComplete(isSuccess, status, observer);
            }
        }
    }
}
