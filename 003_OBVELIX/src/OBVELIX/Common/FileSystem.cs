using OBVELIX.Interface;
using static OBVELIX.Common.Constants;

namespace OBVELIX.Common
{
    /// <summary>
    /// The phone's storage: hands each call on to the platform's IFileSystem.
    /// </summary>
    public class FileSystem
    {
        private static FileSystem instance = null;

        public static FileSystem GetInstance()
        {
            return instance ??= new FileSystem();
        }

        private IFileSystem Service
        {
            get { return DependencyService.Get<IFileSystem>(); }
        }

        /// <summary>
        /// The platform check may wait for the user's answer, so it runs off the calling thread.
        /// A refused permission (FileAccessPermissionError) is answered as FileOpePermissionOff,
        /// the status the app's callers handle.
        /// </summary>
        public Task<CommonCheckStatus> checkFilePermission()
        {
            return Task.Run(() =>
            {
                CommonCheckStatus status = Service.checkFilePermission();
                return status == CommonCheckStatus.FileAccessPermissionError ? CommonCheckStatus.FileOpePermissionOff : status;
            });
        }

        /// <summary>
        /// The app's root folder.
        /// </summary>
        public string getExternalPath()
        {
            return Service.getExternalPath();
        }

        public string getFolderSeparatorChar()
        {
            return Service.getFolderSeparatorChar();
        }

        public void deleteFile(string path)
        {
            Service.deleteFile(path);
        }
    }
}
